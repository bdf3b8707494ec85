/*
 * Stand-in for the Windows user32.dll calls of the ZENROTIX controller (operation screen, shortcut
 * hook, print-channel list, OpeWindow). Under Mono the windows are X11 windows, so the window
 * queries read the X server: the foreground window is the window that has the input focus (or,
 * with no window manager handing out focus, the topmost viewable top-level window), a window's
 * text is its _NET_WM_NAME / WM_NAME, its owner is its WM_TRANSIENT_FOR window. libX11 is loaded
 * at run time (Mono's Windows Forms loads it too), so nothing is linked at build time.
 * Calls that move focus or show windows (SetForegroundWindow, ShowWindow, BringWindowToTop ...)
 * leave that to Windows Forms and only answer success; the ListView header messages and scroll
 * queries have no X11 counterpart and answer 0. Mapped from "user32.dll" by the exe's .config.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <string.h>
#include <sys/syscall.h>
#include <unistd.h>

typedef unsigned long XID;
/* XWindowAttributes as Xlib lays it out. */
typedef struct {
    int x, y, width, height, border_width, depth; void *visual; XID root;
    int c_class, bit_gravity, win_gravity, backing_store; unsigned long backing_planes, backing_pixel;
    int save_under; XID colormap; int map_installed, map_state;
    long all_event_masks, your_event_mask, do_not_propagate_mask; int override_redirect; void *screen;
} XWindowAttributes;
#define IsViewable 2

static void *x11;
static void *dpy;
static void *(*pXOpenDisplay)(const char *);
static XID (*pXDefaultRootWindow)(void *);
static int (*pXGetInputFocus)(void *, XID *, int *);
static int (*pXQueryTree)(void *, XID, XID *, XID *, XID **, unsigned int *);
static int (*pXFree)(void *);
static int (*pXFetchName)(void *, XID, char **);
static int (*pXGetTransientForHint)(void *, XID, XID *);
static XID (*pXInternAtom)(void *, const char *, int);
static int (*pXGetWindowProperty)(void *, XID, XID, long, long, int, XID, XID *, int *, unsigned long *, unsigned long *, unsigned char **);
static int (*pXGetWindowAttributes)(void *, XID, XWindowAttributes *);

/* Opens the display once; 0 when there is no X server or no libX11. */
static int x_open(void)
{
    if (dpy) return 1;
    if (!x11) x11 = dlopen("libX11.so.6", RTLD_LAZY | RTLD_GLOBAL);
    if (!x11) return 0;
    pXOpenDisplay = dlsym(x11, "XOpenDisplay");
    pXDefaultRootWindow = dlsym(x11, "XDefaultRootWindow");
    pXGetInputFocus = dlsym(x11, "XGetInputFocus");
    pXQueryTree = dlsym(x11, "XQueryTree");
    pXFree = dlsym(x11, "XFree");
    pXFetchName = dlsym(x11, "XFetchName");
    pXGetTransientForHint = dlsym(x11, "XGetTransientForHint");
    pXInternAtom = dlsym(x11, "XInternAtom");
    pXGetWindowProperty = dlsym(x11, "XGetWindowProperty");
    pXGetWindowAttributes = dlsym(x11, "XGetWindowAttributes");
    dpy = pXOpenDisplay(NULL);
    return dpy != NULL;
}

/* Copies the window's title into buf (UTF-8); returns its length, 0 when it has none. */
static int window_name(XID w, char *buf, int max)
{
    XID type; int format; unsigned long n, after; unsigned char *data = NULL; char *name = NULL;
    int len = 0;
    if (max <= 0) return 0;
    buf[0] = 0;
    if (pXGetWindowProperty(dpy, w, pXInternAtom(dpy, "_NET_WM_NAME", 0), 0, 1024, 0,
                            pXInternAtom(dpy, "UTF8_STRING", 0), &type, &format, &n, &after, &data) == 0 && data) {
        len = (int)n < max - 1 ? (int)n : max - 1;
        memcpy(buf, data, (size_t)len);
        buf[len] = 0;
        pXFree(data);
        if (len > 0) return len;
    }
    if (pXFetchName(dpy, w, &name) && name) {
        strncpy(buf, name, (size_t)max - 1);
        buf[max - 1] = 0;
        pXFree(name);
        return (int)strlen(buf);
    }
    return 0;
}

/* The nearest window at or above w that carries a title (the form's own window). */
static XID titled_ancestor(XID w)
{
    char buf[8];
    XID root = pXDefaultRootWindow(dpy);
    while (w && w != root) {
        XID r, parent, *children = NULL; unsigned int count;
        if (window_name(w, buf, sizeof buf) > 0) return w;
        if (!pXQueryTree(dpy, w, &r, &parent, &children, &count)) return 0;
        if (children) pXFree(children);
        w = parent;
    }
    return 0;
}

void *GetForegroundWindow(void)
{
    XID focus = 0, root, r, parent, *children = NULL; int revert; unsigned int count, i;
    XWindowAttributes attrs; char buf[8];
    if (!x_open()) return 0;
    pXGetInputFocus(dpy, &focus, &revert);
    if (focus > 1) {
        XID w = titled_ancestor(focus);
        if (w) return (void *)(uintptr_t)w;
    }
    /* No focus owner (no window manager): the topmost viewable titled top-level window. */
    root = pXDefaultRootWindow(dpy);
    if (!pXQueryTree(dpy, root, &r, &parent, &children, &count)) return 0;
    for (i = count; i-- > 0;) {
        if (!pXGetWindowAttributes(dpy, children[i], &attrs) || attrs.map_state != IsViewable) continue;
        if (window_name(children[i], buf, sizeof buf) > 0) {
            XID w = children[i];
            pXFree(children);
            return (void *)(uintptr_t)w;
        }
    }
    if (children) pXFree(children);
    return 0;
}

void *GetActiveWindow(void) { return GetForegroundWindow(); }

int GetWindowText(void *hWnd, char *lpString, int nMaxCount)
{
    if (!x_open() || !hWnd) { if (nMaxCount > 0) lpString[0] = 0; return 0; }
    return window_name((XID)(uintptr_t)hWnd, lpString, nMaxCount);
}

#define GW_OWNER 4
void *GetWindow(void *hWnd, unsigned int uCmd)
{
    XID owner = 0;
    if (uCmd != GW_OWNER || !hWnd || !x_open()) return 0;
    if (pXGetTransientForHint(dpy, (XID)(uintptr_t)hWnd, &owner) && owner) return (void *)(uintptr_t)owner;
    return 0;
}

/* Finds a top-level window by its title (the class name is not used under X11). */
void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    XID root, r, parent, *children = NULL; unsigned int count, i; char buf[1024];
    (void)lpClassName;
    if (!lpWindowName || !x_open()) return 0;
    root = pXDefaultRootWindow(dpy);
    if (!pXQueryTree(dpy, root, &r, &parent, &children, &count)) return 0;
    for (i = 0; i < count; i++) {
        if (window_name(children[i], buf, sizeof buf) > 0 && strcmp(buf, lpWindowName) == 0) {
            XID w = children[i];
            pXFree(children);
            return (void *)(uintptr_t)w;
        }
    }
    if (children) pXFree(children);
    return 0;
}

/* No shell tray or dialog items exist here. */
void *FindWindowEx(void *parent, void *after, const char *cls, const void *title) { (void)parent; (void)after; (void)cls; (void)title; return 0; }
void *GetDlgItem(void *hDlg, int id) { (void)hDlg; (void)id; return 0; }

unsigned int GetWindowThreadProcessId(void *hWnd, unsigned int *lpdwProcessId)
{
    (void)hWnd;
    if (lpdwProcessId) *lpdwProcessId = (unsigned int)getpid();
    return (unsigned int)syscall(SYS_gettid);
}

int AttachThreadInput(unsigned int idAttach, unsigned int idAttachTo, int fAttach) { (void)idAttach; (void)idAttachTo; (void)fAttach; return 1; }
int SetForegroundWindow(void *hWnd) { (void)hWnd; return 1; }
void *SetActiveWindow(void *hWnd) { return hWnd; }
int BringWindowToTop(void *hWnd) { (void)hWnd; return 1; }
int ShowWindow(void *hWnd, int nCmdShow) { (void)hWnd; (void)nCmdShow; return 1; }
int EnableWindow(void *hWnd, int bEnable) { (void)hWnd; (void)bEnable; return 0; }

/* Window messages (ListView header, redraw switches, dialog notifications): not delivered. */
intptr_t SendMessage(void *hWnd, unsigned int msg, uintptr_t wParam, uintptr_t lParam) { (void)hWnd; (void)msg; (void)wParam; (void)lParam; return 0; }
int PostMessage(void *hWnd, unsigned int msg, uintptr_t wParam, uintptr_t lParam) { (void)hWnd; (void)msg; (void)wParam; (void)lParam; return 1; }
int GetScrollPos(void *hWnd, int nBar) { (void)hWnd; (void)nBar; return 0; }
int GetClientRect(void *hWnd, int *rect) { (void)hWnd; if (rect) memset(rect, 0, 4 * sizeof(int)); return 0; }
int MapWindowPoints(void *from, void *to, void *points, unsigned int n) { (void)from; (void)to; (void)points; (void)n; return 0; }
