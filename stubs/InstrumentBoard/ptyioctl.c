/* Stands in for: the modem-line ioctls of a real serial port, for Mono's SerialPort on a pseudo-terminal.
 * Mono 6.8 calls TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC when it opens a port (DTR, RTS, signals); a pty has
 * no modem lines and answers "Inappropriate ioctl for device". Loaded with LD_PRELOAD, this answers those
 * four calls with success on a pty (TIOCMGET reporting DSR, CTS and CD); every other call is passed on.
 * Build: gcc -shared -fPIC -o libptyioctl.so ptyioctl.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    char name[64];
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int rc = real_ioctl(fd, request, arg);
    if (rc == -1 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)
        && ttyname_r(fd, name, sizeof name) == 0 && strncmp(name, "/dev/pts/", 9) == 0)
    {
        if (request == TIOCMGET)
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        return 0;
    }
    return rc;
}
