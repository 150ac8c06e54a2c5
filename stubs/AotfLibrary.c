/* Stand-in for AotfLibrary.dll, the AOTF controller's native driver, and for the controller
 * itself (a device, which this host does not have). One controller, instance 0: it echoes every
 * byte it is sent and answers each carriage return with a line feed and the prompt "* ". What
 * waits to be read stays across close and open while the process lives, as a device's buffer does.
 * Only the functions that AotfLibraryWrapperClass calls. */
#include <stdlib.h>
#include <string.h>

static int controller0;          /* its address is the handle of instance 0 */
static char *pending;            /* the controller's output, waiting to be read */
static unsigned int pending_length;

static void put(char c)
{
    pending = realloc(pending, pending_length + 1);
    pending[pending_length++] = c;
}

void *AotfOpen(int instance)
{
    return instance == 0 ? &controller0 : NULL;
}

int AotfClose(void *controller)
{
    return 1;
}

int AotfWrite(void *controller, unsigned int length, const char *data)
{
    for (unsigned int i = 0; i < length; i++)
    {
        put(data[i]);
        if (data[i] == '\r')
        {
            put('\n');
            put('*');
            put(' ');
        }
    }
    return 1;
}

int AotfRead(void *controller, unsigned int length, char *buffer, unsigned int *bytes_read)
{
    unsigned int n = length < pending_length ? length : pending_length;

    memcpy(buffer, pending, n);
    memmove(pending, pending + n, pending_length - n);
    pending_length -= n;
    *bytes_read = n;
    return 1;
}

int AotfIsReadDataAvailable(void *controller)
{
    return pending_length > 0;
}
