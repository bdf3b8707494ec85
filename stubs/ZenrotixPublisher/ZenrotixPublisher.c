/*
 * Stand-in for ZenrotixPublisher.dll, the media publisher (CD/DVD/USB writer) that 023
 * OutDeviceRenveRex drives. No writer device exists here: a copy request is "written" by reading
 * its command file (the MediaOutOrder XML the controller wrote) and reporting the result through
 * the registered callback on the publisher's own thread, as the device library does:
 * first "order information being written" (which releases the controller's waiting thread), with
 * the folder of the frame-sort XML (the frames written, listed from the command file), then "done"
 * with the copy count of the order, or "error" when the command file or one of its images is missing.
 * A request whose Action is INFO (the controller asks for the frame-sort XML only, 016
 * OrderStateMachine.20 EndMediaReq) writes nothing: it ends with the information.
 * The struct layouts follow the controller's declarations (OutDeviceRenveRex.cs).
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define NKPB_SERVICENAMESIZE 128
#define NKPB_PATH 260
#define NKPB_VERSTRSIZE 64
#define NKPB_MAXSPLITORDER 100
#define NKPB_ORDERNOSIZE 256
#define NKPB_MEDIAOUTINFORESERVE 248
#define NKPB_COPYRESULTRESERVE 258

enum { STATUS_DONE = 5, STATUS_ABORTED = 7, STATUS_ERROR = 8, STATUS_INFORMATION = 10 };
enum { ERR_NONE = 0, ERR_SERVICES_NONE = 0x1, ERR_IMAGE_FILE_NONE = 0x10, ERR_COMMAND_FILE = 0x40 };

typedef struct {
    unsigned int usOrderNo;
    char szOrderNo[NKPB_ORDERNOSIZE];
    char strServiceName[NKPB_SERVICENAMESIZE];
    int nDevice;
    int nStatus;
    int nErrorInfo;
    unsigned short nCopyNum;
    unsigned short nWroteNum;
    unsigned short nMediaNum;
    unsigned short nArrayImageNum[NKPB_MAXSPLITORDER];
    char szFrameSortXmlPath[NKPB_PATH];
    unsigned short nWriteNum;
    char szReserve[NKPB_COPYRESULTRESERVE];
} T_NKPB_COPYRESULT;

typedef struct {
    char szServiceName[NKPB_SERVICENAMESIZE];
    char szCommandFilePath[NKPB_PATH];
} T_NKPB_COPYINFO;

typedef struct {
    char szServiceName[NKPB_SERVICENAMESIZE];
    int nDevice, usMediaType, usQuality, usSize, usPrnSize, usOutFormat, bSavePassFrame, usOutImageForm, bMakeThumbnail;
    char szLabelTemplateName[NKPB_PATH];
    char szLabelSection[NKPB_PATH];
    char szLogoFilePath[NKPB_PATH];
    int bPrintLabel, bFilmCorrect, nCompositeImageSave;
    char szReserve[NKPB_MEDIAOUTINFORESERVE];
} T_NKPB_MEDIAOUTINFO;

typedef struct {
    char szNkpbVer[NKPB_VERSTRSIZE];
    char szCDREngineVer[NKPB_VERSTRSIZE];
} T_NKPB_VERINFO;

typedef void (*CALLBACKCOPYINFO)(void *obj, T_NKPB_COPYRESULT *result);

static void *g_obj;
static CALLBACKCOPYINFO g_callback;
static int g_lastError;
static unsigned int g_lastOrderNo;
static char g_abortOrder[NKPB_ORDERNOSIZE];
static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

static void unix_path(const char *in, char *out, size_t n)
{
    size_t i = 0;
    for (; in && in[i] && i + 1 < n; i++) out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = '\0';
}

static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc((size_t)n + 1);
    if (buf && fread(buf, 1, (size_t)n, f) != (size_t)n) { free(buf); buf = NULL; }
    if (buf) buf[n] = '\0';
    fclose(f);
    return buf;
}

/* Text of the first <tag>...</tag> after *from; advances *from past it. */
static int element(const char **from, const char *tag, char *out, size_t n)
{
    char open[64], close[64];
    snprintf(open, sizeof open, "<%s>", tag);
    snprintf(close, sizeof close, "</%s>", tag);
    const char *s = strstr(*from, open);
    if (!s) return 0;
    s += strlen(open);
    const char *e = strstr(s, close);
    if (!e) return 0;
    size_t len = (size_t)(e - s) < n - 1 ? (size_t)(e - s) : n - 1;
    memcpy(out, s, len);
    out[len] = '\0';
    *from = e + strlen(close);
    return 1;
}

typedef struct {
    T_NKPB_COPYRESULT result;
    int infoOnly;                  /* Action INFO: the order information and its frame-sort XML only */
} job_t;

static void *publish(void *arg)
{
    job_t *job = arg;
    T_NKPB_COPYRESULT info = job->result;
    info.nStatus = STATUS_INFORMATION;
    info.nErrorInfo = ERR_NONE;
    info.nWroteNum = 0;
    usleep(100000);
    if (g_callback) g_callback(g_obj, &info);
    usleep(200000);
    if (job->infoOnly && job->result.nStatus == STATUS_DONE) {
        free(job);
        return NULL;
    }
    pthread_mutex_lock(&g_lock);
    if (job->result.nStatus == STATUS_DONE && strcmp(g_abortOrder, job->result.szOrderNo) == 0) {
        job->result.nStatus = STATUS_ABORTED;
        job->result.nWroteNum = 0;
        g_abortOrder[0] = '\0';
    }
    pthread_mutex_unlock(&g_lock);
    if (g_callback) g_callback(g_obj, &job->result);
    free(job);
    return NULL;
}

void renveRex_Initial(void *obj, CALLBACKCOPYINFO callback, int appId)
{
    (void)appId;
    g_obj = obj;
    g_callback = callback;
    g_lastError = ERR_NONE;
}

void renveRex_Exit(void)
{
    g_callback = NULL;
}

/* The media kind of a service: one JPEG service of original size on a CD writer, whose label index
   takes the index layout INDEX1 of the controller's FixIDX.ini (relative to its Bin folder). */
int renveRex_GetInfo(const char *service, T_NKPB_MEDIAOUTINFO *info)
{
    if (!service || !*service) {
        g_lastError = ERR_SERVICES_NONE;
        return 0;
    }
    memset(info, 0, sizeof *info);
    snprintf(info->szServiceName, sizeof info->szServiceName, "%s", service);
    info->nDevice = 2;             /* CD-R (NKPB_EMODev_CDR) */
    info->usQuality = 90;
    info->usSize = 3;              /* 1/1 */
    info->usPrnSize = 3;
    info->usOutFormat = 1;         /* JPEG */
    info->usOutImageForm = 0;
    snprintf(info->szLabelTemplateName, sizeof info->szLabelTemplateName, "..\\data\\FixIDX.ini");
    snprintf(info->szLabelSection, sizeof info->szLabelSection, "INDEX1");
    g_lastError = ERR_NONE;
    return 1;
}

int renveRex_Copy(const T_NKPB_COPYINFO *copy)
{
    char path[NKPB_PATH], value[NKPB_ORDERNOSIZE];
    unix_path(copy->szCommandFilePath, path, sizeof path);
    char *xml = read_file(path);
    if (!xml) {
        g_lastError = ERR_COMMAND_FILE;
        return 0;
    }
    job_t *job = calloc(1, sizeof *job);
    T_NKPB_COPYRESULT *r = &job->result;
    const char *p = xml;
    if (element(&p, "OrderNo", value, sizeof value)) r->usOrderNo = (unsigned int)strtoul(value, NULL, 10);
    else r->usOrderNo = ++g_lastOrderNo;
    p = xml;
    element(&p, "strOrderNo", r->szOrderNo, sizeof r->szOrderNo);
    snprintf(r->strServiceName, sizeof r->strServiceName, "%s", copy->szServiceName);
    p = xml;
    job->infoOnly = element(&p, "Action", value, sizeof value) && strcmp(value, "INFO") == 0;
    p = xml;
    int copies = element(&p, "Copies", value, sizeof value) ? atoi(value) : 1;
    if (copies < 1) copies = 1;

    /* Every image of the order must exist. The frames written are listed, as the command file gives
       them, in the frame-sort XML: <command file's folder>/FrameSort/<order>FrameSort.xml. */
    int images = 0, missing = 0;
    p = xml;
    char image[NKPB_PATH], upath[NKPB_PATH], sortFile[NKPB_PATH + NKPB_ORDERNOSIZE + 16];
    while (element(&p, "ImagePath", image, sizeof image)) {
        images++;
        unix_path(image, upath, sizeof upath);
        if (access(upath, R_OK) != 0) missing++;
    }
    snprintf(r->szFrameSortXmlPath, sizeof r->szFrameSortXmlPath, "%s", path);
    char *slash = strrchr(r->szFrameSortXmlPath, '/');
    size_t at = slash ? (size_t)(slash + 1 - r->szFrameSortXmlPath) : 0;
    snprintf(r->szFrameSortXmlPath + at, sizeof r->szFrameSortXmlPath - at, "FrameSort");
    mkdir(r->szFrameSortXmlPath, 0777);
    snprintf(sortFile, sizeof sortFile, "%s/%sFrameSort.xml", r->szFrameSortXmlPath, r->szOrderNo);
    FILE *sort = missing ? NULL : fopen(sortFile, "w");
    if (sort) {
        fprintf(sort, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<MediaOutInfo>\n  <OrderNo>%u</OrderNo>\n"
                "  <strOrderNo>%s</strOrderNo>\n", r->usOrderNo, r->szOrderNo);
        for (const char *b = strstr(xml, "<MediaOutImageInfo>"), *e; b && (e = strstr(b, "</MediaOutImageInfo>"));
             b = strstr(e, "<MediaOutImageInfo>")) {
            e += strlen("</MediaOutImageInfo>");
            fprintf(sort, "  %.*s\n", (int)(e - b), b);
        }
        fprintf(sort, "</MediaOutInfo>\n");
        fclose(sort);
    } else {
        r->szFrameSortXmlPath[0] = '\0';
    }
    free(xml);

    r->nCopyNum = (unsigned short)copies;
    r->nArrayImageNum[0] = (unsigned short)images;
    if (missing) {
        r->nStatus = STATUS_ERROR;
        r->nErrorInfo = ERR_IMAGE_FILE_NONE;
    } else {
        r->nStatus = STATUS_DONE;
        r->nWroteNum = (unsigned short)copies;
        r->nMediaNum = (unsigned short)copies;
        r->nWriteNum = (unsigned short)images;
    }
    g_lastError = ERR_NONE;

    pthread_t t;
    if (pthread_create(&t, NULL, publish, job) != 0) {
        free(job);
        g_lastError = ERR_COMMAND_FILE;
        return 0;
    }
    pthread_detach(t);
    return 1;
}

int renveRex_Abort(const char *orderNo)
{
    pthread_mutex_lock(&g_lock);
    snprintf(g_abortOrder, sizeof g_abortOrder, "%s", orderNo ? orderNo : "");
    pthread_mutex_unlock(&g_lock);
    g_lastError = ERR_NONE;
    return 1;
}

void renveRex_VersionInfo(T_NKPB_VERINFO *ver)
{
    snprintf(ver->szNkpbVer, sizeof ver->szNkpbVer, "stand-in 1.0");
    snprintf(ver->szCDREngineVer, sizeof ver->szCDREngineVer, "none");
}

/* The publisher keeps no order after it has answered it: the lists are empty, so every room is
   enough and nothing is written into it. */
int renveRex_GetOrderList(unsigned int orderNum, void *list, unsigned int *needed)
{
    (void)orderNum; (void)list;
    *needed = 0;
    return 1;
}

int renveRex_GetOrderLogList(unsigned int orderNum, void *list, unsigned int *needed)
{
    return renveRex_GetOrderList(orderNum, list, needed);
}

int renveRex_GetLastError(void)
{
    return g_lastError;
}

void renveRex_SetLanguage(const char *language)
{
    (void)language;
}

void renveRex_ReceiptResult(const char *orderNo, int priceType)
{
    (void)orderNo; (void)priceType;
}

/* No totals are kept here. */
int renveRex_GetTotal(const char *path)
{
    (void)path;
    return 0;
}

void renveRex_ResetTotal(int type)
{
    (void)type;
}

void renveRex_DeleteInvalidService(void)
{
}
