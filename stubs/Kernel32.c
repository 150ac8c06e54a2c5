/* Stand-in for Windows' Kernel32: only SetConsoleCtrlHandler, which AotfCmd calls. It keeps the
 * handler; when the terminal goes away (SIGHUP) the handler is called with CTRL_CLOSE_EVENT from
 * a thread of this library's own, as Windows calls it when the console closes. A signal handler
 * must not call managed code, so the signal is passed to that thread through a pipe. */
#include <pthread.h>
#include <signal.h>
#include <stddef.h>
#include <unistd.h>

#define CTRL_CLOSE_EVENT 2

typedef int (*HandlerRoutine)(unsigned int ctrl_type);

static HandlerRoutine kept_handler;
static int signal_pipe[2] = { -1, -1 };

static void on_hangup(int signal_number)
{
    char c = (char)signal_number;

    if (write(signal_pipe[1], &c, 1) < 0)
        return;
}

static void *handler_thread(void *unused)
{
    char c;

    while (read(signal_pipe[0], &c, 1) == 1)
        if (kept_handler != NULL)
            kept_handler(CTRL_CLOSE_EVENT);
    return NULL;
}

int SetConsoleCtrlHandler(HandlerRoutine handler, int add)
{
    if (add)
        kept_handler = handler;

    if (signal_pipe[0] < 0 && pipe(signal_pipe) == 0)
    {
        pthread_t thread;
        struct sigaction action = { 0 };

        pthread_create(&thread, NULL, handler_thread, NULL);
        pthread_detach(thread);
        action.sa_handler = on_hangup;
        sigaction(SIGHUP, &action, NULL);
    }
    return 1;
}
