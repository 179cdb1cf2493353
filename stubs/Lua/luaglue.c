/* Stand-in for the C side of the Lua bridge (LuaInterface.LuaDLL of the game client): the small glue
 * between Debian's liblua5.1 and C# that keeps Lua errors (longjmp) off the .NET stack.
 * Built by src/Assembly-CSharp.csproj into libluaglue.so next to Assembly-CSharp.dll.
 *
 * - luaglue_pushfunction: pushes a C closure carrying the number of a C# function; when Lua calls it,
 *   the closure calls the C# dispatcher; a negative result means "error value on top": the closure
 *   raises it with lua_error here, once C# has returned.
 * - luaglue_atpanic: the panic handler calls the C# panic function the same way, then reports.
 * - luaglue_gettable/settable/getfield/setfield: the table accesses, run protected when a metamethod
 *   can run (anything but a table without metatable); they return the lua_pcall status and leave the
 *   error value on top on failure.
 */
#include <stdio.h>
#include <lua.h>
#include <lauxlib.h>

typedef int (*luaglue_dispatch_fn)(lua_State *L, int id);

static luaglue_dispatch_fn g_dispatch = 0;
static int g_panic_id = -1;

void luaglue_init(luaglue_dispatch_fn dispatch)
{
    g_dispatch = dispatch;
}

static int trampoline(lua_State *L)
{
    int id = (int)lua_tointeger(L, lua_upvalueindex(1));
    int n = g_dispatch(L, id);
    if (n < 0)
        return lua_error(L);
    return n;
}

void luaglue_pushfunction(lua_State *L, int id)
{
    lua_pushinteger(L, id);
    lua_pushcclosure(L, trampoline, 1);
}

static int panic_handler(lua_State *L)
{
    const char *msg;
    if (g_dispatch && g_panic_id >= 0)
        g_dispatch(L, g_panic_id);
    msg = lua_tostring(L, -1);
    fprintf(stderr, "lua panic: %s\n", msg ? msg : "(error object is not a string)");
    fflush(stderr);
    return 0;
}

void luaglue_atpanic(lua_State *L, int id)
{
    g_panic_id = id;
    lua_atpanic(L, panic_handler);
}

/* true when indexing the value cannot run Lua code (a table without metatable) */
static int is_plain_table(lua_State *L, int idx)
{
    if (lua_type(L, idx) != LUA_TTABLE)
        return 0;
    if (lua_getmetatable(L, idx)) {
        lua_pop(L, 1);
        return 0;
    }
    return 1;
}

static int abs_index(lua_State *L, int idx)
{
    return (idx > 0 || idx <= LUA_REGISTRYINDEX) ? idx : lua_gettop(L) + idx + 1;
}

static int p_gettable(lua_State *L)
{
    lua_gettable(L, 1);
    return 1;
}

static int p_settable(lua_State *L)
{
    lua_settable(L, 1);
    return 0;
}

/* key on top; replaced by the value (status 0) or the error value */
int luaglue_gettable(lua_State *L, int idx)
{
    int st;
    idx = abs_index(L, idx);
    if (is_plain_table(L, idx)) {
        lua_rawget(L, idx);
        return 0;
    }
    lua_pushcfunction(L, p_gettable);
    lua_pushvalue(L, idx);
    lua_pushvalue(L, -3);
    st = lua_pcall(L, 2, 1, 0);
    lua_remove(L, -2);
    return st;
}

/* key and value on top; both popped, the error value left on failure */
int luaglue_settable(lua_State *L, int idx)
{
    int st, top;
    idx = abs_index(L, idx);
    if (is_plain_table(L, idx)) {
        lua_rawset(L, idx);
        return 0;
    }
    top = lua_gettop(L);
    lua_pushcfunction(L, p_settable);
    lua_pushvalue(L, idx);
    lua_pushvalue(L, top - 1);
    lua_pushvalue(L, top);
    st = lua_pcall(L, 3, 0, 0);
    if (st == 0) {
        lua_settop(L, top - 2);
    } else {
        lua_replace(L, top - 1);
        lua_settop(L, top - 1);
    }
    return st;
}

int luaglue_getfield(lua_State *L, int idx, const char *k)
{
    idx = abs_index(L, idx);
    lua_pushstring(L, k);
    return luaglue_gettable(L, idx);
}

/* value on top */
int luaglue_setfield(lua_State *L, int idx, const char *k)
{
    idx = abs_index(L, idx);
    lua_pushstring(L, k);
    lua_insert(L, -2);
    return luaglue_settable(L, idx);
}
