/* Stands in for: Windows' user32.dll, the window functions that 019's OS_Access calls (FindWindow, SendMessage,
 * ShowWindow), so that the user GUI and the CLIA module (004) find each other's window and exchange window messages.
 * Built over Xlib as libuser32.so; Mono loads it for DllImport("user32.dll") when its folder is on LD_LIBRARY_PATH.
 * Under Mono's X11 driver a form is an outer X window (WM_NAME = the form's Text) whose first child is the form's
 * Handle, and a ClientMessage of type _SWF_PostMessageAtom with data.l = {hWnd, msg, wParam, lParam} sent to that
 * child reaches the form's WndProc in the process that owns it.
 * Build: gcc -shared -fPIC -o libuser32.so user32.c -lX11 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <pthread.h>
#include <stdint.h>
#include <string.h>

static Display *dpy;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int (*previous)(Display *, XErrorEvent *);

/* A window that goes away while it is looked at is no error here; the other connections' errors go on as before. */
static int on_error(Display *d, XErrorEvent *e)
{
    return d == dpy || !previous ? 0 : previous(d, e);
}

static int begin(void)
{
    pthread_mutex_lock(&lock);
    if (!dpy)
        dpy = XOpenDisplay(NULL);
    if (!dpy)
    {
        pthread_mutex_unlock(&lock);
        return 0;
    }
    previous = XSetErrorHandler(on_error);
    return 1;
}

static void end(void)
{
    XSync(dpy, False);
    XSetErrorHandler(previous);
    pthread_mutex_unlock(&lock);
}

/* The first child of w when w is named name, else 0. */
static Window named(Window w, const char *name, Window *children, unsigned int n)
{
    char *title = NULL;
    Window found = 0;
    if (XFetchName(dpy, w, &title) && title)
    {
        if (strcmp(title, name) == 0 && n > 0)
            found = children[0];
        XFree(title);
    }
    return found;
}

/* Like Windows' FindWindow, only top-level windows count: those below w (the root), or a window manager's frame's
 * own children; a form's controls, which are named by their text too, are not looked at. */
static Window find(Window w, const char *name, int depth)
{
    Window root, parent, *children = NULL, found = 0;
    unsigned int n = 0, i;
    if (!XQueryTree(dpy, w, &root, &parent, &children, &n))
        return 0;
    if (depth > 0)
        found = named(w, name, children, n);
    for (i = 0; i < n && !found && depth < 2; i++)
        found = find(children[i], name, depth + 1);
    if (children)
        XFree(children);
    return found;
}

/* className is not looked at: X windows carry no Windows class names. */
intptr_t FindWindow(const char *className, const char *windowName)
{
    Window w;
    if (!windowName || !begin())
        return 0;
    w = find(DefaultRootWindow(dpy), windowName, 0);
    end();
    return (intptr_t)w;
}

int SendMessage(intptr_t hWnd, int msg, int wParam, int lParam)
{
    XEvent e;
    if (!hWnd || !begin())
        return 0;
    memset(&e, 0, sizeof e);
    e.xclient.type = ClientMessage;
    e.xclient.window = (Window)hWnd;
    e.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
    e.xclient.format = 32;
    e.xclient.data.l[0] = hWnd;
    e.xclient.data.l[1] = msg;
    e.xclient.data.l[2] = wParam;
    e.xclient.data.l[3] = lParam;
    XSendEvent(dpy, (Window)hWnd, False, NoEventMask, &e);
    end();
    return 0;
}

/* nCmdShow 0 (SW_HIDE) unmaps the window, any other value maps it; true when it was visible before. */
int ShowWindow(intptr_t hWnd, int nCmdShow)
{
    XWindowAttributes a;
    int was = 0;
    if (!hWnd || !begin())
        return 0;
    if (XGetWindowAttributes(dpy, (Window)hWnd, &a))
        was = a.map_state != IsUnmapped;
    if (nCmdShow == 0)
        XUnmapWindow(dpy, (Window)hWnd);
    else
        XMapWindow(dpy, (Window)hWnd);
    end();
    return was;
}
