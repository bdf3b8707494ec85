/*
 * Stand-in for FWWrap.dll (imported by 016 FWWrapper/CFWWrapperCtrl from ..\..\..\Common\EP_PIM\),
 * the system's automatic colour-correction engine, which 016 ManageOrderProc runs on a full-scan
 * image when auto colour balance is on and which writes the corrected image for the thumbnail.
 * The correction engine is not here, so the image is written uncorrected: FWW_GetImage writes the
 * source image to the target path, a plain copy when both have the same extension, else converted
 * by ImageMagick's convert; it answers FWW_RTC_FILE_ACCESS_ERROR when the source can't be read or
 * the target can't be written. FWW_Initialize gives a handle, FWW_Terminate frees it; both answer
 * FWW_RTC_SUCCESS. The paths come in 520-byte UTF-8 buffers (FWW_FILE_PATH, CharSet.Ansi), '\' read
 * as '/'. The request (filter type, colour spaces, out size 0x0 = source size) has nothing to steer.
 * Mapped from the path import by the exe's .config.
 */
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/wait.h>

extern char **environ;

#define FWW_RTC_SUCCESS 0
#define FWW_RTC_FILE_ACCESS_ERROR (20000 + 5601)
#define FWW_PATH 520

typedef struct {
    char file_path[FWW_PATH];
} FWW_FILE_PATH;

static void unix_path(const char *in, char *out)
{
    size_t i = 0;
    for (; in[i] && i + 1 < FWW_PATH; i++)
        out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = '\0';
}

static const char *extension(const char *path)
{
    const char *dot = strrchr(path, '.'), *slash = strrchr(path, '/');
    return dot && (!slash || dot > slash) ? dot : "";
}

static int copy_file(const char *from, const char *to)
{
    FILE *in = fopen(from, "rb");
    if (!in)
        return -1;
    FILE *out = fopen(to, "wb");
    if (!out) {
        fclose(in);
        return -1;
    }
    char buf[65536];
    size_t n;
    int rc = 0;
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        if (fwrite(buf, 1, n, out) != n)
            rc = -1;
    if (ferror(in))
        rc = -1;
    fclose(in);
    if (fclose(out) != 0)
        rc = -1;
    return rc;
}

static int convert_file(const char *from, const char *to)
{
    char *argv[] = { "convert", (char *)from, (char *)to, NULL };
    pid_t pid;
    int st;
    if (posix_spawnp(&pid, argv[0], NULL, NULL, argv, environ) != 0 || waitpid(pid, &st, 0) < 0)
        return -1;
    return WIFEXITED(st) && WEXITSTATUS(st) == 0 ? 0 : -1;
}

int FWW_Initialize(void **handle)
{
    *handle = malloc(1);
    return FWW_RTC_SUCCESS;
}

int FWW_Terminate(void *handle)
{
    free(handle);
    return FWW_RTC_SUCCESS;
}

int FWW_GetImage(void *handle, const FWW_FILE_PATH *source, const FWW_FILE_PATH *target, const void *request)
{
    (void)handle;
    (void)request;
    char from[FWW_PATH], to[FWW_PATH];
    unix_path(source->file_path, from);
    unix_path(target->file_path, to);
    FILE *probe = fopen(from, "rb");
    if (!probe)
        return FWW_RTC_FILE_ACCESS_ERROR;
    fclose(probe);
    int rc = strcasecmp(extension(from), extension(to)) == 0 ? copy_file(from, to) : convert_file(from, to);
    return rc == 0 ? FWW_RTC_SUCCESS : FWW_RTC_FILE_ACCESS_ERROR;
}
