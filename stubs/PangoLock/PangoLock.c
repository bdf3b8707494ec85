/* Not a stand-in: a shim preloaded into the controller's processes by 001 start.sh (LD_PRELOAD). Under Mono,
   System.Drawing draws and measures text through libgdiplus, which lays it out with pango on one font map shared by
   all threads; text drawn on two threads at once (the screen, and 024's price sheets, index and front prints made on
   the image threads) corrupts the heap and aborts the process ("double free or corruption"). GDI+ under Windows has
   no such limit. Each pango call that libgdiplus makes, and each GObject release, runs here under one process-wide
   recursive lock before it goes on to the real library (dlsym RTLD_NEXT). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>

static pthread_mutex_t lock;
static pthread_once_t once = PTHREAD_ONCE_INIT;
static void init(void)
{
    pthread_mutexattr_t a;
    pthread_mutexattr_init(&a);
    pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&lock, &a);
}
#define ENTER pthread_once(&once, init); pthread_mutex_lock(&lock)
#define LEAVE pthread_mutex_unlock(&lock)
#define NEXT(name) static void *next; if (!next) next = dlsym(RTLD_NEXT, #name)

#define WRAP_V1(name, T1) void name(T1 a) { NEXT(name); ENTER; ((void (*)(T1))next)(a); LEAVE; }
#define WRAP_V2(name, T1, T2) void name(T1 a, T2 b) { NEXT(name); ENTER; ((void (*)(T1, T2))next)(a, b); LEAVE; }
#define WRAP_V3(name, T1, T2, T3) void name(T1 a, T2 b, T3 c) { NEXT(name); ENTER; ((void (*)(T1, T2, T3))next)(a, b, c); LEAVE; }
#define WRAP_P1(name, T1) void *name(T1 a) { void *r; NEXT(name); ENTER; r = ((void *(*)(T1))next)(a); LEAVE; return r; }
#define WRAP_P3(name, T1, T2, T3) void *name(T1 a, T2 b, T3 c) { void *r; NEXT(name); ENTER; r = ((void *(*)(T1, T2, T3))next)(a, b, c); LEAVE; return r; }

WRAP_P1(pango_font_map_create_context, void *)
WRAP_P3(pango_font_map_load_font, void *, void *, const void *)
WRAP_P1(pango_cairo_font_map_new_for_font_type, int)
WRAP_V2(pango_fc_font_map_set_config, void *, void *)
WRAP_P1(pango_layout_new, void *)
WRAP_P1(pango_layout_get_iter, void *)
WRAP_V1(pango_layout_iter_free, void *)
WRAP_V3(pango_layout_get_pixel_extents, void *, void *, void *)
WRAP_V3(pango_layout_index_to_pos, void *, int, void *)
WRAP_V1(pango_layout_context_changed, void *)
WRAP_V2(pango_cairo_show_layout, void *, void *)
WRAP_V2(pango_cairo_layout_path, void *, void *)
WRAP_V2(pango_cairo_update_context, void *, void *)
WRAP_V2(pango_cairo_update_layout, void *, void *)
WRAP_P1(pango_font_get_hb_font, void *)
WRAP_V1(g_object_unref, void *)
