/* Stand-in for CalcCoordinate.dll, the geometry library of the system's image engine that 024 Collect
   and PriceSheetIf call (Collect.cs, Collect.8.cs, PriceSheetIf.cs).
   Own arithmetic written from the callers: a print fits its (rotated) input into the paper area plus
   spill-over and white-border corrections; a format/package file (INI: DPI, FORMAT_SIZE, SPILOVER,
   AREA_NUM, RECTnn = left,top,right,bottom,angle,spillL,spillR,spillT,spillB, MEMOnn; section
   PRICEnn / PACKAGEnn / ALBUMnn / FORMATnn) gives the areas of album, package and price-sheet layouts.
   Units as the callers use them: paper sizes in 1/10 mm, resolutions in 1/10 dpi, images in pixels.
   Filter rectangles are top, left, bottom, right; rotation is clockwise degrees; trimming happens on
   the source, zoom before rotation, the last rectangle crops (or pads) the rotated result. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { int w, h; } SIZE2;
typedef struct { int x, y; } POINT2;

typedef struct {
    int InW, InH, OutW, OutH;
    int SpilOverPix[4], WBHanbaPix[4], WBHanbaHoseiPix[4];
    int SizeRate, RotAngle, PaperFit, LRTriming, UDTriming;
    const char *SpAdjFileName;
    int ValidSizeW, ValidSizeH;
    double TrimOffsetW, TrimOffsetH;
    int InputRotAngle, OutputResolution, LimitFeedFlg;
} T_OUTFITTING_INFO;

typedef struct {
    int SrcSizeWid, SrcSizeHei;
    int TrmRect[4], TrmRect2[4], TrmRect3[4];
    int OutWid, OutHei;
    double Deg;
    int LRTurn, UDTurn;
} T_IMGFLTINF;

typedef struct { int MaxWidth, MaxHeight, MinWidth, MinHeight; } T_LIMITSIZE_INFO;

typedef struct {
    int Paper_W, Virtual_W, Paper_H;
    int SpillOver[4], WBHaba[4], WBHabaHosei[4];
    int Resolution;
} T_PAPOUTINFO;

typedef struct { T_PAPOUTINFO PaperOutInfo; T_LIMITSIZE_INFO LimitInfo; } T_ROUNDLIMIT_ARG;

typedef struct { T_OUTFITTING_INFO baseArg; int BD_Direction, BD_Margin, BD_ImgRot180; } T_IMGDPLXFIT_ARG;

typedef struct {
    int SrcSize_W, SrcSize_H, ValidSize_W, ValidSize_H;
    double TrimOffsetW, TrimOffsetH;
    int InputRotAngle;
    const char *SpAdjFileName;
} T_IMGFITINPTRIM_ARG;

typedef struct {
    int ValidSize_W, ValidSize_H, DstSize_W, DstSize_H;
    int SpilOverPix[4], WBHanbaPix[4], WBHanbaHoseiPix[4];
    int SizeRate, RotAngle, PaperFit;
    const char *SpAdjFileName;
    int OutPutResolution, LimitFeedFlg;
} T_IMGFCROP_ARG;

typedef struct { int CropRect[4]; int rotate; int Tilt; } T_CROP_INFO;

typedef struct {
    const char *InfoFilePath;
    int OrgTempSize_W, OrgTempSize_H, DstSize_W, DstSize_H;
    int RotAngle;
    int SpillOver[4], WB_HabaHosei[4];
    int SizeRate, PackFormatNo, OutResolution;
} T_MAKEALBUMPACK_ARG;

typedef struct {
    int SrcSize_W, SrcSize_H, PaperFitSW, RotAngle, AreaNo, ValidSizeW, ValidSizeH;
    double TrimOffsetW, TrimOffsetH;
    int InputRotAngle;
} T_IMGFITPUTIN_ARG;

typedef struct { int Position[4]; int Offset[4]; int Angle; } T_PACK_AREAINFO;

typedef struct {
    int Degree, ZoomSize, RedEyeCnt, AutoRedEyeCnt;
    int SsuMrg, SsuAbr, SsuDst, SsuTpz;
    int Resol;
} T_SP_ADJUEST;

typedef struct { int PatternNum, Feed, Offset; } T_TEST_PRINT_INF;

/* ---------- helpers ---------- */

/* floor without libm (build.sh links no libraries) */
static double floor(double v)
{
    long long i = (long long)v;
    return (double)(v < 0 && (double)i != v ? i - 1 : i);
}

/* 1/10 mm at 1/10 dpi to pixels, rounded like Collect.ConverPixfromMm */
static int pix(int size, int resol)
{
    return (int)floor(size / 254.0 * resol / 10.0 + 0.5);
}

static int norm_deg(int d)
{
    d %= 360;
    if (d < 0) d += 360;
    return (d / 90) * 90;
}

static void unix_path(const char *in, char *out, size_t n)
{
    size_t i = 0;
    for (; in && in[i] && i + 1 < n; i++) out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = '\0';
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = '\0';
    return s;
}

/* Win32-style INI read: value of key in section (case-insensitive), 0 when absent. */
static int ini_get(const char *file, const char *section, const char *key, char *val, size_t n)
{
    char path[1024], line[1024];
    unix_path(file, path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    int in = 0, found = 0;
    while (fgets(line, sizeof line, f)) {
        char *s = trim(line);
        if (*s == '[') {
            char *e = strchr(s, ']');
            if (e) *e = '\0';
            in = strcasecmp(trim(s + 1), section) == 0;
            continue;
        }
        if (!in || *s == ';') continue;
        char *eq = strchr(s, '=');
        if (!eq) continue;
        *eq = '\0';
        if (strcasecmp(trim(s), key) == 0) {
            snprintf(val, n, "%s", trim(eq + 1));
            found = 1;
            break;
        }
    }
    fclose(f);
    return found;
}

static int ini_int(const char *file, const char *section, const char *key, int def)
{
    char v[256];
    return ini_get(file, section, key, v, sizeof v) ? atoi(v) : def;
}

static int ini_ints(const char *file, const char *section, const char *key, int *out, int n)
{
    char v[512];
    if (!ini_get(file, section, key, v, sizeof v)) return 0;
    int cnt = 0;
    char *save = NULL;
    for (char *t = strtok_r(v, ", ", &save); t && cnt < n; t = strtok_r(NULL, ", ", &save)) out[cnt++] = atoi(t);
    return cnt;
}

/* Finds the section of format number no: PRICEnn, PACKAGEnn, ALBUMnn or FORMATnn. */
static int find_format_section(const char *file, int no, char *sec, size_t n)
{
    static const char *prefix[] = { "PRICE", "PACKAGE", "ALBUM", "FORMAT" };
    char v[64];
    for (int i = 0; i < 4; i++) {
        snprintf(sec, n, "%s%02d", prefix[i], no);
        if (ini_get(file, sec, "FORMAT_SIZE", v, sizeof v) || ini_get(file, sec, "AREA_NUM", v, sizeof v))
            return 1;
    }
    return 0;
}

/* Core fit: source w x h (before rotation) into an image area aw x ah, the final canvas cw x ch with
   the image area starting at (ax, ay).  fit=0 fills (crops the source), otherwise fits whole. */
static void fit(int srcW, int srcH, int deg, int aw, int ah, int ax, int ay, int cw, int ch,
                int fitWhole, int sizeRate, double offW, double offH, T_IMGFLTINF *o)
{
    memset(o, 0, sizeof *o);
    if (srcW <= 0 || srcH <= 0 || aw <= 0 || ah <= 0) return;
    deg = norm_deg(deg);
    int rw = (deg % 180) ? srcH : srcW, rh = (deg % 180) ? srcW : srcH;   /* rotated source */
    double sx = (double)aw / rw, sy = (double)ah / rh;
    double s = fitWhole ? (sx < sy ? sx : sy) : (sx > sy ? sx : sy);
    if (sizeRate > 0) s = s * sizeRate / 1000.0;

    /* crop in rotated space, centred, shifted by the trimming offsets (fractions of the image) */
    double cwR = aw / s, chR = ah / s;
    if (cwR > rw) cwR = rw;
    if (chR > rh) chR = rh;
    double l = (rw - cwR) / 2 + offW * rw, t = (rh - chR) / 2 + offH * rh;
    if (l < 0) l = 0;
    if (t < 0) t = 0;
    if (l + cwR > rw) l = rw - cwR;
    if (t + chR > rh) t = rh - chR;
    int L = (int)floor(l + 0.5), T = (int)floor(t + 0.5);
    int R = L + (int)floor(cwR + 0.5), B = T + (int)floor(chR + 0.5);
    if (R > rw) R = rw;
    if (B > rh) B = rh;

    /* back to source coordinates (clockwise rotation of the source gives the rotated space) */
    int top, left, bottom, right;
    switch (deg) {
    case 90:  left = T; right = B; top = srcH - R; bottom = srcH - L; break;
    case 180: left = srcW - R; right = srcW - L; top = srcH - B; bottom = srcH - T; break;
    case 270: left = srcW - B; right = srcW - T; top = L; bottom = R; break;
    default:  left = L; right = R; top = T; bottom = B; break;
    }
    o->SrcSizeWid = srcW;
    o->SrcSizeHei = srcH;
    o->TrmRect[0] = top; o->TrmRect[1] = left; o->TrmRect[2] = bottom; o->TrmRect[3] = right;
    o->OutWid = (int)floor((right - left) * s + 0.5);
    o->OutHei = (int)floor((bottom - top) * s + 0.5);
    if (o->OutWid < 1) o->OutWid = 1;
    if (o->OutHei < 1) o->OutHei = 1;
    o->Deg = deg;

    /* final canvas: the rotated, zoomed image centred in the image area */
    int zw = (deg % 180) ? o->OutHei : o->OutWid, zh = (deg % 180) ? o->OutWid : o->OutHei;
    int x0 = ax + (aw - zw) / 2, y0 = ay + (ah - zh) / 2;   /* image position on the canvas */
    o->TrmRect3[0] = -y0;
    o->TrmRect3[1] = -x0;
    o->TrmRect3[2] = -y0 + ch;
    o->TrmRect3[3] = -x0 + cw;
}

static void fit_outfitting(const T_OUTFITTING_INFO *in, int marginSide, int margin, T_IMGFLTINF *o)
{
    int srcW = in->InW, srcH = in->InH;
    int spT = in->SpilOverPix[0], spL = in->SpilOverPix[1], spB = in->SpilOverPix[2], spR = in->SpilOverPix[3];
    /* white-border corrections are negative amounts taken off left and right */
    int cw = in->OutW + spL + spR - in->WBHanbaHoseiPix[1] - in->WBHanbaHoseiPix[3];
    int ch = in->OutH + spT + spB - in->WBHanbaHoseiPix[0] - in->WBHanbaHoseiPix[2];
    int ax = 0, ay = 0, aw = cw, ah = ch;
    if (margin > 0) {           /* duplex binding margin on one side: top, left, bottom, right */
        switch (marginSide & 3) {
        case 0: ay += margin; ah -= margin; break;
        case 1: ax += margin; aw -= margin; break;
        case 2: ah -= margin; break;
        default: aw -= margin; break;
        }
    }
    fit(srcW, srcH, in->RotAngle + in->InputRotAngle, aw, ah, ax, ay, cw, ch,
        in->PaperFit != 0, in->SizeRate, in->TrimOffsetW, in->TrimOffsetH, o);
}

static void apply_limit(const T_IMGFLTINF *src, T_IMGFLTINF *dst, T_LIMITSIZE_INFO lim)
{
    *dst = *src;
    int w = src->TrmRect3[3] - src->TrmRect3[1], h = src->TrmRect3[2] - src->TrmRect3[0];
    if (w <= 0 || h <= 0) { w = src->OutWid; h = src->OutHei; }
    double r = 1.0;
    if (lim.MaxWidth > 0 && w > lim.MaxWidth) r = (double)lim.MaxWidth / w;
    if (lim.MaxHeight > 0 && h > lim.MaxHeight && (double)lim.MaxHeight / h < r) r = (double)lim.MaxHeight / h;
    if (r >= 1.0) return;
    dst->OutWid = (int)(src->OutWid * r);
    dst->OutHei = (int)(src->OutHei * r);
    for (int i = 0; i < 4; i++) {
        dst->TrmRect2[i] = (int)(src->TrmRect2[i] * r);
        dst->TrmRect3[i] = (int)(src->TrmRect3[i] * r);
    }
}

/* ---------- prints ---------- */

void CalcCoordinate4Print(T_OUTFITTING_INFO *in, T_IMGFLTINF *out)
{
    fit_outfitting(in, 0, 0, out);
}

void CalcCoordinate4DuplexPrint(T_IMGDPLXFIT_ARG *arg, T_IMGFLTINF *out)
{
    fit_outfitting(&arg->baseArg, arg->BD_Direction, arg->BD_Margin, out);
}

void CalcCoordinate4Print_InpTrimOnly(T_IMGFITINPTRIM_ARG *in, T_IMGFLTINF *out)
{
    int vw = (in->ValidSize_W > 0 && in->ValidSize_W <= in->SrcSize_W) ? in->ValidSize_W : in->SrcSize_W;
    int vh = (in->ValidSize_H > 0 && in->ValidSize_H <= in->SrcSize_H) ? in->ValidSize_H : in->SrcSize_H;
    int deg = norm_deg(in->InputRotAngle);
    int rw = (deg % 180) ? vh : vw, rh = (deg % 180) ? vw : vh;
    T_IMGFLTINF o;
    /* same-size output of the valid part: an area of exactly the rotated valid size */
    fit(in->SrcSize_W, in->SrcSize_H, deg, rw, rh, 0, 0, rw, rh, 0, 0, in->TrimOffsetW, in->TrimOffsetH, &o);
    *out = o;
}

void RoundCalcCoordinate(T_IMGFLTINF *src, T_IMGFLTINF *dst, T_LIMITSIZE_INFO LimitInfo, int OutRangeChk)
{
    (void)OutRangeChk;
    apply_limit(src, dst, LimitInfo);
}

void CalcCoordinate4PrintImageEZLab(T_IMGFCROP_ARG *req, T_LIMITSIZE_INFO LimitInfo, T_IMGFLTINF *out)
{
    T_OUTFITTING_INFO in;
    memset(&in, 0, sizeof in);
    in.InW = req->ValidSize_W;
    in.InH = req->ValidSize_H;
    in.OutW = req->DstSize_W;
    in.OutH = req->DstSize_H;
    memcpy(in.SpilOverPix, req->SpilOverPix, sizeof in.SpilOverPix);
    memcpy(in.WBHanbaHoseiPix, req->WBHanbaHoseiPix, sizeof in.WBHanbaHoseiPix);
    in.SizeRate = req->SizeRate;
    in.RotAngle = req->RotAngle;
    in.PaperFit = req->PaperFit;
    T_IMGFLTINF o;
    fit_outfitting(&in, 0, 0, &o);
    apply_limit(&o, out, LimitInfo);
}

void CalcCoordinate4Cropping(T_IMGFCROP_ARG *req, T_CROP_INFO *out)
{
    T_IMGFLTINF o;
    fit(req->ValidSize_W, req->ValidSize_H, req->RotAngle, req->DstSize_W, req->DstSize_H, 0, 0,
        req->DstSize_W, req->DstSize_H, req->PaperFit != 0, req->SizeRate, 0, 0, &o);
    memcpy(out->CropRect, o.TrmRect, sizeof out->CropRect);
    out->rotate = (int)o.Deg;
    out->Tilt = 0;
}

/* Print pixel size: width (the virtual width when given) and feed, plus spill-over and the
   white-border width corrections, all in 1/10 mm. */
SIZE2 GetPrintPixelSize(int Haba, int VirtualHaba, int PaperFeed, int Resol, int *SpillOver, int *WBHabaHosei)
{
    int w = VirtualHaba > 0 ? VirtualHaba : Haba;
    SIZE2 s;
    s.w = pix(w, Resol);
    s.h = pix(PaperFeed, Resol);
    if (SpillOver) {
        s.w += pix(SpillOver[1] + SpillOver[3], Resol);
        s.h += pix(SpillOver[0] + SpillOver[2], Resol);
    }
    if (WBHabaHosei) {
        s.w += pix(WBHabaHosei[1] + WBHabaHosei[3], Resol);
        s.h += pix(WBHabaHosei[0] + WBHabaHosei[2], Resol);
    }
    return s;
}

int RealPaperHabaPix(int RoughHaba, int Resol)
{
    return pix(RoughHaba, Resol);
}

double CalcRoundRateMaxSize(int Wid, int Hei, int MaxWid, int MaxHei)
{
    double r = 1.0;
    if (MaxWid > 0 && Wid > MaxWid) r = (double)MaxWid / Wid;
    if (MaxHei > 0 && Hei > MaxHei && (double)MaxHei / Hei < r) r = (double)MaxHei / Hei;
    return r;
}

/* True when the print at the requested resolution exceeds the limit; then the highest resolution
   (1/10 dpi) that fits is returned. */
int IsOverICCSLimitSize(T_ROUNDLIMIT_ARG *req, int *EnableOutResolution)
{
    T_PAPOUTINFO *p = &req->PaperOutInfo;
    SIZE2 s = GetPrintPixelSize(p->Paper_W, p->Virtual_W, p->Paper_H, p->Resolution, p->SpillOver, p->WBHabaHosei);
    double r = CalcRoundRateMaxSize(s.w, s.h, req->LimitInfo.MaxWidth, req->LimitInfo.MaxHeight);
    *EnableOutResolution = p->Resolution;
    if (r >= 1.0) return 0;
    *EnableOutResolution = (int)floor(p->Resolution * r);
    return 1;
}

/* ---------- special adjustment / test print files (INI) ---------- */

void ReadSpecialAdjParam(const char *file, T_SP_ADJUEST *adj)
{
    const char *sec = "SpecialAdjust";
    if (!file) return;
    adj->Degree = ini_int(file, sec, "Degree", adj->Degree);
    adj->ZoomSize = ini_int(file, sec, "ZoomSize", adj->ZoomSize);
    adj->RedEyeCnt = ini_int(file, sec, "RedEyeCnt", adj->RedEyeCnt);
    adj->AutoRedEyeCnt = ini_int(file, sec, "AutoRedEyeCnt", adj->AutoRedEyeCnt);
    adj->SsuMrg = ini_int(file, sec, "SsuMrg", adj->SsuMrg);
    adj->SsuAbr = ini_int(file, sec, "SsuAbr", adj->SsuAbr);
    adj->SsuDst = ini_int(file, sec, "SsuDst", adj->SsuDst);
    adj->SsuTpz = ini_int(file, sec, "SsuTpz", adj->SsuTpz);
    adj->Resol = ini_int(file, sec, "Resol", adj->Resol);
}

void ReadTestPrintParam(const char *file, T_TEST_PRINT_INF *inf)
{
    inf->PatternNum = file ? ini_int(file, "TestPrint", "PatternNum", 1) : 1;
    inf->Feed = file ? ini_int(file, "TestPrint", "Feed", 0) : 0;
    inf->Offset = file ? ini_int(file, "TestPrint", "Offset", 0) : 0;
}

int GetRot90_1KomaEZLab(const char *file)
{
    return file ? ini_int(file, "SpecialAdjust", "Rot90_1Koma", 0) : 0;
}

/* ---------- album / package / price-sheet layouts ---------- */

#define MAX_AREA 64
typedef struct {
    int areaNum;
    T_PACK_AREAINFO area[MAX_AREA];
    char memo[MAX_AREA][256];
    SIZE2 templ;
} PACKINFO;

/* Format size in 1/10 mm (FORMAT_SIZE is in pixels at the file's DPI). */
SIZE2 GetFormatSize(const char *file, int FormatNo)
{
    SIZE2 s = { 0, 0 };
    char sec[32];
    int v[2];
    if (!file || !find_format_section(file, FormatNo, sec, sizeof sec)) return s;
    int dpi = ini_int(file, sec, "DPI", 0);
    if (dpi <= 0 || ini_ints(file, sec, "FORMAT_SIZE", v, 2) != 2) return s;
    s.w = (int)floor(v[0] * 254.0 / dpi + 0.5);
    s.h = (int)floor(v[1] * 254.0 / dpi + 0.5);
    return s;
}

int GetPutInAreaNumFile(const char *file, int PackFormatNo)
{
    char sec[32];
    if (!file || !find_format_section(file, PackFormatNo, sec, sizeof sec)) return 0;
    return ini_int(file, sec, "AREA_NUM", 0);
}

static void *make_pack(T_MAKEALBUMPACK_ARG *a)
{
    char sec[32], key[16];
    if (!a->InfoFilePath || !find_format_section(a->InfoFilePath, a->PackFormatNo, sec, sizeof sec))
        return (void *)(long)-1;
    int fmt[2];
    int dpi = ini_int(a->InfoFilePath, sec, "DPI", 0);
    if (ini_ints(a->InfoFilePath, sec, "FORMAT_SIZE", fmt, 2) != 2 || fmt[0] <= 0 || fmt[1] <= 0)
        return (void *)(long)-1;
    PACKINFO *p = calloc(1, sizeof *p);
    /* file units to output pixels: the format size maps onto the destination size */
    double rx = a->DstSize_W > 0 ? (double)a->DstSize_W / fmt[0] : (dpi > 0 ? a->OutResolution / 10.0 / dpi : 1.0);
    double ry = a->DstSize_H > 0 ? (double)a->DstSize_H / fmt[1] : rx;
    if (a->SizeRate > 0) { rx = rx * a->SizeRate / 1000.0; ry = ry * a->SizeRate / 1000.0; }
    int spT = a->SpillOver[0], spL = a->SpillOver[1], spB = a->SpillOver[2], spR = a->SpillOver[3];
    p->templ.w = (int)floor(fmt[0] * rx + 0.5) + spL + spR - a->WB_HabaHosei[1] - a->WB_HabaHosei[3];
    p->templ.h = (int)floor(fmt[1] * ry + 0.5) + spT + spB;
    p->areaNum = ini_int(a->InfoFilePath, sec, "AREA_NUM", 0);
    if (p->areaNum > MAX_AREA) p->areaNum = MAX_AREA;
    for (int i = 0; i < p->areaNum; i++) {
        int r[9] = { 0 };
        snprintf(key, sizeof key, "RECT%02d", i + 1);
        ini_ints(a->InfoFilePath, sec, key, r, 9);
        T_PACK_AREAINFO *ar = &p->area[i];
        ar->Position[0] = spT + (int)floor(r[1] * ry + 0.5);
        ar->Position[1] = spL + (int)floor(r[0] * rx + 0.5);
        ar->Position[2] = spT + (int)floor(r[3] * ry + 0.5);
        ar->Position[3] = spL + (int)floor(r[2] * rx + 0.5);
        ar->Angle = norm_deg(r[4] + a->RotAngle);
        ar->Offset[0] = (int)floor(r[7] * ry + 0.5);
        ar->Offset[1] = (int)floor(r[5] * rx + 0.5);
        ar->Offset[2] = (int)floor(r[8] * ry + 0.5);
        ar->Offset[3] = (int)floor(r[6] * rx + 0.5);
        snprintf(key, sizeof key, "MEMO%02d", i + 1);
        if (!ini_get(a->InfoFilePath, sec, key, p->memo[i], sizeof p->memo[i])) p->memo[i][0] = '\0';
    }
    return p;
}

void *MakeAlbumInfoData(T_MAKEALBUMPACK_ARG *a) { return make_pack(a); }
void *MakePackageInfoData(T_MAKEALBUMPACK_ARG *a) { return make_pack(a); }

static PACKINFO *pk(void *h) { return (h == NULL || h == (void *)(long)-1) ? NULL : (PACKINFO *)h; }

void ReleaseAlbumPackInfoData(void *h)
{
    if (pk(h)) free(h);
}

int GetPutInAreaNum(void *h)
{
    return pk(h) ? pk(h)->areaNum : 0;
}

POINT2 GetPutInPoint(void *h, int AreaNo)
{
    POINT2 p = { 0, 0 };
    if (pk(h) && AreaNo >= 0 && AreaNo < pk(h)->areaNum) {
        p.x = pk(h)->area[AreaNo].Position[1];
        p.y = pk(h)->area[AreaNo].Position[0];
    }
    return p;
}

void GetAreaPutInInfo(T_PACK_AREAINFO *info, void *h, int AreaNo)
{
    memset(info, 0, sizeof *info);
    if (pk(h) && AreaNo >= 0 && AreaNo < pk(h)->areaNum) *info = pk(h)->area[AreaNo];
}

/* The price sheet only tests area 0 for emptiness with a default-sized StringBuilder (16). */
void GetMemoInfo(char *ImgFile, void *h, int AreaNo)
{
    ImgFile[0] = '\0';
    if (pk(h) && AreaNo >= 0 && AreaNo < pk(h)->areaNum)
        snprintf(ImgFile, AreaNo == 0 ? 16 : 256, "%s", pk(h)->memo[AreaNo]);
}

SIZE2 GetTempleteSize(void *h)
{
    SIZE2 s = { 0, 0 };
    return pk(h) ? pk(h)->templ : s;
}

/* Fits a source image into area AreaNo of the layout (area angle plus the requested rotation). */
void CalcCoordinate4PutInImage(void *h, T_IMGFITPUTIN_ARG *in, T_IMGFLTINF *out, unsigned short wType)
{
    (void)wType;
    memset(out, 0, sizeof *out);
    if (!pk(h) || in->AreaNo < 0 || in->AreaNo >= pk(h)->areaNum) return;
    T_PACK_AREAINFO *a = &pk(h)->area[in->AreaNo];
    int aw = a->Position[3] - a->Position[1], ah = a->Position[2] - a->Position[0];
    int vw = (in->ValidSizeW > 0 && in->ValidSizeW <= in->SrcSize_W) ? in->ValidSizeW : in->SrcSize_W;
    int vh = (in->ValidSizeH > 0 && in->ValidSizeH <= in->SrcSize_H) ? in->ValidSizeH : in->SrcSize_H;
    fit(vw, vh, in->RotAngle + in->InputRotAngle, aw, ah, 0, 0, aw, ah, in->PaperFitSW != 0, 0,
        in->TrimOffsetW, in->TrimOffsetH, out);
    out->SrcSizeWid = in->SrcSize_W;
    out->SrcSizeHei = in->SrcSize_H;
}
