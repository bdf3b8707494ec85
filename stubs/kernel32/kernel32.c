/*
 * Stand-in for the Windows kernel32.dll calls of the ZENROTIX controller: the unbuffered XML write
 * (003 XmlAccess: GetDiskFreeSpace, CreateFile, WriteFile, SetFilePointerEx, SetEndOfFile,
 * CloseHandle), the disk figures of the housekeeping (003 CDiskManagement: GetDiskFreeSpace,
 * GetLastError), the window focus helpers (GetCurrentThreadId), and the order manager's
 * MoveFileEx, GlobalMemoryStatus, QueryPerformanceCounter/Frequency, LoadLibrary/FreeLibrary and
 * SetProcessWorkingSetSize. Done with POSIX calls: a file HANDLE is a file descriptor, the disk
 * figures come from statvfs, the memory figures from sysinfo. Paths arrive as Mono hands them
 * (UTF-8, Windows separators); they are mapped as MONO_IOMAP=all maps them: '\' becomes '/'
 * (case and drive letters stay as written).
 * Mapped from "kernel32.dll" by the exe's .config.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <sys/syscall.h>
#include <sys/sysinfo.h>
#include <time.h>
#include <unistd.h>

#define INVALID_HANDLE_VALUE ((intptr_t)-1)

#define GENERIC_READ 0x80000000u
#define GENERIC_WRITE 0x40000000u
#define CREATE_NEW 1
#define CREATE_ALWAYS 2
#define OPEN_EXISTING 3
#define OPEN_ALWAYS 4
#define TRUNCATE_EXISTING 5
#define FILE_FLAG_WRITE_THROUGH 0x80000000u
#define FILE_FLAG_NO_BUFFERING 0x20000000u
#define MOVEFILE_REPLACE_EXISTING 1u
#define MOVEFILE_COPY_ALLOWED 2u

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_NOT_SAME_DEVICE 17
#define ERROR_WRITE_FAULT 29
#define ERROR_FILE_EXISTS 80
#define ERROR_INVALID_PARAMETER 87
#define ERROR_DISK_FULL 112
#define ERROR_ALREADY_EXISTS 183
#define ERROR_FILENAME_EXCED_RANGE 206
#define ERROR_MOD_NOT_FOUND 126

static __thread int last_error;

static int win_error(int e)
{
    switch (e) {
    case 0: return ERROR_SUCCESS;
    case ENOENT: return ERROR_FILE_NOT_FOUND;
    case ENOTDIR: return ERROR_PATH_NOT_FOUND;
    case EACCES: case EPERM: case EROFS: case EISDIR: return ERROR_ACCESS_DENIED;
    case EBADF: return ERROR_INVALID_HANDLE;
    case ENOMEM: return ERROR_NOT_ENOUGH_MEMORY;
    case EXDEV: return ERROR_NOT_SAME_DEVICE;
    case EEXIST: return ERROR_FILE_EXISTS;
    case EINVAL: return ERROR_INVALID_PARAMETER;
    case ENOSPC: return ERROR_DISK_FULL;
    case ENAMETOOLONG: return ERROR_FILENAME_EXCED_RANGE;
    default: return ERROR_WRITE_FAULT;
    }
}

static int fail_errno(void) { last_error = win_error(errno); return 0; }

/*
 * Maps a path as MONO_IOMAP=all does in Mono 6.8: '\' becomes '/'; case and drive letters stay
 * as written. Returns 0 when the path is too long.
 */
static int map_path(const char *in, char *out, size_t size)
{
    size_t n, i;
    if (in == NULL) in = "";
    n = strlen(in);
    if (n + 1 > size) return 0;
    for (i = 0; i <= n; i++) out[i] = in[i] == '\\' ? '/' : in[i];
    return 1;
}

int GetDiskFreeSpace(const char *root, uint32_t *sectorsPerCluster, uint32_t *bytesPerSector,
                     uint32_t *freeClusters, uint32_t *totalClusters)
{
    char path[PATH_MAX];
    struct statvfs vfs;
    unsigned long unit;
    uint32_t sector;
    /* No root means the current drive, here the current folder's file system. */
    if (!map_path(root && *root ? root : ".", path, sizeof path)) { last_error = ERROR_FILENAME_EXCED_RANGE; return 0; }
    if (statvfs(path, &vfs) != 0) return fail_errno();
    unit = vfs.f_frsize ? vfs.f_frsize : vfs.f_bsize;
    sector = (unit % 512 == 0) ? 512 : (uint32_t)unit;
    if (sectorsPerCluster) *sectorsPerCluster = (uint32_t)(unit / sector);
    if (bytesPerSector) *bytesPerSector = sector;
    if (freeClusters) *freeClusters = vfs.f_bavail > UINT32_MAX ? UINT32_MAX : (uint32_t)vfs.f_bavail;
    if (totalClusters) *totalClusters = vfs.f_blocks > UINT32_MAX ? UINT32_MAX : (uint32_t)vfs.f_blocks;
    last_error = ERROR_SUCCESS;
    return 1;
}

int GetLastError(void) { return last_error; }

unsigned int GetCurrentThreadId(void) { return (unsigned int)syscall(SYS_gettid); }

/*
 * The share mode has no POSIX counterpart and is not enforced. Write-through and no-buffering
 * both make every write reach the disk before it returns (O_DSYNC); O_DIRECT is not used, since it
 * needs memory buffers aligned to the sector, which a managed array is not.
 */
intptr_t CreateFile(const char *fileName, uint32_t access, uint32_t shareMode, void *security,
                    uint32_t disposition, uint32_t flags, intptr_t templateFile)
{
    char path[PATH_MAX];
    int oflags, fd, existed;
    struct stat st;
    (void)shareMode; (void)security; (void)templateFile;
    if (!map_path(fileName, path, sizeof path)) { last_error = ERROR_FILENAME_EXCED_RANGE; return INVALID_HANDLE_VALUE; }
    if ((access & GENERIC_READ) && (access & GENERIC_WRITE)) oflags = O_RDWR;
    else if (access & GENERIC_WRITE) oflags = O_WRONLY;
    else oflags = O_RDONLY;
    switch (disposition) {
    case CREATE_NEW: oflags |= O_CREAT | O_EXCL; break;
    case CREATE_ALWAYS: oflags |= O_CREAT | O_TRUNC; break;
    case OPEN_EXISTING: break;
    case OPEN_ALWAYS: oflags |= O_CREAT; break;
    case TRUNCATE_EXISTING: oflags |= O_TRUNC; break;
    default: last_error = ERROR_INVALID_PARAMETER; return INVALID_HANDLE_VALUE;
    }
    if (flags & (FILE_FLAG_WRITE_THROUGH | FILE_FLAG_NO_BUFFERING)) oflags |= O_DSYNC;
    existed = stat(path, &st) == 0;
    fd = open(path, oflags | O_CLOEXEC, 0666);
    if (fd < 0) {
        last_error = (errno == EEXIST) ? ERROR_FILE_EXISTS : win_error(errno);
        return INVALID_HANDLE_VALUE;
    }
    /* Like Windows, opening over an existing file with CREATE_ALWAYS or OPEN_ALWAYS succeeds and
       leaves ERROR_ALREADY_EXISTS. */
    last_error = (existed && (disposition == CREATE_ALWAYS || disposition == OPEN_ALWAYS))
                 ? ERROR_ALREADY_EXISTS : ERROR_SUCCESS;
    return fd;
}

static int valid_handle(intptr_t h)
{
    if (h <= 0 || h > INT_MAX) { last_error = ERROR_INVALID_HANDLE; return 0; }
    return 1;
}

int WriteFile(intptr_t file, const uint8_t *buffer, uint32_t count, uint32_t *written, void *overlapped)
{
    uint32_t done = 0;
    (void)overlapped;
    if (written) *written = 0;
    if (!valid_handle(file)) return 0;
    while (done < count) {
        ssize_t n = write((int)file, buffer + done, count - done);
        if (n < 0) {
            if (errno == EINTR) continue;
            if (written) *written = done;
            return fail_errno();
        }
        done += (uint32_t)n;
    }
    if (written) *written = done;
    last_error = ERROR_SUCCESS;
    return 1;
}

int SetFilePointerEx(intptr_t file, int64_t distance, int64_t *newPosition, uint32_t moveMethod)
{
    int whence;
    off_t pos;
    if (!valid_handle(file)) return 0;
    switch (moveMethod) {
    case 0: whence = SEEK_SET; break;
    case 1: whence = SEEK_CUR; break;
    case 2: whence = SEEK_END; break;
    default: last_error = ERROR_INVALID_PARAMETER; return 0;
    }
    pos = lseek((int)file, (off_t)distance, whence);
    if (pos < 0) return fail_errno();
    if (newPosition) *newPosition = pos;
    last_error = ERROR_SUCCESS;
    return 1;
}

int SetEndOfFile(intptr_t file)
{
    off_t pos;
    if (!valid_handle(file)) return 0;
    pos = lseek((int)file, 0, SEEK_CUR);
    if (pos < 0 || ftruncate((int)file, pos) != 0) return fail_errno();
    last_error = ERROR_SUCCESS;
    return 1;
}

int CloseHandle(intptr_t handle)
{
    if (!valid_handle(handle)) return 0;
    if (close((int)handle) != 0) return fail_errno();
    last_error = ERROR_SUCCESS;
    return 1;
}

static int copy_file(const char *from, const char *to)
{
    char buf[65536];
    ssize_t n;
    int in = open(from, O_RDONLY | O_CLOEXEC), out;
    if (in < 0) return -1;
    out = open(to, O_WRONLY | O_CREAT | O_TRUNC | O_CLOEXEC, 0666);
    if (out < 0) { close(in); return -1; }
    while ((n = read(in, buf, sizeof buf)) > 0) {
        if (write(out, buf, (size_t)n) != n) { n = -1; break; }
    }
    close(in);
    if (close(out) != 0 || n < 0) return -1;
    return 0;
}

int MoveFileEx(const char *existing, const char *newName, uint32_t flags)
{
    char from[PATH_MAX], to[PATH_MAX];
    struct stat st;
    if (!map_path(existing, from, sizeof from) || !map_path(newName, to, sizeof to)) {
        last_error = ERROR_FILENAME_EXCED_RANGE;
        return 0;
    }
    if (stat(from, &st) != 0) return fail_errno();
    if (!(flags & MOVEFILE_REPLACE_EXISTING) && lstat(to, &st) == 0) { last_error = ERROR_ALREADY_EXISTS; return 0; }
    if (rename(from, to) != 0) {
        if (errno != EXDEV || !(flags & MOVEFILE_COPY_ALLOWED)) return fail_errno();
        if (copy_file(from, to) != 0 || unlink(from) != 0) return fail_errno();
    }
    last_error = ERROR_SUCCESS;
    return 1;
}

/* MEMORYSTATUS as the order manager declares it: eight 32-bit fields, byte counts capped at the
   largest int the fields hold. */
typedef struct {
    int32_t length, memoryLoad, totalPhys, availPhys, totalPageFile, availPageFile, totalVirtual, availVirtual;
} MEMORY_STATUS;

static int32_t cap(unsigned long long v) { return v > INT32_MAX ? INT32_MAX : (int32_t)v; }

void GlobalMemoryStatus(MEMORY_STATUS *status)
{
    struct sysinfo si;
    unsigned long long total, avail, swap, swapFree;
    if (!status || sysinfo(&si) != 0) return;
    total = (unsigned long long)si.totalram * si.mem_unit;
    avail = (unsigned long long)(si.freeram + si.bufferram) * si.mem_unit;
    swap = (unsigned long long)si.totalswap * si.mem_unit;
    swapFree = (unsigned long long)si.freeswap * si.mem_unit;
    status->length = (int32_t)sizeof(MEMORY_STATUS);
    status->memoryLoad = total ? (int32_t)((total - avail) * 100 / total) : 0;
    status->totalPhys = cap(total);
    status->availPhys = cap(avail);
    status->totalPageFile = cap(total + swap);
    status->availPageFile = cap(avail + swapFree);
    /* The user address space of a 32-bit process, as the declared layout implies. */
    status->totalVirtual = INT32_MAX;
    status->availVirtual = INT32_MAX;
}

int QueryPerformanceFrequency(int64_t *frequency)
{
    if (!frequency) return 0;
    *frequency = 1000000000LL;
    return 1;
}

int QueryPerformanceCounter(int64_t *count)
{
    struct timespec ts;
    if (!count || clock_gettime(CLOCK_MONOTONIC, &ts) != 0) return 0;
    *count = (int64_t)ts.tv_sec * 1000000000LL + ts.tv_nsec;
    return 1;
}

/* The working set is the kernel's to manage on Linux; the call only reports success. */
int SetProcessWorkingSetSize(intptr_t process, intptr_t minimum, intptr_t maximum)
{
    (void)process; (void)minimum; (void)maximum;
    return 1;
}

/*
 * Loads a library the way Mono resolves a DllImport name: the mapped path itself, then
 * lib<name>.so for a "<name>.dll", searched on the library path. NULL when neither loads.
 */
void *LoadLibrary(const char *fileName)
{
    char path[PATH_MAX], alt[PATH_MAX];
    const char *base;
    size_t n;
    void *h;
    if (!map_path(fileName, path, sizeof path)) { last_error = ERROR_FILENAME_EXCED_RANGE; return NULL; }
    h = dlopen(path, RTLD_NOW);
    if (h) { last_error = ERROR_SUCCESS; return h; }
    base = strrchr(path, '/');
    base = base ? base + 1 : path;
    n = strlen(base);
    if (n > 4 && strcasecmp(base + n - 4, ".dll") == 0) {
        snprintf(alt, sizeof alt, "lib%.*s.so", (int)(n - 4), base);
        h = dlopen(alt, RTLD_NOW);
        if (h) { last_error = ERROR_SUCCESS; return h; }
    }
    last_error = ERROR_MOD_NOT_FOUND;
    return NULL;
}

unsigned int FreeLibrary(void *module)
{
    if (!module) { last_error = ERROR_INVALID_HANDLE; return 0; }
    return dlclose(module) == 0 ? 1 : 0;
}
