/*
 * Stand-in for TALMEVEXImgIF.dll, the system's image-correction and compositing engine, for the
 * calls of 019 TALMEVEXImgIFCs. The engine is not rebuilt; this lets the controller's code run:
 *   TALMEVEXImgIFInitialize / Release   a handle per engine object (correct = 1: correction);
 *   TALMEVEXImgIFExecuteExMem, CmdID 0   the engine's start answer: the ICCS document (with its
 *                                        MdlInf: module id, limits, image-quality menu) of the
 *                                        engine's environment file TALMEVEXImgIF.xml in the EnvDir
 *                                        of the request, as UTF-16; the first call (no buffer)
 *                                        gives the size in bytes;
 *   TALMEVEXImgIFExecute / ExecuteEx / ExecuteP
 *       correction (ICCS): per FramPara, ImgInf/DstImg is written from ImgInf/SrcImg and CFName (the
 *                          frame's parameter file) receives the request's XML. With the geometry of
 *                          ImgFltInf, ImageMagick's convert applies it in the engine's filter order:
 *                          TrmRct1 trims the source, ZmWid x ZmHei zooms it, Deg rotates it clockwise,
 *                          TrmRct3 cuts the final image from the rotated one, padded with BlkCol
 *                          (rectangles top, left, bottom, right); without it the source is copied;
 *       compositing (ICS): with Initialize, Target/BaseFilePath becomes a 24-bit BMP of BaseSize
 *                          filled with BGColor; without it the base image must exist. ImageMagick's
 *                          convert then draws the Proc onto it: each CompositeImage at its Start, then
 *                          each DrawFrame (FrameColor of FrameThick, FillColor when given) and
 *                          DrawLine, then each DrawText (String in its Size box at Position, font
 *                          height in pixels, TextColor, LocateH/LocateV alignment); the result is
 *                          written in the format of BaseFilePath.
 * No colour correction is done. Failures return 0 with errno set, which the wrapper reads
 * as its error code. Strings arrive as UTF-16 (CharSet.Unicode), BOOLs as 4-byte ints.
 */
#include <errno.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <spawn.h>
#include <sys/wait.h>

extern char **environ;

typedef struct { int correct; int corrType; } Engine;

static int refCount;

void TALMEVEXImgIFBegin(void) { refCount++; }
void TALMEVEXImgIFEnd(void) { if (refCount > 0) refCount--; }

void *TALMEVEXImgIFInitialize(int correct, int corrType)
{
    Engine *e = calloc(1, sizeof(Engine));
    if (e) { e->correct = correct; e->corrType = corrType; }
    return e;
}

void TALMEVEXImgIFRelease(void *h) { free(h); }

/* UTF-16 (byteSize bytes, or up to NUL when byteSize <= 0) to a NUL-terminated UTF-8 string. */
static char *utf16_to_utf8(const uint16_t *s, int byteSize)
{
    size_t n = 0, i, o = 0;
    if (!s) return NULL;
    if (byteSize > 0) n = (size_t)byteSize / 2; else while (s[n]) n++;
    char *out = malloc(n * 3 + 1);
    if (!out) return NULL;
    for (i = 0; i < n && s[i]; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = (char)(0xC0 | c >> 6); out[o++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { out[o++] = (char)(0xE0 | c >> 12); out[o++] = (char)(0x80 | (c >> 6 & 0x3F)); out[o++] = (char)(0x80 | (c & 0x3F)); }
        else { out[o++] = (char)(0xF0 | c >> 18); out[o++] = (char)(0x80 | (c >> 12 & 0x3F)); out[o++] = (char)(0x80 | (c >> 6 & 0x3F)); out[o++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[o] = 0;
    return out;
}

/* UTF-8 to UTF-16 units; returns the count written (without the NUL it appends). */
static size_t utf8_to_utf16(const unsigned char *s, size_t len, uint16_t *out)
{
    size_t i = 0, o = 0;
    while (i < len) {
        uint32_t c = s[i];
        int extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (extra) c &= 0x3F >> extra;
        for (i++; extra-- > 0 && i < len; i++) c = c << 6 | (s[i] & 0x3F);
        if (c >= 0x10000) { c -= 0x10000; out[o++] = (uint16_t)(0xD800 + (c >> 10)); out[o++] = (uint16_t)(0xDC00 + (c & 0x3FF)); }
        else out[o++] = (uint16_t)c;
    }
    out[o] = 0;
    return o;
}

/* The text of the first <tag>text</tag> in [from, end) as a new string with entities and
 * backslashes (Windows separators) decoded; *next is set past it. NULL when there is none. */
static char *element(const char *from, const char *end, const char *tag, const char **next)
{
    char open[64], close[64];
    snprintf(open, sizeof open, "<%s>", tag);
    snprintf(close, sizeof close, "</%s>", tag);
    const char *a = strstr(from, open);
    if (!a || (end && a >= end)) return NULL;
    a += strlen(open);
    const char *b = strstr(a, close);
    if (!b || (end && b > end)) return NULL;
    if (next) *next = b + strlen(close);
    char *v = malloc((size_t)(b - a) + 1), *o = v;
    static const char *ent[][2] = { { "&amp;", "&" }, { "&lt;", "<" }, { "&gt;", ">" }, { "&quot;", "\"" }, { "&apos;", "'" } };
    while (a < b) {
        size_t k;
        for (k = 0; k < 5; k++)
            if (strncmp(a, ent[k][0], strlen(ent[k][0])) == 0) break;
        if (k < 5) { *o++ = ent[k][1][0]; a += strlen(ent[k][0]); }
        else { *o++ = (*a == '\\') ? '/' : *a; a++; }
    }
    *o = 0;
    return v;
}

static int element_int(const char *from, const char *end, const char *tag, int def)
{
    char *v = element(from, end, tag, NULL);
    int r = v ? atoi(v) : def;
    free(v);
    return r;
}

/* The values of the repeated <tag>n</tag> in [from, end) into out (at most n); returns the count. */
static int element_ints(const char *from, const char *end, const char *tag, int *out, int n)
{
    int cnt = 0;
    const char *next = from;
    char *v;
    while (cnt < n && (v = element(next, end, tag, &next)) != NULL) {
        out[cnt++] = (int)strtod(v, NULL);
        free(v);
    }
    return cnt;
}

/* Value of attribute name="..." of the first <tag ...> in [from, end). */
static int attribute_int(const char *from, const char *end, const char *tag, const char *name)
{
    char open[64], key[32];
    snprintf(open, sizeof open, "<%s ", tag);
    snprintf(key, sizeof key, " %s=\"", name);
    const char *a = strstr(from, open);
    if (!a || (end && a >= end)) return 0;
    const char *gt = strchr(a, '>');
    const char *k = strstr(a, key);
    return (k && gt && k < gt) ? atoi(k + strlen(key)) : 0;
}

static int write_file(const char *path, const void *data, size_t len)
{
    FILE *f = fopen(path, "wb");
    if (!f) return 0;
    size_t w = fwrite(data, 1, len, f);
    if (fclose(f) != 0 || w != len) return 0;
    return 1;
}

static int copy_file(const char *src, const char *dst)
{
    FILE *in = fopen(src, "rb");
    if (!in) return 0;
    FILE *out = fopen(dst, "wb");
    if (!out) { int e = errno; fclose(in); errno = e; return 0; }
    char buf[65536];
    size_t n;
    int ok = 1;
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        if (fwrite(buf, 1, n, out) != n) { ok = 0; break; }
    fclose(in);
    if (fclose(out) != 0) ok = 0;
    return ok;
}

/* A 24-bit bottom-up BMP of w x h filled with r, g, b. */
static int write_bmp(const char *path, int w, int h, int r, int g, int b)
{
    if (w <= 0 || h <= 0) { errno = EINVAL; return 0; }
    size_t row = ((size_t)w * 3 + 3) & ~(size_t)3, size = 54 + row * (size_t)h;
    unsigned char *p = calloc(1, size);
    if (!p) return 0;
    uint32_t v[] = { (uint32_t)size, 0, 54, 40, (uint32_t)w, (uint32_t)h };
    p[0] = 'B'; p[1] = 'M';
    for (int k = 0; k < 6; k++) for (int i = 0; i < 4; i++) p[2 + k * 4 + i] = (unsigned char)(v[k] >> (8 * i));
    p[26] = 1; p[28] = 24;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            unsigned char *px = p + 54 + row * (size_t)y + (size_t)x * 3;
            px[0] = (unsigned char)b; px[1] = (unsigned char)g; px[2] = (unsigned char)r;
        }
    int ok = write_file(path, p, size);
    free(p);
    return ok;
}

/* Runs a program found on PATH and waits for it; 1 when it exits with 0. */
static int run(char *const argv[])
{
    pid_t pid;
    int st;
    if (posix_spawnp(&pid, argv[0], NULL, NULL, argv, environ) != 0) return 0;
    if (waitpid(pid, &st, 0) < 0) return 0;
    if (WIFEXITED(st) && WEXITSTATUS(st) == 0) return 1;
    errno = EIO;
    return 0;
}

/* dst from src through the filter geometry of [p, end): trim 1, zoom, rotation, trim 3. 0 when the
   FramPara has no zoom size (the caller then copies). */
static int transform(const char *p, const char *end, const char *src, const char *dst, int *ok)
{
    int t1[4] = { 0 }, t3[4] = { 0 }, col[3] = { 255, 255, 255 }, zw, zh, n = 0;
    char crop[64], zoom[64], deg[32], bg[64], ext[64], out[4200];
    char *argv[24];
    zw = element_int(p, end, "ZmWid", 0);
    zh = element_int(p, end, "ZmHei", 0);
    if (zw <= 0 || zh <= 0) return 0;
    FILE *f = fopen(src, "rb");   /* a missing source fails with its errno, as a copy would */
    if (!f) { *ok = 0; return 1; }
    fclose(f);
    element_ints(p, end, "TrmRct1", t1, 4);
    element_ints(p, end, "TrmRct3", t3, 4);
    element_ints(p, end, "BlkCol", col, 3);
    argv[n++] = "convert";
    argv[n++] = (char *)src;
    argv[n++] = "-auto-orient";
    if (t1[2] > t1[0] && t1[3] > t1[1]) {
        snprintf(crop, sizeof crop, "%dx%d%+d%+d", t1[3] - t1[1], t1[2] - t1[0], t1[1], t1[0]);
        argv[n++] = "-crop"; argv[n++] = crop; argv[n++] = "+repage";
    }
    snprintf(zoom, sizeof zoom, "%dx%d!", zw, zh);
    argv[n++] = "-resize"; argv[n++] = zoom;
    char *d = element(p, end, "Deg", NULL);
    snprintf(deg, sizeof deg, "%s", d ? d : "0");
    free(d);
    argv[n++] = "-rotate"; argv[n++] = deg;
    if (t3[2] > t3[0] && t3[3] > t3[1]) {
        snprintf(bg, sizeof bg, "rgb(%d,%d,%d)", col[0], col[1], col[2]);
        snprintf(ext, sizeof ext, "%dx%d%+d%+d", t3[3] - t3[1], t3[2] - t3[0], t3[1], t3[0]);
        argv[n++] = "-background"; argv[n++] = bg; argv[n++] = "-extent"; argv[n++] = ext;
    }
    argv[n++] = "-type"; argv[n++] = "TrueColor";
    const char *dot = strrchr(dst, '.');
    snprintf(out, sizeof out, "%s%s", (dot && strcasecmp(dot, ".bmp") == 0) ? "BMP3:" : "", dst);
    argv[n++] = out;
    argv[n] = NULL;
    *ok = run(argv);
    return 1;
}

/* Correction: each FramPara's DstImg from its SrcImg, its CFName from the request. */
static int correct(const char *xml)
{
    const char *p = xml, *end;
    while ((p = strstr(p, "<FramPara")) != NULL) {
        end = strstr(p, "</FramPara>");
        if (!end) break;
        char *cf = element(p, end, "CFName", NULL);
        char *src = element(p, end, "SrcImg", NULL);
        char *dst = element(p, end, "DstImg", NULL);
        int ok = 1;
        if (cf && !write_file(cf, xml, strlen(xml))) ok = 0;
        if (ok && dst) {
            if (!src) { errno = EINVAL; ok = 0; }
            else if (!transform(p, end, src, dst, &ok) && strcmp(src, dst) != 0 && !copy_file(src, dst)) ok = 0;
        }
        free(cf); free(src); free(dst);
        if (!ok) return 0;
        p = end;
    }
    return 1;
}

/* The RGB attributes of the <RGBColor> inside the first <tag ...> of [from, end) as "rgb(r,g,b)". */
static int color(const char *from, const char *end, const char *tag, char *out, size_t n)
{
    char open[64];
    snprintf(open, sizeof open, "<%s", tag);
    const char *a = strstr(from, open);
    if (!a || (end && a >= end)) return 0;
    snprintf(out, n, "rgb(%d,%d,%d)", attribute_int(a, end, "RGBColor", "R"), attribute_int(a, end, "RGBColor", "G"),
             attribute_int(a, end, "RGBColor", "B"));
    return 1;
}

/* Growing argument list of the convert command; the strings are owned by it. */
typedef struct { char **v; int n, cap; } Args;

static void arg(Args *a, const char *fmt, ...)
{
    char buf[4200];
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(buf, sizeof buf, fmt, ap);
    va_end(ap);
    if (a->n + 2 > a->cap) {
        a->cap = a->cap ? a->cap * 2 : 64;
        a->v = realloc(a->v, (size_t)a->cap * sizeof(char *));
    }
    a->v[a->n++] = strdup(buf);
    a->v[a->n] = NULL;
}

/* Draws the elements <tag ...>...</tag> of the Proc, in document order, through add(). */
typedef void (*Adder)(Args *a, const char *from, const char *end);

static int each(Args *a, const char *xml, const char *tag, Adder add)
{
    char open[64], close[64];
    int cnt = 0;
    snprintf(open, sizeof open, "<%s", tag);
    snprintf(close, sizeof close, "</%s>", tag);
    const char *p = xml;
    while ((p = strstr(p, open)) != NULL) {
        char c = p[strlen(open)];
        const char *end = strstr(p, close);
        if (!end) break;
        if (c == ' ' || c == '>') { add(a, p, end); cnt++; }
        p = end;
    }
    return cnt;
}

static void add_image(Args *a, const char *p, const char *end)
{
    char *file = element(p, end, "ImageFilePath", NULL);
    if (!file) return;
    arg(a, "%s", file);
    arg(a, "-geometry"); arg(a, "%+d%+d", element_int(p, end, "X", 0), element_int(p, end, "Y", 0));
    arg(a, "-composite");
    free(file);
}

static void add_frame(Args *a, const char *p, const char *end)
{
    char stroke[64] = "rgb(0,0,0)", fill[64] = "none";
    int x = element_int(p, end, "X", 0), y = element_int(p, end, "Y", 0);
    int w = element_int(p, end, "Width", 0), h = element_int(p, end, "Height", 0);
    int t = element_int(p, end, "FrameThick", 0);
    color(p, end, "FrameColor", stroke, sizeof stroke);
    color(p, end, "FillColor", fill, sizeof fill);
    arg(a, "-fill"); arg(a, "%s", fill);
    arg(a, "-stroke"); arg(a, "%s", t > 0 ? stroke : "none");
    arg(a, "-strokewidth"); arg(a, "%d", t);
    arg(a, "-draw"); arg(a, "rectangle %d,%d %d,%d", x, y, x + w - 1, y + h - 1);
}

static void add_line(Args *a, const char *p, const char *end)
{
    char stroke[64] = "rgb(0,0,0)";
    const char *s = strstr(p, "<Start"), *e = strstr(p, "<End");
    if (!s || !e || s > end || e > end) return;
    color(p, end, "Color", stroke, sizeof stroke);
    arg(a, "-fill"); arg(a, "none");
    arg(a, "-stroke"); arg(a, "%s", stroke);
    arg(a, "-strokewidth"); arg(a, "%d", element_int(p, end, "LineThick", 1));
    arg(a, "-draw"); arg(a, "line %d,%d %d,%d", element_int(s, end, "X", 0), element_int(s, end, "Y", 0),
                        element_int(e, end, "X", 0), element_int(e, end, "Y", 0));
}

static void add_text(Args *a, const char *p, const char *end)
{
    static const char *horz[] = { "West", "", "East" };
    char fill[64] = "rgb(0,0,0)", text[4096];
    char *str = element(p, end, "String", NULL);
    const char *pos = strstr(p, "<Position"), *box = strstr(p, "<Size");
    if (!str || !pos || pos > end) { free(str); return; }
    /* convert reads "@file" as a file and expands '%' escapes: neither is meant here */
    size_t o = 0;
    if (str[0] == '@') text[o++] = '\\';
    for (const char *c = str; *c && o + 2 < sizeof text; c++) {
        if (*c == '%') text[o++] = '%';
        text[o++] = *c;
    }
    text[o] = '\0';
    free(str);
    int size = abs(element_int(p, end, "Height", 0));
    int w = box && box < end ? element_int(box, end, "Width", 0) : 0, h = box && box < end ? element_int(box, end, "Height", 0) : 0;
    int lh = element_int(p, end, "LocateH", 0), lv = element_int(p, end, "LocateV", 0);
    char gravity[32];
    snprintf(gravity, sizeof gravity, "%s%s", lv == 1 ? "North" : lv == 2 ? "South" : "",
             lh >= 0 && lh <= 2 ? horz[lh] : "West");
    if (size <= 0 || (h > 0 && size > h)) size = h > 0 ? h : 12;
    color(p, end, "TextColor", fill, sizeof fill);
    /* the text in its box (Size at Position), aligned by LocateH (left, centre, right) and LocateV
       (1 top, 2 bottom, else centre); without a box at Position */
    arg(a, "(");
    if (w > 0 && h > 0) { arg(a, "-size"); arg(a, "%dx%d", w, h); }
    arg(a, "xc:none");
    arg(a, "-fill"); arg(a, "%s", fill);
    arg(a, "-stroke"); arg(a, "none");
    arg(a, "-pointsize"); arg(a, "%d", size);
    arg(a, "-gravity"); arg(a, "%s", gravity[0] ? gravity : "Center");
    arg(a, "-annotate"); arg(a, "+0+0");
    arg(a, "%s", text);
    if (w <= 0 || h <= 0) { arg(a, "-trim"); arg(a, "+repage"); }
    arg(a, ")");
    arg(a, "-gravity"); arg(a, "NorthWest");
    arg(a, "-geometry"); arg(a, "%+d%+d", element_int(pos, end, "X", 0), element_int(pos, end, "Y", 0));
    arg(a, "-composite");
}

/* Compositing: a new base canvas, or the existing base image, with the Proc drawn onto it. */
static int composite(const char *xml)
{
    char *base = element(xml, NULL, "BaseFilePath", NULL);
    if (!base) { errno = EINVAL; return 0; }
    const char *init = strstr(xml, "<Initialize");
    int ok;
    if (init) {
        const char *end = strstr(init, "</Initialize>");
        ok = write_bmp(base, element_int(init, end, "Width", 0), element_int(init, end, "Height", 0),
                       attribute_int(init, end, "RGBColor", "R"), attribute_int(init, end, "RGBColor", "G"),
                       attribute_int(init, end, "RGBColor", "B"));
    } else {
        FILE *f = fopen(base, "rb");
        ok = f != NULL;
        if (f) fclose(f);
    }
    const char *proc = strstr(xml, "<Proc");
    if (ok && proc) {
        Args a = { NULL, 0, 0 };
        arg(&a, "convert");
        arg(&a, "%s", base);
        int n = each(&a, proc, "CompositeImage", add_image) + each(&a, proc, "DrawFrame", add_frame)
              + each(&a, proc, "DrawLine", add_line) + each(&a, proc, "DrawText", add_text);
        const char *dot = strrchr(base, '.');
        arg(&a, "-type"); arg(&a, "TrueColor");
        arg(&a, "%s%s", (dot && strcasecmp(dot, ".bmp") == 0) ? "BMP3:" : "", base);
        if (n > 0 || !dot || strcasecmp(dot, ".bmp") != 0) ok = run(a.v);
        for (int i = 0; i < a.n; i++) free(a.v[i]);
        free(a.v);
    }
    free(base);
    return ok;
}

int TALMEVEXImgIFExecute(int isCorrect, void *h, const uint16_t *str, int byteSize, int corrType)
{
    (void)corrType;
    if (!h || !str) { errno = EINVAL; return 0; }
    char *xml = utf16_to_utf8(str, byteSize);
    if (!xml) { errno = ENOMEM; return 0; }
    int ok = isCorrect ? correct(xml) : composite(xml);
    free(xml);
    return ok;
}

int TALMEVEXImgIFExecuteEx(int isCorrect, void *h, const uint16_t *str, int byteSize, const uint16_t *outXmlPath, int corrType)
{
    (void)outXmlPath;
    return TALMEVEXImgIFExecute(isCorrect, h, str, byteSize, corrType);
}

int TALMEVEXImgIFExecuteP(int isCorrect, void *h, const uint16_t *str, int byteSize, int priority, int corrType)
{
    (void)priority;
    return TALMEVEXImgIFExecute(isCorrect, h, str, byteSize, corrType);
}

/* Start answer (CmdID 0): EnvDir/TALMEVEXImgIF.xml as UTF-16 into outBuf (*bufByteSize bytes). */
int TALMEVEXImgIFExecuteExMem(int isCorrect, void *h, const uint16_t *str, int byteSize,
                              uint16_t *outBuf, int *bufByteSize, int corrType)
{
    (void)isCorrect; (void)corrType;
    if (!h || !str || !bufByteSize) { errno = EINVAL; return 0; }
    char *xml = utf16_to_utf8(str, byteSize);
    if (!xml) { errno = ENOMEM; return 0; }
    int cmd = element_int(xml, NULL, "CmdID", -1);
    char *env = element(xml, NULL, "EnvDir", NULL);
    free(xml);
    if (cmd != 0 || !env) { free(env); errno = EINVAL; return 0; }

    char path[4096];
    snprintf(path, sizeof path, "%s/TALMEVEXImgIF.xml", env);
    free(env);
    FILE *f = fopen(path, "rb");
    if (!f) return 0;
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    fseek(f, 0, SEEK_SET);
    unsigned char *data = malloc((size_t)len + 1);
    size_t got = data ? fread(data, 1, (size_t)len, f) : 0;
    fclose(f);
    if (!data) { errno = ENOMEM; return 0; }
    size_t skip = (got >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF) ? 3 : 0;
    uint16_t *wide = malloc((got + 1) * sizeof(uint16_t));
    if (!wide) { free(data); errno = ENOMEM; return 0; }
    size_t units = utf8_to_utf16(data + skip, got - skip, wide);
    free(data);

    int need = (int)((units + 1) * sizeof(uint16_t));
    int ok = 1;
    if (!outBuf) *bufByteSize = need;
    else if (*bufByteSize < need) { errno = ERANGE; ok = 0; }
    else memcpy(outBuf, wide, (size_t)need);
    free(wide);
    return ok;
}
