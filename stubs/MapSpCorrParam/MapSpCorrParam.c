/* Stand-in for MapSpCorrParam.dll, the image engine's library that maps the spot corrections of an
   ICCS (red-eye and partial corrections given in PJP coordinates) onto the original image.
   This machine has no image engine whose corrections would need it: the handle is a plain counter
   and the ICCS comes back as it was sent, with the success result. */
#include <stdlib.h>

typedef struct { int OrgW, OrgH, RealW, RealH, Angle; } T_MAP_INFO;
typedef struct { const char *IcsXml; T_MAP_INFO mapInfo; } T_MAPSPCORR_ARG;

enum { eSuccess = 0, eInvalidParam = 1, eInvalidHandle = 2 };

static int handles;

void *StartMapSPCorrParam(int LogOut, const char *LogPath)
{
    (void)LogOut; (void)LogPath;
    int *h = malloc(sizeof *h);
    if (h) *h = ++handles;
    return h;
}

int MapSPCorrParam(void *hdl, T_MAPSPCORR_ARG *arg)
{
    if (!hdl) return eInvalidHandle;
    if (!arg || !arg->IcsXml) return eInvalidParam;
    return eSuccess;
}

void EndMapSPCorrParam(void *hdl)
{
    free(hdl);
}
