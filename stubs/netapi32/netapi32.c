/*
 * Stand-in for the Windows netapi32.dll call of the ZENROTIX controller: NetShareAdd, by which 016
 * (mainControl.14 PixologyCreateFolder) shares the order-status folder as "OrderStatus".
 * No SMB server runs here, so a share is published to no one: the library keeps the share names of
 * this process and checks each new share as Windows does: level 502 only (the level the controller
 * uses), a disk share, a valid share name not yet in the table (names compare without case), and a
 * path that is an existing directory ('\' read as '/'). The server name is taken as this machine.
 * Answers: NERR_Success, ERROR_INVALID_LEVEL, ERROR_INVALID_PARAMETER (with the number of the bad
 * field in *parmErr), ERROR_INVALID_NAME, NERR_UnknownDevDir, NERR_DuplicateShare.
 * Strings are UTF-16 (the controller marshals them as LPWStr). Mapped from "netapi32.dll" by the
 * exe's .config.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define NERR_Success 0
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INVALID_NAME 123
#define ERROR_INVALID_LEVEL 124
#define NERR_UnknownDevDir 2116
#define NERR_DuplicateShare 2118
#define STYPE_DISKTREE 0
#define SHARE_TYPE_PARMNUM 3
#define SHARE_PATH_PARMNUM 7
#define NNLEN 80

typedef uint16_t WCHAR;

typedef struct {
    WCHAR *netname;
    uint32_t type;
    WCHAR *remark;
    uint32_t permissions;
    uint32_t max_uses;
    uint32_t current_uses;
    WCHAR *path;
    WCHAR *passwd;
    uint32_t reserved;
    void *security_descriptor;
} SHARE_INFO_502;

struct share {
    char *name;
    struct share *next;
};

static struct share *shares;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* UTF-16 to UTF-8, '\' becoming '/' when slashes is set. */
static char *utf8(const WCHAR *s, int slashes)
{
    size_t n = 0;
    while (s[n])
        n++;
    char *out = malloc(n * 3 + 1), *o = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c == '\\' && slashes)
            c = '/';
        if (c < 0x80) {
            *o++ = (char)c;
        } else if (c < 0x800) {
            *o++ = (char)(0xC0 | c >> 6);
            *o++ = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            *o++ = (char)(0xE0 | c >> 12);
            *o++ = (char)(0x80 | (c >> 6 & 0x3F));
            *o++ = (char)(0x80 | (c & 0x3F));
        } else {
            *o++ = (char)(0xF0 | c >> 18);
            *o++ = (char)(0x80 | (c >> 12 & 0x3F));
            *o++ = (char)(0x80 | (c >> 6 & 0x3F));
            *o++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *o = '\0';
    return out;
}

static int valid_name(const WCHAR *name)
{
    size_t n = 0;
    for (; name[n]; n++)
        if (name[n] < 0x20 || (name[n] < 0x80 && strchr("\"/\\[]:|<>+=;,?*", (char)name[n])))
            return 0;
    return n > 0 && n <= NNLEN;
}

static int same_name(const char *a, const char *b)
{
    for (; *a && *b; a++, b++) {
        char x = *a >= 'A' && *a <= 'Z' ? (char)(*a + 32) : *a;
        char y = *b >= 'A' && *b <= 'Z' ? (char)(*b + 32) : *b;
        if (x != y)
            return 0;
    }
    return *a == *b;
}

unsigned int NetShareAdd(const WCHAR *server, unsigned int level, const SHARE_INFO_502 *info, unsigned int *parmErr)
{
    (void)server;
    if (level != 502)
        return ERROR_INVALID_LEVEL;
    if (!info)
        return ERROR_INVALID_PARAMETER;
    if (info->type != STYPE_DISKTREE) {
        if (parmErr)
            *parmErr = SHARE_TYPE_PARMNUM;
        return ERROR_INVALID_PARAMETER;
    }
    if (!info->netname || !valid_name(info->netname))
        return ERROR_INVALID_NAME;
    if (!info->path) {
        if (parmErr)
            *parmErr = SHARE_PATH_PARMNUM;
        return ERROR_INVALID_PARAMETER;
    }
    char *path = utf8(info->path, 1);
    struct stat st;
    int isDir = stat(path, &st) == 0 && S_ISDIR(st.st_mode);
    free(path);
    if (!isDir)
        return NERR_UnknownDevDir;
    char *name = utf8(info->netname, 0);
    pthread_mutex_lock(&lock);
    for (struct share *s = shares; s; s = s->next) {
        if (same_name(s->name, name)) {
            pthread_mutex_unlock(&lock);
            free(name);
            return NERR_DuplicateShare;
        }
    }
    struct share *s = malloc(sizeof *s);
    s->name = name;
    s->next = shares;
    shares = s;
    pthread_mutex_unlock(&lock);
    return NERR_Success;
}
