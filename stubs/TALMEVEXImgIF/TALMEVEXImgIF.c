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
 *       correction (ICCS): per FramPara, ImgInf/DstImg is written as a copy of ImgInf/SrcImg and
 *                          CFName (the frame's parameter file) receives the request's XML;
 *       compositing (ICS): with Initialize, Target/BaseFilePath becomes a 24-bit BMP of BaseSize
 *                          filled with BGColor; without it the base image must exist and stays.
 * No correction or drawing is done. Failures return 0 with errno set, which the wrapper reads
 * as its error code. Strings arrive as UTF-16 (CharSet.Unicode), BOOLs as 4-byte ints.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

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
            else if (strcmp(src, dst) != 0 && !copy_file(src, dst)) ok = 0;
        }
        free(cf); free(src); free(dst);
        if (!ok) return 0;
        p = end;
    }
    return 1;
}

/* Compositing: a new base canvas, or the existing base image. */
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
