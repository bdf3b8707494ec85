/*
 * Stand-in for the Windows shell folder dialog: the Shell32.DLL calls (SHBrowseForFolder,
 * SHGetSpecialFolderLocation, SHGetPathFromIDList, SHGetMalloc) and the User32 calls that the dialog's
 * callback makes (SendMessage, PostMessage, FindWindowEx, EnableWindow), as AMNameSpace.FolderBrowserDialogEx
 * uses them (ezcDBM's take-data dialog). Mapped to this library by the dialog assembly's .dll.config.
 * An ID list (PIDL) here is a folder path in a block from malloc; the shell allocator frees it.
 * SHBrowseForFolder lets the user pick a folder with the folder picker beside this library
 * (../ShellFolderDialog/ShellFolderDialog.exe, run on the same Mono), then tells the callback of the
 * selection (BFFM_SELCHANGED); while the callback keeps OK disabled for it, the picker is shown again.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <limits.h>
#include <spawn.h>
#include <stdio.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>

extern char **environ;

#define BFFM_INITIALIZED 1
#define BFFM_SELCHANGED 2
#define BFFM_ENABLEOK 0x465
#define BFFM_SETSELECTION 0x467
#define SHELL_MAX_PATH 260

typedef int (*BFFCALLBACK)(void *hwnd, unsigned int msg, void *lParam, void *lpData);

typedef struct {
    void *hwndOwner;
    void *pidlRoot;
    char *pszDisplayName;
    const char *lpszTitle;
    int ulFlags;
    BFFCALLBACK lpfn;
    void *lParam;
    int iImage;
} BROWSEINFO;

/* The open dialog (one at a time, on the UI thread): its window and new-folder button handles are
   the addresses of these two bytes. */
static char dialog_window;
static char newdir_button;
static char selection[PATH_MAX];
static int ok_enabled;
static int newdir_enabled;

static char *new_pidl(const char *path)
{
    return strdup(path);
}

int SHGetSpecialFolderLocation(void *hwndOwner, int nFolder, void **ppidl)
{
    /* The file system's root stands for every shell folder (desktop, drives ...). */
    (void)hwndOwner;
    (void)nFolder;
    *ppidl = new_pidl("/");
    return *ppidl ? 0 : 1;
}

int SHGetPathFromIDList(void *pidl, char *pszPath)
{
    if (pidl == NULL || pszPath == NULL) {
        return 0;
    }
    strncpy(pszPath, (const char *)pidl, SHELL_MAX_PATH - 1);
    pszPath[SHELL_MAX_PATH - 1] = '\0';
    return 1;
}

/* The shell task allocator: an IMalloc COM object over malloc/free. */
typedef struct Malloc Malloc;
typedef struct {
    int (*QueryInterface)(Malloc *self, const void *riid, void **ppv);
    unsigned int (*AddRef)(Malloc *self);
    unsigned int (*Release)(Malloc *self);
    void *(*Alloc)(Malloc *self, int cb);
    void *(*Realloc)(Malloc *self, void *pv, int cb);
    void (*Free)(Malloc *self, void *pv);
    int (*GetSize)(Malloc *self, void *pv);
    int (*DidAlloc)(Malloc *self, void *pv);
    void (*HeapMinimize)(Malloc *self);
} MallocVtbl;
struct Malloc {
    const MallocVtbl *vtbl;
};

static int malloc_query_interface(Malloc *self, const void *riid, void **ppv) { (void)riid; *ppv = self; return 0; }
static unsigned int malloc_add_ref(Malloc *self) { (void)self; return 1; }
static unsigned int malloc_release(Malloc *self) { (void)self; return 1; }
static void *malloc_alloc(Malloc *self, int cb) { (void)self; return malloc((size_t)cb); }
static void *malloc_realloc(Malloc *self, void *pv, int cb) { (void)self; return realloc(pv, (size_t)cb); }
static void malloc_free(Malloc *self, void *pv) { (void)self; free(pv); }
static int malloc_get_size(Malloc *self, void *pv) { (void)self; (void)pv; return -1; }
static int malloc_did_alloc(Malloc *self, void *pv) { (void)self; (void)pv; return -1; }
static void malloc_heap_minimize(Malloc *self) { (void)self; }

static const MallocVtbl malloc_vtbl = {
    malloc_query_interface, malloc_add_ref, malloc_release, malloc_alloc, malloc_realloc,
    malloc_free, malloc_get_size, malloc_did_alloc, malloc_heap_minimize
};
static Malloc shell_malloc = { &malloc_vtbl };

int SHGetMalloc(Malloc **ppMalloc)
{
    *ppMalloc = &shell_malloc;
    return 0;
}

/* Runs the picker on the folder start; 1 and the chosen folder in picked, 0 when cancelled. */
static int run_picker(const char *start, const char *title, int newdir, char *picked, size_t size)
{
    Dl_info info;
    char lib[PATH_MAX], picker[PATH_MAX + 64], mono[PATH_MAX];
    if (dladdr((void *)run_picker, &info) == 0 || realpath(info.dli_fname, lib) == NULL) {
        return 0;
    }
    *strrchr(lib, '/') = '\0';
    snprintf(picker, sizeof picker, "%s/../ShellFolderDialog/ShellFolderDialog.exe", lib);
    ssize_t n = readlink("/proc/self/exe", mono, sizeof mono - 1);
    if (n <= 0) {
        return 0;
    }
    mono[n] = '\0';

    int fds[2];
    if (pipe(fds) != 0) {
        return 0;
    }
    posix_spawn_file_actions_t actions;
    posix_spawn_file_actions_init(&actions);
    posix_spawn_file_actions_adddup2(&actions, fds[1], 1);
    posix_spawn_file_actions_addclose(&actions, fds[0]);
    char *argv[] = { mono, picker, (char *)start, newdir ? "1" : "0", (char *)(title ? title : ""), NULL };
    pid_t pid;
    int spawned = posix_spawn(&pid, mono, &actions, NULL, argv, environ) == 0;
    posix_spawn_file_actions_destroy(&actions);
    close(fds[1]);

    size_t len = 0;
    ssize_t r;
    while (spawned && len < size - 1 && (r = read(fds[0], picked + len, size - 1 - len)) > 0) {
        len += (size_t)r;
    }
    close(fds[0]);
    int status = 0;
    if (!spawned || waitpid(pid, &status, 0) != pid || !WIFEXITED(status) || WEXITSTATUS(status) != 0) {
        return 0;
    }
    while (len > 0 && (picked[len - 1] == '\n' || picked[len - 1] == '\r')) {
        len--;
    }
    picked[len] = '\0';
    return len > 0;
}

void *SHBrowseForFolder(BROWSEINFO *bi)
{
    strncpy(selection, bi->pidlRoot ? (const char *)bi->pidlRoot : "/", sizeof selection - 1);
    newdir_enabled = 1;
    if (bi->lpfn) {
        bi->lpfn(&dialog_window, BFFM_INITIALIZED, NULL, bi->lParam);
    }
    for (;;) {
        char picked[PATH_MAX];
        if (!run_picker(selection, bi->lpszTitle, newdir_enabled, picked, sizeof picked)) {
            return NULL;
        }
        strncpy(selection, picked, sizeof selection - 1);
        char *pidl = new_pidl(picked);
        ok_enabled = 1;
        if (bi->lpfn) {
            bi->lpfn(&dialog_window, BFFM_SELCHANGED, pidl, bi->lParam);
        }
        if (ok_enabled) {
            if (bi->pszDisplayName) {
                const char *name = strrchr(picked, '/');
                strncpy(bi->pszDisplayName, name && name[1] ? name + 1 : picked, SHELL_MAX_PATH - 1);
                bi->pszDisplayName[SHELL_MAX_PATH - 1] = '\0';
            }
            return pidl;
        }
        free(pidl);
    }
}

intptr_t SendMessage(void *hWnd, unsigned int msg, unsigned int wParam, const char *lParam)
{
    /* BFFM_SETSELECTION with wParam 1: lParam is the path to select. */
    if (hWnd == &dialog_window && msg == BFFM_SETSELECTION && wParam == 1 && lParam != NULL) {
        strncpy(selection, lParam, sizeof selection - 1);
        return 1;
    }
    return 0;
}

intptr_t PostMessage(void *hWnd, unsigned int msg, unsigned int wParam, uintptr_t lParam)
{
    (void)wParam;
    if (hWnd == &dialog_window && msg == BFFM_ENABLEOK) {
        ok_enabled = (unsigned int)lParam != 0;
        return 1;
    }
    return 0;
}

void *FindWindowEx(void *hwndParent, void *hwndChildAfter, const char *lpszClass, const char *lpszWindow)
{
    (void)lpszWindow;
    if (hwndParent == &dialog_window && hwndChildAfter == NULL && lpszClass != NULL && strcmp(lpszClass, "Button") == 0) {
        return &newdir_button;
    }
    return NULL;
}

int EnableWindow(void *hWnd, int bEnable)
{
    if (hWnd != &newdir_button) {
        return 0;
    }
    int wasDisabled = !newdir_enabled;
    newdir_enabled = bEnable != 0;
    return wasDisabled;
}
