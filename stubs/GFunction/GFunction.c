/* Stand-in for GFunction.dll, the system's helper library (image plug-in, colour management,
   APS magnetic data, process helper) that 016, 023 and 024 call.
   - Plug-in: really reads and writes images. Sizes come from the file headers (BMP, PNG, JPEG; other
     formats through ImageMagick's identify); writing converts and scales with ImageMagick's convert.
   - Colour management: no profile CD and no printer profiles are installed here, so every lookup
     answers "none" and colours stay unchanged; no video-board gamma can be read.
   - APS magnetic data (IX): no APS scanner data exists here; the readers answer "no data".
   - CheckAndKillRemainProcess ends processes still running from the given program. */
#include <ctype.h>
#include <dirent.h>
#include <signal.h>
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/wait.h>
#include <unistd.h>

extern char **environ;

typedef struct { int w, h; } SIZE2;
typedef struct { int lpCntLine1, lpCntLine2; } CharCount;

static int plugin_handle = 1;

static void unix_path(const char *in, char *out, size_t n)
{
    size_t i = 0;
    for (; in && in[i] && i + 1 < n; i++) out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = '\0';
}

static int run(char *const argv[], char *out, size_t outn)
{
    int fd[2] = { -1, -1 };
    posix_spawn_file_actions_t fa;
    posix_spawn_file_actions_init(&fa);
    if (out) {
        if (pipe(fd) != 0) return -1;
        posix_spawn_file_actions_adddup2(&fa, fd[1], 1);
        posix_spawn_file_actions_addclose(&fa, fd[0]);
    }
    pid_t pid;
    int rc = posix_spawnp(&pid, argv[0], &fa, NULL, argv, environ);
    posix_spawn_file_actions_destroy(&fa);
    if (out) {
        close(fd[1]);
        size_t n = 0;
        ssize_t r;
        while (rc == 0 && n + 1 < outn && (r = read(fd[0], out + n, outn - 1 - n)) > 0) n += (size_t)r;
        out[n] = '\0';
        close(fd[0]);
    }
    if (rc != 0) return -1;
    int st;
    if (waitpid(pid, &st, 0) < 0) return -1;
    return WIFEXITED(st) ? WEXITSTATUS(st) : -1;
}

static unsigned be16(const unsigned char *p) { return (unsigned)p[0] << 8 | p[1]; }
static unsigned be32(const unsigned char *p) { return (unsigned)p[0] << 24 | (unsigned)p[1] << 16 | (unsigned)p[2] << 8 | p[3]; }
static int le32(const unsigned char *p) { return (int)((unsigned)p[0] | (unsigned)p[1] << 8 | (unsigned)p[2] << 16 | (unsigned)p[3] << 24); }

/* Reads the size from the file header; 0 when the format is not one of BMP, PNG, JPEG. */
static int header_size(const char *path, SIZE2 *s)
{
    FILE *f = fopen(path, "rb");
    if (!f) return 0;
    unsigned char b[32];
    int ok = 0;
    if (fread(b, 1, 26, f) == 26) {
        if (b[0] == 'B' && b[1] == 'M') {
            s->w = le32(b + 18);
            s->h = abs(le32(b + 22));
            ok = 1;
        } else if (b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') {
            s->w = (int)be32(b + 16);
            s->h = (int)be32(b + 20);
            ok = 1;
        } else if (b[0] == 0xFF && b[1] == 0xD8) {
            long pos = 2;
            for (;;) {
                unsigned char m[9];
                if (fseek(f, pos, SEEK_SET) != 0 || fread(m, 1, 4, f) != 4 || m[0] != 0xFF) break;
                unsigned mk = m[1], len = be16(m + 2);
                if (mk >= 0xC0 && mk <= 0xCF && mk != 0xC4 && mk != 0xC8 && mk != 0xCC) {
                    if (fread(m, 1, 5, f) != 5) break;
                    s->h = (int)be16(m + 1);
                    s->w = (int)be16(m + 3);
                    ok = 1;
                    break;
                }
                pos += 2 + len;
            }
        }
    }
    fclose(f);
    return ok;
}

void *StartPlugIn(void)
{
    return &plugin_handle;
}

void EndPlugIn(void *hdl)
{
    (void)hdl;
}

/* Image size in pixels, -1 x -1 when the file cannot be read. */
SIZE2 GetImageSizebyPlugIn(void *hdl, const char *path)
{
    SIZE2 s = { -1, -1 };
    char p[1024], out[128];
    (void)hdl;
    if (!path) return s;
    unix_path(path, p, sizeof p);
    if (access(p, R_OK) != 0) return s;
    if (header_size(p, &s)) return s;
    char *argv[] = { "identify", "-format", "%w %h", p, NULL };
    if (run(argv, out, sizeof out) == 0 && sscanf(out, "%d %d", &s.w, &s.h) == 2) return s;
    s.w = s.h = -1;
    return s;
}

/* Writes outPath from inPath, scaled to w x h when both are given, in the format of outPath's
   extension (JPEG at the given quality). Returns 0 on success. */
int OutImagebyPlugIn(void *hdl, const char *inPath, const char *outPath, int w, int h,
                     unsigned bitCnt, int exifThumb, unsigned quality, unsigned writeMode,
                     void *exifTag, unsigned dstBitCnt)
{
    char in[1024], out[1024], geo[64], q[16];
    (void)hdl; (void)bitCnt; (void)exifThumb; (void)writeMode; (void)exifTag;
    if (!inPath || !outPath) return 1;
    unix_path(inPath, in, sizeof in);
    unix_path(outPath, out, sizeof out);
    if (access(in, R_OK) != 0) return 2;
    char *argv[16];
    int n = 0;
    argv[n++] = "convert";
    argv[n++] = in;
    argv[n++] = "-auto-orient";
    if (w > 0 && h > 0) {
        snprintf(geo, sizeof geo, "%dx%d!", w, h);
        argv[n++] = "-resize";
        argv[n++] = geo;
    }
    if (quality > 0 && quality <= 100) {
        snprintf(q, sizeof q, "%u", quality);
        argv[n++] = "-quality";
        argv[n++] = q;
    }
    if (dstBitCnt == 8) {
        argv[n++] = "-colorspace";
        argv[n++] = "Gray";
    }
    argv[n++] = out;
    argv[n] = NULL;
    return run(argv, NULL, 0) == 0 && access(out, R_OK) == 0 ? 0 : 3;
}

/* Reads an original image into the full-scan image file (format of outPath). Returns 0 on success. */
int OutImageReadByPlugIn(void *hdl, const char *inPath, const char *outPath)
{
    return OutImagebyPlugIn(hdl, inPath, outPath, 0, 0, 24, 0, 100, 0, NULL, 24);
}

/* ---- colour management: nothing installed ---- */
int IsInstallProfCD(void) { return 0; }
int GetPrintCmsNameIf(int a, int b, int c, int d, const char *m, int u, const char *s, char *name)
{ (void)a; (void)b; (void)c; (void)d; (void)m; (void)u; (void)s; if (name) name[0] = '\0'; return 0; }
int GetPrintCmsNameExIf(int a, int b, int c, int d, int e, const char *m, int u, const char *s, char *name)
{ (void)a; (void)b; (void)c; (void)d; (void)e; (void)m; (void)u; (void)s; if (name) name[0] = '\0'; return 0; }
int GetWorkCmsNameIf(int flg, char *name) { (void)flg; if (name) name[0] = '\0'; return 0; }
unsigned ChangeColorRGBDataIf(unsigned char *r, unsigned char *g, unsigned char *b, const char *path)
{ (void)r; (void)g; (void)b; (void)path; return 0; }
unsigned IcmChangeColorRGBDataIf(unsigned short *r, unsigned short *g, unsigned short *b, const char *path)
{ (void)r; (void)g; (void)b; (void)path; return 0; }
int IcmChangeColorDataForPrintIf(int a, int b, int c, int d, int e, const char *m, int u, const char *s,
                                 const char *file, int dmy, int setup)
{ (void)a; (void)b; (void)c; (void)d; (void)e; (void)m; (void)u; (void)s; (void)file; (void)dmy; (void)setup; return 0; }
unsigned short GetCmsAlgoVerIf(int machine) { (void)machine; return 0; }
int SetGammaTxtDataIf(int type, const char *file) { (void)type; (void)file; return 1; }
int GetGammaTxtDataIf(const char *file) { (void)file; return 0; }

/* ---- APS magnetic data: none here ---- */
int GetIxDataInfo(const char *magPath, int komaNo, void *info) { (void)magPath; (void)komaNo; (void)info; return 0; }
int IxCreateFntTitle(void *arg) { (void)arg; return 0; }
CharCount IxCreateCvp(void *arg) { CharCount c = { 0, 0 }; (void)arg; return c; }
CharCount ConvertCvpString(void *arg, CharCount cnt) { (void)arg; return cnt; }

/* Ends processes (other than this one) whose command line runs the program exePath. */
int CheckAndKillRemainProcess(const char *exePath)
{
    char p[1024];
    if (!exePath || !*exePath) return 1;
    unix_path(exePath, p, sizeof p);
    const char *base = strrchr(p, '/') ? strrchr(p, '/') + 1 : p;
    DIR *d = opendir("/proc");
    if (!d) return 0;
    struct dirent *e;
    pid_t self = getpid();
    while ((e = readdir(d)) != NULL) {
        if (!isdigit((unsigned char)e->d_name[0])) continue;
        pid_t pid = (pid_t)atoi(e->d_name);
        if (pid == self) continue;
        char fn[64], cmd[4096];
        snprintf(fn, sizeof fn, "/proc/%d/cmdline", (int)pid);
        FILE *f = fopen(fn, "rb");
        if (!f) continue;
        size_t n = fread(cmd, 1, sizeof cmd - 1, f);
        fclose(f);
        cmd[n] = '\0';
        for (size_t i = 0; i < n; i += strlen(cmd + i) + 1) {
            const char *arg = cmd + i;
            const char *ab = strrchr(arg, '/') ? strrchr(arg, '/') + 1 : arg;
            /* a full path names that program only (another install's copy is not this program) */
            if (strchr(arg, '/') ? strcasecmp(arg, p) == 0 : strcasecmp(ab, base) == 0) {
                kill(pid, SIGTERM);
                break;
            }
        }
    }
    closedir(d);
    return 1;
}
