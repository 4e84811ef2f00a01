/* Stand-in for a serial port's modem lines: an LD_PRELOAD library that lets a pseudo-terminal pass
   for a serial port. An ioctl TIOCMGET, TIOCMSET, TIOCMBIS or TIOCMBIC that fails with ENOTTY
   answers 0 instead (TIOCMGET: no lines set). stubs/with-meter builds and preloads it. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, request, arg);
    if (r < 0 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET
                                     || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return r;
}
