/*
 * Stand-in piece for the LED controller on COM4, which these machines do not have. The controller
 * is a pseudo-terminal from socat linked as COM4 (see the README); Mono's SerialPort.Open asks a
 * pty for its modem lines (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC), which a pty does not have, and
 * gets ENOTTY. Preloaded into the test process, this answers those calls as a port whose modem
 * lines are all low, and passes every other ioctl on unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
