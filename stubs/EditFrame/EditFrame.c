/* Stand-in for EditFrame.dll, the library that draws the strings of a template's string-information
   file into the template bitmap (024 CompositeImage.CharacterComposition).
   No font renderer of the system exists here: the string file is checked and the bitmap is left
   as it is, with success. */
#include <stdio.h>

int AddStringData(const char *stStringFileName, void *pBitmapData, int nOutXSize, int nOutYSize, int nInXSize, int nInYSize)
{
    char path[1024];
    size_t i = 0;
    for (; stStringFileName && stStringFileName[i] && i + 1 < sizeof path; i++)
        path[i] = stStringFileName[i] == '\\' ? '/' : stStringFileName[i];
    path[i] = '\0';
    if (!pBitmapData || nOutXSize <= 0 || nOutYSize <= 0 || nInXSize <= 0 || nInYSize <= 0) return 6;
    FILE *f = fopen(path, "rb");
    if (!f) return 3;
    fclose(f);
    return 0;
}
