/* Stand-in for APCM.DLL, the system's native printer-information library, which asks the printers on the
   network (013 manageAPCM, 022 CShortCutCtrl). No printer answers here: the printer set-up is the printer
   list the caller hands over, an ALLPRNXML file (AllPrinterInfo.xml or a copy of it, 003 XMLACC), and the
   answers are computed from it.
   - GetPrinterInfo(kind, file): each printer of interface kind `kind` (Printers_Info IF_Kind) is found
     when its first IPAddress is an IPv4 address; its IsExist becomes 1 (found) or 0, the file is rewritten.
   - GetPaperInfo(kind, ip, model, file): 0 when the list holds that printer (kind, first IPAddress, first
     MachineTypeName); its paper list stays as the file has it, having no printer to read it from.
   - IsValidSerialNumber(ip, file, serial): the rule binding a printer to the controller's serial number is
     the library's own and not known here, so no printer is confirmed: 0 for a printer in the list, -1 when
     the list cannot be read or does not hold it; never 1 (valid).
   Result codes, as 013 RETURN_STATUS: 0 success, 1 list unreadable/unwritable or printer not in it,
   2 bad arguments. Windows paths are taken with '\' read as '/'. */
#include <arpa/inet.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define APCM_OK             0
#define APCM_COMM_ERR       1
#define APCM_UNEXPECTED_ERR 2

static char *unix_path(const char *path)
{
    char *p = strdup(path);
    for (char *c = p; *c; c++)
        if (*c == '\\')
            *c = '/';
    return p;
}

static char *read_list(const char *path)
{
    char *file = unix_path(path), *buf = NULL;
    FILE *f = fopen(file, "rb");
    free(file);
    if (!f)
        return NULL;
    if (fseek(f, 0, SEEK_END) == 0) {
        long len = ftell(f);
        rewind(f);
        buf = malloc(len + 1);
        if (buf && fread(buf, 1, len, f) == (size_t)len) {
            buf[len] = '\0';
        } else {
            free(buf);
            buf = NULL;
        }
    }
    fclose(f);
    if (buf && !strstr(buf, "<ALLPRNXML")) {
        free(buf);
        buf = NULL;
    }
    return buf;
}

static int write_list(const char *path, const char *text)
{
    char *file = unix_path(path);
    char tmp[4096];
    snprintf(tmp, sizeof tmp, "%s.apcm", file);
    FILE *f = fopen(tmp, "wb");
    int ok = f && fputs(text, f) >= 0;
    if (f && fclose(f) != 0)
        ok = 0;
    ok = ok && rename(tmp, file) == 0;
    free(file);
    return ok;
}

/* Start of the next element <name ...> or <name/> at or after p, before end. */
static const char *find_tag(const char *p, const char *end, const char *name)
{
    size_t n = strlen(name);
    while ((p = strchr(p, '<')) && p < end) {
        char c = p[1 + n];
        if (strncmp(p + 1, name, n) == 0 && (c == '>' || c == ' ' || c == '/' || c == '\t' || c == '\r' || c == '\n'))
            return p;
        p++;
    }
    return NULL;
}

/* One Printers_Info element: [*start, *end) ends after its closing tag. */
static int next_printer(const char *from, const char **start, const char **end)
{
    const char *s = find_tag(from, from + strlen(from), "Printers_Info");
    if (!s)
        return 0;
    const char *gt = strchr(s, '>');
    if (!gt)
        return 0;
    if (gt[-1] == '/') {
        *end = gt + 1;
    } else {
        const char *e = strstr(gt, "</Printers_Info>");
        if (!e)
            return 0;
        *end = e + strlen("</Printers_Info>");
    }
    *start = s;
    return 1;
}

/* Text of the first <name> inside [start, end), entities &amp; &lt; &gt; &quot; &apos; read back. */
static int element_text(const char *start, const char *end, const char *name, char *out, size_t size)
{
    const char *t = find_tag(start, end, name);
    if (!t)
        return 0;
    const char *gt = strchr(t, '>');
    if (!gt || gt >= end || gt[-1] == '/')
        return 0;
    const char *v = gt + 1, *ve = strchr(v, '<');
    if (!ve || ve > end)
        return 0;
    static const char *ent[][2] = {{"&amp;", "&"}, {"&lt;", "<"}, {"&gt;", ">"}, {"&quot;", "\""}, {"&apos;", "'"}};
    size_t o = 0;
    while (v < ve && o + 1 < size) {
        int hit = 0;
        for (size_t i = 0; i < sizeof ent / sizeof ent[0] && !hit; i++) {
            size_t n = strlen(ent[i][0]);
            if ((size_t)(ve - v) >= n && strncmp(v, ent[i][0], n) == 0) {
                out[o++] = ent[i][1][0];
                v += n;
                hit = 1;
            }
        }
        if (!hit)
            out[o++] = *v++;
    }
    out[o] = '\0';
    return 1;
}

static int if_kind(const char *start, const char *end)
{
    char text[32];
    return element_text(start, end, "IF_Kind", text, sizeof text) ? atoi(text) : 0;
}

/* The printer of the list with this first IPAddress (and, when model is given, this kind and first
   MachineTypeName). */
static int find_printer(const char *list, int kind, const char *ip, const char *model)
{
    const char *s, *e, *p = list;
    char text[512];
    while (next_printer(p, &s, &e)) {
        p = e;
        if (!element_text(s, e, "IPAddress", text, sizeof text) || strcmp(text, ip) != 0)
            continue;
        if (model && (if_kind(s, e) != kind || !element_text(s, e, "MachineTypeName", text, sizeof text) ||
                      strcmp(text, model) != 0))
            continue;
        return 1;
    }
    return 0;
}

int GetPrinterInfo(int nIfKind, const char *lpFileName)
{
    if (!lpFileName)
        return APCM_UNEXPECTED_ERR;
    char *list = read_list(lpFileName);
    if (!list)
        return APCM_COMM_ERR;

    size_t cap = strlen(list) * 4 + 1024, o = 0;   /* room for an IsExist element per printer */
    char *out = malloc(cap);
    const char *s, *e, *p = list;
    char ip[512];
    while (next_printer(p, &s, &e)) {
        memcpy(out + o, p, s - p);
        o += s - p;
        p = e;
        if (if_kind(s, e) != nIfKind) {
            memcpy(out + o, s, e - s);
            o += e - s;
            continue;
        }
        struct in_addr addr;
        int found = element_text(s, e, "IPAddress", ip, sizeof ip) && inet_pton(AF_INET, ip, &addr) == 1;
        const char *t = find_tag(s + 1, e, "IsExist");
        const char *gt = t ? strchr(t, '>') : NULL;
        const char *close = (gt && gt[-1] != '/') ? strstr(gt, "</IsExist>") : NULL;
        if (close && close < e) {               /* <IsExist>n</IsExist>: the value is replaced */
            memcpy(out + o, s, gt + 1 - s);
            o += gt + 1 - s;
            o += sprintf(out + o, "%d", found);
            memcpy(out + o, close, e - close);
            o += e - close;
        } else {                                /* none yet: one is put first inside the printer */
            const char *open_end = strchr(s, '>');
            if (open_end[-1] == '/') {          /* <Printers_Info/> */
                memcpy(out + o, s, open_end - 1 - s);
                o += open_end - 1 - s;
                o += sprintf(out + o, "><IsExist>%d</IsExist></Printers_Info>", found);
            } else {
                memcpy(out + o, s, open_end + 1 - s);
                o += open_end + 1 - s;
                o += sprintf(out + o, "<IsExist>%d</IsExist>", found);
                memcpy(out + o, open_end + 1, e - open_end - 1);
                o += e - open_end - 1;
            }
        }
    }
    strcpy(out + o, p);
    int ok = write_list(lpFileName, out);
    free(out);
    free(list);
    return ok ? APCM_OK : APCM_COMM_ERR;
}

int GetPaperInfo(int nIfKind, const char *lpIPAddress, const char *lpMachineTypeName, const char *lpFileName)
{
    if (!lpIPAddress || !lpMachineTypeName || !lpFileName)
        return APCM_UNEXPECTED_ERR;
    char *list = read_list(lpFileName);
    if (!list)
        return APCM_COMM_ERR;
    int found = find_printer(list, nIfKind, lpIPAddress, lpMachineTypeName);
    free(list);
    return found ? APCM_OK : APCM_COMM_ERR;
}

int IsValidSerialNumber(const char *lpIPAddress, const char *lpFileName, const char *lpszEZCSerialNumber)
{
    (void)lpszEZCSerialNumber;
    if (!lpIPAddress || !lpFileName)
        return -1;
    char *list = read_list(lpFileName);
    if (!list)
        return -1;
    int found = find_printer(list, 0, lpIPAddress, NULL);
    free(list);
    return found ? 0 : -1;
}
