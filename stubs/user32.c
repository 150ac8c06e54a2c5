/* Stand-in for Windows' user32.dll: only FindWindow and GetSystemMenu, which AotfCmd calls. This
 * host has no windows, so neither finds one, and AotfCmd skips its system menu step. */
#include <stddef.h>

void *FindWindow(const char *class_name, const char *window_name)
{
    return NULL;
}

void *GetSystemMenu(void *window, int revert)
{
    return NULL;
}
