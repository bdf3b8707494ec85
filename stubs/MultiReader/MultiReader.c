/* Stand-in for MultiReader.dll, the native reader driver library that 002 DriveInfo.getInquiry calls.
   No reader device exists here: a handle stands for the opened drive, and the inquiry text names it. */
#include <stdio.h>
#include <string.h>

#define MAX_HANDLES 16
static char opened[MAX_HANDLES][8];

int MR_Open(const char *drive)
{
    for (int i = 0; i < MAX_HANDLES; i++) {
        if (opened[i][0] == '\0') {
            snprintf(opened[i], sizeof opened[i], "%s", (drive && *drive) ? drive : "?");
            return i + 1;
        }
    }
    return -1;
}

/* The caller's buffer holds 63 characters (StringBuilder capacity). */
int MR_GET_Inquiry(int handle, char *buffer)
{
    if (handle < 1 || handle > MAX_HANDLES || opened[handle - 1][0] == '\0')
        return -1;
    snprintf(buffer, 63, "MultiReader stand-in, drive %s", opened[handle - 1]);
    return 0;
}

int MR_Close(int handle)
{
    if (handle < 1 || handle > MAX_HANDLES)
        return -1;
    opened[handle - 1][0] = '\0';
    return 0;
}
