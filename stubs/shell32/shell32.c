/*
 * Stand-in for the Windows shell32.dll call SHAppBarMessage, by which 022's operation screen hides
 * the taskbar on a 1024x768 screen (ABM_SETSTATE auto-hide) and puts back the state it read at load
 * (ABM_GETSTATE) when it closes. There is no taskbar on this X display (Xvfb, no panel), so the
 * library keeps the taskbar state itself: ABM_GETSTATE answers the state last set (none at first),
 * ABM_SETSTATE stores the ABS_AUTOHIDE / ABS_ALWAYSONTOP bits of lParam and answers TRUE, as
 * Windows always does. Other messages answer 0. The folder-dialog calls of "Shell32.DLL" go to
 * stubs/ShellFolderDialog; this library is mapped from "shell32" by the exe's .config.
 */
#include <stdint.h>

#define ABM_GETSTATE 0x4
#define ABM_SETSTATE 0xA
#define ABS_AUTOHIDE 0x1
#define ABS_ALWAYSONTOP 0x2

typedef struct {
    int32_t left, top, right, bottom;
} RECT;

typedef struct {
    uint32_t cbSize;
    void *hWnd;
    uint32_t uCallbackMessage;
    uint32_t uEdge;
    RECT rc;
    intptr_t lParam;
} APPBARDATA;

static volatile uint32_t state;

uint32_t SHAppBarMessage(uint32_t message, APPBARDATA *data)
{
    switch (message) {
    case ABM_GETSTATE:
        return state;
    case ABM_SETSTATE:
        state = (uint32_t)data->lParam & (ABS_AUTOHIDE | ABS_ALWAYSONTOP);
        return 1;
    default:
        return 0;
    }
}
