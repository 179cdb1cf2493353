/* Stand-in for libAngelicaMobile.so (the game engine's native plugin on Android): every function the C#
 * scripts DllImport from "AngelicaMobile", except AudioCode_* and float_denoise (voice codec: AudioCode.c, same library).
 * Built by src/Assembly-CSharp.csproj (gcc, -llua5.1 -lz) into the output folder.
 *
 * - File layer: reads plain files. "assets://x" is <root>/Assets/StreamingAssets/x, with <root> the
 *   environment variable UNITY_PROJECT_ROOT, else the folder given to setupAssetFILEWrapper (the
 *   application's data folder, its StreamingAssets below it), else the current folder. Other relative
 *   paths are tried below each package layer folder, then below StreamingAssets (the app's own assets,
 *   where e.g. "Configs/SkillData_1.xml" lives), then as given. Buffers are malloc'd; the caller
 *   frees them with exp_af_ReleaseFileBuffer. Packages (.pck) are not read: data is kept as plain files.
 * - zlib through the system zlib.
 * - Lua: exp_setup_luastate defines the class helpers cs_index, cs_newindex, csmt_index and
 *   csmt_newindex that LuaState's createcstable uses (a Lua chunk run from C).
 * - Terrain and walk map: flat walkable ground at height 0.
 * - CPU name and maximum frequency (kHz) from /proc/cpuinfo and /sys.
 * - Log and task callbacks, profiler and quest-system entries: kept as given (see native_log); tests
 *   read the quest system's state through standin_task_state.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <signal.h>
#include <sys/stat.h>
#include <zlib.h>
#include <lua.h>
#include <lauxlib.h>

#define EXPORT __attribute__((visibility("default")))

/* C# bool is marshalled as a 4-byte BOOL */
typedef int BOOL;

/* LogType of the engine: Error 0, Assert 1, Warning 2, Log 3, Exception 4 */
typedef void (*unity_log_fn)(int logType, const char *log);
typedef void (*unity_exception_fn)(const char *log);

static unity_log_fn g_unity_log = 0;
static unity_exception_fn g_unity_exception = 0;
static int g_is_debugbuild = 0;
static int g_lua_profiler_frame = 0;

/* The log callbacks are kept as given, but the stand-in's own messages go to stderr: C# hands them over
 * as method groups, whose delegates .NET may collect after exp_init_UnityLog returns, so calling the
 * kept pointer later is not safe. */
static void native_log(int type, const char *msg)
{
    static const char *names[] = { "Error", "Assert", "Warning", "Log", "Exception" };
    fprintf(stderr, "AngelicaMobile [%s]: %s\n", (type >= 0 && type <= 4) ? names[type] : "Log", msg);
}

/* ---------------------------------------------------------------- runtime */

EXPORT void exp_Angelica_Init(void) {}
EXPORT void exp_Angelica_Release(void) {}

EXPORT void exp_init_UnityLog(unity_log_fn func) { g_unity_log = func; }
EXPORT void exp_init_UnityException(unity_exception_fn func) { g_unity_exception = func; }
EXPORT void exp_set_is_debugbuild(BOOL isDebugBuild) { g_is_debugbuild = isDebugBuild; }
EXPORT void exp_lua_profiler_update(int framecount) { g_lua_profiler_frame = framecount; }
EXPORT BOOL exp_is_use_luajit(void) { return 0; }

/* ---------------------------------------------------------------- file layer */

#define MAX_LAYERS 16

static char *g_data_path = 0;
static struct {
    char *dir;
    int allow_sepfile;
    int read_only;
    int keep_full_path;
    char *pck_file;
    char *pck_folder;
} g_layers[MAX_LAYERS];
static int g_algorithm_id = 0;
static int g_af_initialized = 0;

static char *dup_n(const char *s, int n)
{
    char *d;
    if (!s)
        return 0;
    if (n < 0)
        n = (int)strlen(s);
    else {
        int i;
        for (i = 0; i < n && s[i]; i++)
            ;
        n = i;
    }
    d = (char *)malloc((size_t)n + 1);
    memcpy(d, s, (size_t)n);
    d[n] = 0;
    return d;
}

static char *join(const char *a, const char *b)
{
    size_t la = strlen(a), lb = strlen(b);
    char *r = (char *)malloc(la + lb + 2);
    memcpy(r, a, la);
    if (la > 0 && a[la - 1] != '/' && lb > 0 && b[0] != '/')
        r[la++] = '/';
    memcpy(r + la, b, lb + 1);
    return r;
}

static int is_file(const char *p)
{
    struct stat st;
    return p && stat(p, &st) == 0 && S_ISREG(st.st_mode);
}

/* <root>/Assets/StreamingAssets, malloc'd */
static char *streaming_assets_dir(void)
{
    const char *root = getenv("UNITY_PROJECT_ROOT");
    if (root && root[0])
        return join(root, "Assets/StreamingAssets");
    if (g_data_path && g_data_path[0])
        return join(g_data_path, "StreamingAssets");
    return dup_n("Assets/StreamingAssets", -1);
}

/* "assets://x" made a plain path; anything else copied; malloc'd */
static char *plain_path(const char *path)
{
    if (strncmp(path, "assets://", 9) == 0) {
        char *dir = streaming_assets_dir();
        const char *rest = path + 9;
        char *r;
        while (*rest == '/')
            rest++;
        r = join(dir, rest);
        free(dir);
        return r;
    }
    return dup_n(path, -1);
}

/* dir/p when that is an existing file, malloc'd, or NULL; frees dir */
static char *file_in(char *dir, const char *p)
{
    char *q = join(dir, p);
    free(dir);
    if (is_file(q))
        return q;
    free(q);
    return 0;
}

/* the existing file a game path names, malloc'd, or NULL */
static char *resolve_file(const char *path)
{
    char *p;
    char *q;
    int i;
    if (!path || !path[0])
        return 0;
    p = plain_path(path);
    if (p[0] != '/' && strncmp(path, "assets://", 9) != 0) {
        for (i = 0; i < MAX_LAYERS; i++) {
            if (g_layers[i].dir && (q = file_in(plain_path(g_layers[i].dir), p)) != 0) {
                free(p);
                return q;
            }
        }
        if ((q = file_in(streaming_assets_dir(), p)) != 0) {
            free(p);
            return q;
        }
    }
    if (is_file(p))
        return p;
    free(p);
    return 0;
}

static BOOL read_all(const char *path, int pathLen, void **pData, int *nLength)
{
    char *given, *file;
    FILE *f;
    long size;
    unsigned char *buf;

    *pData = 0;
    *nLength = 0;
    if (!path)
        return 0;
    given = dup_n(path, pathLen);
    file = resolve_file(given);
    free(given);
    if (!file)
        return 0;
    f = fopen(file, "rb");
    free(file);
    if (!f)
        return 0;
    if (fseek(f, 0, SEEK_END) != 0 || (size = ftell(f)) < 0 || fseek(f, 0, SEEK_SET) != 0) {
        fclose(f);
        return 0;
    }
    buf = (unsigned char *)malloc((size_t)size + 1);
    if (!buf) {
        fclose(f);
        return 0;
    }
    if (size > 0 && fread(buf, 1, (size_t)size, f) != (size_t)size) {
        free(buf);
        fclose(f);
        return 0;
    }
    fclose(f);
    buf[size] = 0;
    *pData = buf;
    *nLength = (int)size;
    return 1;
}

EXPORT void setupAssetFILEWrapper(const char *szPath)
{
    free(g_data_path);
    g_data_path = dup_n(szPath, -1);
}

EXPORT BOOL exp_af_Initialize(void)
{
    g_af_initialized = 1;
    return 1;
}

EXPORT BOOL exp_af_Finalize(void)
{
    g_af_initialized = 0;
    return 1;
}

EXPORT BOOL exp_af_InitPackageLayer(int layerIndex, const char *str, BOOL bAllowSepfile)
{
    if (layerIndex < 0 || layerIndex >= MAX_LAYERS)
        return 0;
    free(g_layers[layerIndex].dir);
    g_layers[layerIndex].dir = dup_n(str, -1);
    g_layers[layerIndex].allow_sepfile = bAllowSepfile;
    return 1;
}

EXPORT void exp_af_SetReadOnly(int layerIndex, BOOL b)
{
    if (layerIndex >= 0 && layerIndex < MAX_LAYERS)
        g_layers[layerIndex].read_only = b;
}

EXPORT void exp_af_SetKeepFullPath(int layerIndex, BOOL b)
{
    if (layerIndex >= 0 && layerIndex < MAX_LAYERS)
        g_layers[layerIndex].keep_full_path = b;
}

EXPORT void exp_af_SetAlgorithmID(int id) { g_algorithm_id = id; }

/* packages are not read (data is kept as plain files); the names are kept and the call succeeds
 * when the package file exists */
EXPORT BOOL exp_af_OpenFilePackage(int layerIndex, const char *szPckFile, int nPckFileLen, const char *szFolder, int nFolderLen)
{
    char *pck;
    int ok;
    if (layerIndex < 0 || layerIndex >= MAX_LAYERS || !szPckFile)
        return 0;
    pck = dup_n(szPckFile, nPckFileLen);
    {
        char *file = resolve_file(pck);
        ok = file != 0;
        free(file);
    }
    free(g_layers[layerIndex].pck_file);
    free(g_layers[layerIndex].pck_folder);
    g_layers[layerIndex].pck_file = pck;
    g_layers[layerIndex].pck_folder = dup_n(szFolder, nFolderLen);
    return ok;
}

EXPORT void exp_af_CloseAllFilePackages(void)
{
    int i;
    for (i = 0; i < MAX_LAYERS; i++) {
        free(g_layers[i].pck_file);
        free(g_layers[i].pck_folder);
        g_layers[i].pck_file = 0;
        g_layers[i].pck_folder = 0;
    }
}

EXPORT BOOL exp_af_IsFileExist(const char *szPath)
{
    char *file = resolve_file(szPath);
    BOOL ok = file != 0;
    free(file);
    return ok;
}

EXPORT BOOL exp_af_ReadFileAllBytes(const char *szPath, int nPathLen, void **pData, int *nLength)
{
    return read_all(szPath, nPathLen, pData, nLength);
}

EXPORT BOOL exp_af_ReadSepFileAllBytes(const char *szPath, int nPathLen, void **pData, int *nLength)
{
    return read_all(szPath, nPathLen, pData, nLength);
}

EXPORT void exp_af_ReleaseFileBuffer(void *pBuffer)
{
    free(pBuffer);
}

/* GIF decoding is not part of the stand-in: nothing is converted */
EXPORT int gifConvertPng(const char *str)
{
    (void)str;
    return -1;
}

/* ---------------------------------------------------------------- zlib */

EXPORT BOOL exp_zlib_uncompress(const unsigned char *data, int dataSize, unsigned char *pBuffer, int uncompressedDataSize)
{
    uLongf destLen;
    if (!data || !pBuffer || dataSize < 0 || uncompressedDataSize < 0)
        return 0;
    destLen = (uLongf)uncompressedDataSize;
    if (uncompress(pBuffer, &destLen, data, (uLong)dataSize) != Z_OK)
        return 0;
    return destLen == (uLongf)uncompressedDataSize;
}

/* ---------------------------------------------------------------- Lua */

/* Class helpers for LuaState's createcstable(mt, cst, csmt). mt is a binding's method table mtX (its
 * metatable mtpParent = {__index = mtParent} chains to the base classes); cst is the instance
 * metatable (global X) and csmt the metatable of X used for statics.
 * obj.k: mt.k (through the chain), else mt.get_k(obj); obj.k = v: mt.set_k(obj, v).
 * X.k: mt.k, else mt.get_k(); X.k = v: mt.set_k(v), else a plain field of X. */
static const char *cs_helpers =
    "local type, rawset, error, tostring = type, rawset, error, tostring\n"
    "function cs_index(mt)\n"
    "  return function(self, k)\n"
    "    local v = mt[k]\n"
    "    if v ~= nil then return v end\n"
    "    if type(k) ~= 'string' then return nil end\n"
    "    local get = mt['get_' .. k]\n"
    "    if get ~= nil then return get(self) end\n"
    "    return nil\n"
    "  end\n"
    "end\n"
    "function cs_newindex(mt)\n"
    "  return function(self, k, v)\n"
    "    local set = type(k) == 'string' and mt['set_' .. k] or nil\n"
    "    if set == nil then error(\"field '\" .. tostring(k) .. \"' cannot be set\", 2) end\n"
    "    set(self, v)\n"
    "  end\n"
    "end\n"
    "function csmt_index(mt)\n"
    "  return function(cls, k)\n"
    "    local v = mt[k]\n"
    "    if v ~= nil then return v end\n"
    "    if type(k) ~= 'string' then return nil end\n"
    "    local get = mt['get_' .. k]\n"
    "    if get ~= nil then return get() end\n"
    "    return nil\n"
    "  end\n"
    "end\n"
    "function csmt_newindex(mt)\n"
    "  return function(cls, k, v)\n"
    "    local set = type(k) == 'string' and mt['set_' .. k] or nil\n"
    "    if set ~= nil then set(v) else rawset(cls, k, v) end\n"
    "  end\n"
    "end\n";

EXPORT void exp_setup_luastate(lua_State *L)
{
    int top;
    if (!L)
        return;
    top = lua_gettop(L);
    if (luaL_loadbuffer(L, cs_helpers, strlen(cs_helpers), "=exp_setup_luastate") != 0 ||
        lua_pcall(L, 0, 0, 0) != 0) {
        const char *msg = lua_tostring(L, -1);
        char buf[512];
        snprintf(buf, sizeof buf, "exp_setup_luastate: %s", msg ? msg : "error");
        native_log(0, buf);
    }
    lua_settop(L, top);
}

EXPORT void exp_clear_luastate(void) {}

/* ---------------------------------------------------------------- terrain and walk map */

#define TERRAIN_SIZE 2048.0f

EXPORT float exp_GetHeightAt(float x, float z)
{
    (void)x;
    (void)z;
    return 0.0f;
}

EXPORT BOOL exp_GetHeightAt2(float x, float z, float *h0, float *h1, float *h2, float *h3)
{
    (void)x;
    (void)z;
    *h0 = *h1 = *h2 = *h3 = 0.0f;
    return 1;
}

EXPORT void exp_GetHeightMinMax(float *min_hei, float *max_hei)
{
    *min_hei = 0.0f;
    *max_hei = 0.0f;
}

EXPORT void exp_GetTerrainWL(float *width, float *height)
{
    *width = TERRAIN_SIZE;
    *height = TERRAIN_SIZE;
}

EXPORT BOOL exp_GetPixel_Movable(float x, float z) { (void)x; (void)z; return 1; }
EXPORT BOOL exp_GetPixel_Reachable(float x, float z) { (void)x; (void)z; return 1; }
/* the pixel of the reachable (bRealReachable) or movable map: set where one may walk, as
   ECUtility.CheckArcPointAvailable reads it */
EXPORT BOOL exp_GetPixel_Block(BOOL bRealReachable, float x, float z) { (void)bRealReachable; (void)x; (void)z; return 1; }

EXPORT BOOL exp_CanWalkNeighbor(BOOL bRealReachable, float sx, float sz, float ex, float ez)
{
    (void)bRealReachable; (void)sx; (void)sz; (void)ex; (void)ez;
    return 1;
}

/* the whole line is free: the check stops at its end */
EXPORT BOOL exp_CheckLinePointAvailable(BOOL bRealReachable, float sx, float sz, float ex, float ez, float *stopX, float *stopZ)
{
    (void)bRealReachable; (void)sx; (void)sz;
    *stopX = ex;
    *stopZ = ez;
    return 1;
}

/* bit images: a width x height map of set/clear pixels, saved as a PBM file */
typedef struct {
    int width, height;
    unsigned char *bits;
} bit_image;

EXPORT void *exp_CreateBitImage(int nWidth, int nHeight)
{
    bit_image *img;
    if (nWidth <= 0 || nHeight <= 0)
        return 0;
    img = (bit_image *)malloc(sizeof *img);
    img->width = nWidth;
    img->height = nHeight;
    img->bits = (unsigned char *)calloc((size_t)nWidth * (size_t)nHeight, 1);
    return img;
}

EXPORT void exp_SetBitImagePixel(void *pImage, int u, int v, BOOL bSet)
{
    bit_image *img = (bit_image *)pImage;
    if (!img || u < 0 || v < 0 || u >= img->width || v >= img->height)
        return;
    img->bits[(size_t)v * img->width + u] = bSet ? 1 : 0;
}

EXPORT BOOL exp_SaveBitImage(void *pImage, const char *str)
{
    bit_image *img = (bit_image *)pImage;
    FILE *f;
    int u, v;
    if (!img || !str)
        return 0;
    f = fopen(str, "w");
    if (!f)
        return 0;
    fprintf(f, "P1\n%d %d\n", img->width, img->height);
    for (v = 0; v < img->height; v++) {
        for (u = 0; u < img->width; u++)
            fputc(img->bits[(size_t)v * img->width + u] ? '1' : '0', f);
        fputc('\n', f);
    }
    return fclose(f) == 0;
}

EXPORT void exp_ReleaseBitImage(void *pImage)
{
    bit_image *img = (bit_image *)pImage;
    if (!img)
        return;
    free(img->bits);
    free(img);
}

/* ---------------------------------------------------------------- device */

EXPORT void exp_simu_crash(void)
{
    native_log(0, "exp_simu_crash: simulated crash");
    abort();
}

EXPORT BOOL exp_isAndroidEmulator(void) { return 0; }

/* width x height RGBA pixels turned in place into height x width (a quarter turn) */
EXPORT BOOL exp_PNGLandscapeToPortrait(unsigned char *pData, int width, int height)
{
    size_t n;
    unsigned char *tmp;
    int x, y;
    if (!pData || width <= 0 || height <= 0)
        return 0;
    n = (size_t)width * (size_t)height * 4;
    tmp = (unsigned char *)malloc(n);
    if (!tmp)
        return 0;
    for (y = 0; y < height; y++) {
        for (x = 0; x < width; x++) {
            /* source (x, y) goes to (height - 1 - y, x) in the new width = height image */
            size_t src = ((size_t)y * width + x) * 4;
            size_t dst = ((size_t)x * height + (height - 1 - y)) * 4;
            memcpy(tmp + dst, pData + src, 4);
        }
    }
    memcpy(pData, tmp, n);
    free(tmp);
    return 1;
}

static char g_cpu_name[256];

static void trim(char *s)
{
    size_t n = strlen(s);
    char *b = s;
    while (n > 0 && (s[n - 1] == '\n' || s[n - 1] == '\r' || s[n - 1] == ' ' || s[n - 1] == '\t'))
        s[--n] = 0;
    while (*b == ' ' || *b == '\t')
        b++;
    if (b != s)
        memmove(s, b, strlen(b) + 1);
}

/* "Hardware" or "model name" of /proc/cpuinfo; on ARM without those, implementer and part */
EXPORT const char *exp_getCpuName(int *nLen)
{
    FILE *f = fopen("/proc/cpuinfo", "r");
    char line[512], hardware[256] = "", model[256] = "", impl[64] = "", part[64] = "";
    if (f) {
        while (fgets(line, sizeof line, f)) {
            char *colon = strchr(line, ':');
            if (!colon)
                continue;
            *colon = 0;
            trim(line);
            trim(colon + 1);
            if (!hardware[0] && strcmp(line, "Hardware") == 0)
                snprintf(hardware, sizeof hardware, "%s", colon + 1);
            else if (!model[0] && (strcmp(line, "model name") == 0 || strcmp(line, "Processor") == 0))
                snprintf(model, sizeof model, "%s", colon + 1);
            else if (!impl[0] && strcmp(line, "CPU implementer") == 0)
                snprintf(impl, sizeof impl, "%s", colon + 1);
            else if (!part[0] && strcmp(line, "CPU part") == 0)
                snprintf(part, sizeof part, "%s", colon + 1);
        }
        fclose(f);
    }
    if (hardware[0])
        snprintf(g_cpu_name, sizeof g_cpu_name, "%s", hardware);
    else if (model[0])
        snprintf(g_cpu_name, sizeof g_cpu_name, "%s", model);
    else if (impl[0] || part[0])
        snprintf(g_cpu_name, sizeof g_cpu_name, "implementer %s part %s", impl, part);
    else
        snprintf(g_cpu_name, sizeof g_cpu_name, "unknown");
    *nLen = (int)strlen(g_cpu_name);
    return g_cpu_name;
}

/* kHz, as cpuinfo_max_freq gives it; else the "cpu MHz" of /proc/cpuinfo; 0 when unknown */
EXPORT int exp_getCpuMaxFreq(void)
{
    FILE *f = fopen("/sys/devices/system/cpu/cpu0/cpufreq/cpuinfo_max_freq", "r");
    char line[512];
    if (f) {
        long khz = 0;
        if (fscanf(f, "%ld", &khz) != 1)
            khz = 0;
        fclose(f);
        if (khz > 0)
            return (int)khz;
    }
    f = fopen("/proc/cpuinfo", "r");
    if (f) {
        double mhz = 0, best = 0;
        while (fgets(line, sizeof line, f)) {
            if (strncmp(line, "cpu MHz", 7) == 0) {
                char *colon = strchr(line, ':');
                if (colon && sscanf(colon + 1, "%lf", &mhz) == 1 && mhz > best)
                    best = mhz;
            }
        }
        fclose(f);
        if (best > 0)
            return (int)(best * 1000.0);
    }
    return 0;
}

/* ---------------------------------------------------------------- quest system */

typedef unsigned int (*task_get_cur_time_fn)(void);
typedef int (*task_get_time_zone_bias_fn)(void);
typedef void (*task_notify_server_fn)(void *pBuf, unsigned int sz);

static task_get_cur_time_fn g_task_get_cur_time = 0;
static task_get_time_zone_bias_fn g_task_get_time_zone_bias = 0;
static task_notify_server_fn g_task_notify_server = 0;

static struct {
    unsigned char *active;
    int active_len;
    unsigned char *finished;
    int finished_len;
    unsigned char *finished_time;
    int finished_time_len;
    int timestamp;
    unsigned char *last_notify;
    int last_notify_len;
} g_task;

EXPORT void TaskSetCallBack_GetCurTime(task_get_cur_time_fn func) { g_task_get_cur_time = func; }
EXPORT void TaskSetCallBack_GetTimeZoneBias(task_get_time_zone_bias_fn func) { g_task_get_time_zone_bias = func; }
EXPORT void TaskSetCallBack_NotifyServer(task_notify_server_fn func) { g_task_notify_server = func; }

static void keep_bytes(unsigned char **dst, int *dst_len, const unsigned char *src, int len)
{
    free(*dst);
    *dst = 0;
    *dst_len = 0;
    if (src && len > 0) {
        *dst = (unsigned char *)malloc((size_t)len);
        memcpy(*dst, src, (size_t)len);
        *dst_len = len;
    }
}

EXPORT BOOL task_InitInterface(const unsigned char *pActiveListBuf, int iActiveListLen,
                               const unsigned char *pFinishedListBuf, int iFinishedListLen,
                               const unsigned char *pFinishedTimeListBuf, int iFinishedTimeListLen, int timestemp)
{
    keep_bytes(&g_task.active, &g_task.active_len, pActiveListBuf, iActiveListLen);
    keep_bytes(&g_task.finished, &g_task.finished_len, pFinishedListBuf, iFinishedListLen);
    keep_bytes(&g_task.finished_time, &g_task.finished_time_len, pFinishedTimeListBuf, iFinishedTimeListLen);
    g_task.timestamp = timestemp;
    return 1;
}

EXPORT void task_OnServerNotify(const unsigned char *pBuf, int sz)
{
    keep_bytes(&g_task.last_notify, &g_task.last_notify_len, pBuf, sz);
}

/* For tests and the host: what the quest system was given, and what the game's callbacks answer.
 * out[0..3] = active, finished, finished-time and last-notify lengths, out[4] = timestamp,
 * out[5] = current time, out[6] = time-zone bias (out[5], out[6] are -1 while no callback is set);
 * first = the first byte of the active list (-1 when empty). */
EXPORT void standin_task_state(int *out, int *first)
{
    out[0] = g_task.active_len;
    out[1] = g_task.finished_len;
    out[2] = g_task.finished_time_len;
    out[3] = g_task.last_notify_len;
    out[4] = g_task.timestamp;
    out[5] = g_task_get_cur_time ? (int)g_task_get_cur_time() : -1;
    out[6] = g_task_get_time_zone_bias ? g_task_get_time_zone_bias() : -1;
    *first = g_task.active_len > 0 ? g_task.active[0] : -1;
}

/* ---------------------------------------------------------------- profiler */

static int g_qprofiler_running = 0;
static int g_qprofiler_async = 0;
static int g_qprofiler_frame = 0;

EXPORT BOOL exp_lua_qprofiler_init(BOOL bAsync)
{
    g_qprofiler_async = bAsync;
    g_qprofiler_running = 1;
    return 1;
}

EXPORT void exp_lua_qprofiler_update(int framecount) { g_qprofiler_frame = framecount; }

EXPORT void exp_lua_qprofiler_shudown(void) { g_qprofiler_running = 0; }
