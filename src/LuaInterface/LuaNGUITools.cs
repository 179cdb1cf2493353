/*
 * Exposes NGUITools' static members and helper methods to Lua as stateless callbacks. Each
 * callback pulls typed arguments from fixed stack slots, calls the matching NGUITools member and
 * pushes at most one result. C# overloads that would share a name get separate Lua names with _2
 * and _3 suffixes, since one table key holds one callback. Callbacks that return a Unity object
 * accept an optional extra string argument that overrides the Lua type name used when pushing it.
 * Register publishes the callback table as mtNGUITools and mtpNGUITools, and SetMtLink, which
 * needs mtNGUITools, builds the global NGUITools afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for NGUITools: method table mtNGUITools (accessors get_/set_, methods, get_isnil, unbind) and the global "NGUITools".
    /// </summary>
    public class LuaNGUITools
    {
        /// <summary>
        /// Holds the same dictionary instance as LuaStatic.objs, so entries are shared with every
        /// other binding that uses it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Getters push one value and return 1, and setters read slot 1 and return 0, matching how
        /// many results Lua receives.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_soundVolume(IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, NGUITools.soundVolume);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_soundVolume(IntPtr L)
        {
            // The double from lua_tonumber is narrowed to float, so a volume such as 0.1 is stored
            // as about 0.100000001.
            NGUITools.soundVolume = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_screenSize(IntPtr L)
        {
            // Only a getter exists for screenSize, and Register adds no set_screenSize, so scripts
            // can read it but not assign it.
            LuaStatic.WriteVector2ToLua(L, NGUITools.screenSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlaySound(IntPtr L)
        {
            // Funcs.GetObj fetches the C# object behind slot 1, and the cast requires it to be an
            // AudioClip.
            AudioClip a1 = (AudioClip)Funcs.GetObj(L, 1);
            AudioSource r = NGUITools.PlaySound(a1);
            // Unity's overloaded == treats a destroyed object as null too, so Lua gets nil for
            // either case. Otherwise the source is pushed under the name in slot 2 when that slot
            // passes lua_isstring, else under "AudioSource". Because lua_isstring also accepts
            // numbers, a volume passed here would be taken as a type name, so the volume form is
            // PlaySound_2.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "AudioSource");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlaySound_2(IntPtr L)
        {
            AudioClip a1 = (AudioClip)Funcs.GetObj(L, 1);
            // Slot 2 carries the volume, which moves the optional type-name argument to slot 3.
            float a2 = (float)LuaDLL.lua_tonumber(L, 2);
            AudioSource r = NGUITools.PlaySound(a1, a2);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "AudioSource");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlaySound_3(IntPtr L)
        {
            AudioClip a1 = (AudioClip)Funcs.GetObj(L, 1);
            float a2 = (float)LuaDLL.lua_tonumber(L, 2);
            // Slots 2 and 3 carry the two float arguments, which pushes the optional type name to
            // slot 4.
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            AudioSource r = NGUITools.PlaySound(a1, a2, a3);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "AudioSource");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RandomRange(IntPtr L)
        {
            // Both bounds come from lua_tointeger, so fractional Lua numbers lose their fraction
            // before NGUITools.RandomRange sees them.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            int r = NGUITools.RandomRange(a1, a2);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetHierarchy(IntPtr L)
        {
            // Passes the GameObject from slot 1 and returns the resulting string unchanged.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            string r = NGUITools.GetHierarchy(a1);
            LuaDLL.lua_pushstring(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindCameraForLayer(IntPtr L)
        {
            // Slot 1 is an integer layer index. A null or destroyed camera result is pushed as
            // nil, and the optional type name is read from slot 2.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            Camera r = NGUITools.FindCameraForLayer(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddWidgetCollider(IntPtr L)
        {
            // Takes a GameObject only and returns nothing; AddWidgetCollider_2 adds the boolean
            // flag in slot 2.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            NGUITools.AddWidgetCollider(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddWidgetCollider_2(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // Lua truthiness applies: nil, false and an omitted argument give false, and any other
            // value, including 0, gives true.
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            NGUITools.AddWidgetCollider(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdateWidgetCollider(IntPtr L)
        {
            // The one-argument form with a GameObject; the overload list continues in _2 and _3.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            NGUITools.UpdateWidgetCollider(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdateWidgetCollider_2(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            NGUITools.UpdateWidgetCollider(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdateWidgetCollider_3(IntPtr L)
        {
            // Unlike the other two UpdateWidgetCollider forms, this one expects a BoxCollider in
            // slot 1, not a GameObject, and the cast fails for any other type.
            BoxCollider a1 = (BoxCollider)Funcs.GetObj(L, 1);
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            NGUITools.UpdateWidgetCollider(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTypeName(IntPtr L)
        {
            // Accepts any UnityEngine.Object, through the Object alias set at the top of the file,
            // and pushes the resulting name string.
            Object a1 = (Object)Funcs.GetObj(L, 1);
            string r = NGUITools.GetTypeName(a1);
            LuaDLL.lua_pushstring(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IsChild(IntPtr L)
        {
            // Both slots must hold Transforms, and their order follows the C# IsChild signature
            // exactly.
            Transform a1 = (Transform)Funcs.GetObj(L, 1);
            Transform a2 = (Transform)Funcs.GetObj(L, 2);
            bool r = NGUITools.IsChild(a1, a2);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddChild(IntPtr L)
        {
            // Slot 1 is the parent. The created child is pushed as a GameObject unless slot 2
            // names another type, and nil is pushed if NGUITools.AddChild returns null.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            GameObject r = NGUITools.AddChild(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddChild_2(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // The boolean in slot 2 moves the optional type name to slot 3.
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            GameObject r = NGUITools.AddChild(a1, a2);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddChild_3(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // This overload takes a second GameObject in slot 2 instead of a boolean, and Lua
            // chooses it by calling AddChild_3, not by argument type.
            GameObject a2 = (GameObject)Funcs.GetObj(L, 2);
            GameObject r = NGUITools.AddChild(a1, a2);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculateNextDepth(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // Pushes the integer depth returned for the GameObject in slot 1.
            int r = NGUITools.CalculateNextDepth(a1);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculateNextDepth_2(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // Same as CalculateNextDepth with an extra boolean read with Lua truthiness from slot
            // 2.
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            int r = NGUITools.CalculateNextDepth(a1, a2);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculateRaycastDepth(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // Pushes the integer depth returned for the GameObject in slot 1.
            int r = NGUITools.CalculateRaycastDepth(a1);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddSprite(IntPtr L)
        {
            // Expects the parent GameObject, a UIAtlas and a sprite name in slots 1 to 3, with the
            // optional type name in slot 4. The new UISprite is pushed, or nil when the result
            // compares equal to null.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            UIAtlas a2 = (UIAtlas)Funcs.GetObj(L, 2);
            string a3 = LuaDLL.lua_tostring(L, 3);
            UISprite r = NGUITools.AddSprite(a1, a2, a3);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "UISprite");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetRoot(IntPtr L)
        {
            // The root is pushed as a GameObject, or nil when NGUITools.GetRoot returns null. Slot
            // 2 can rename its Lua type.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            GameObject r = NGUITools.GetRoot(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Destroy(IntPtr L)
        {
            // Destroy and DestroyImmediate both take any UnityEngine.Object and push nothing. They
            // differ only in which NGUITools method they call.
            Object a1 = (Object)Funcs.GetObj(L, 1);
            NGUITools.Destroy(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int DestroyImmediate(IntPtr L)
        {
            Object a1 = (Object)Funcs.GetObj(L, 1);
            NGUITools.DestroyImmediate(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int BringForward(IntPtr L)
        {
            // BringForward and PushBack take the GameObject in slot 1 and return no values to Lua.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            NGUITools.BringForward(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PushBack(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            NGUITools.PushBack(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AdjustDepth(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // The integer amount in slot 2 is passed to NGUITools.AdjustDepth, and its integer
            // result is pushed back.
            int a2 = LuaDLL.lua_tointeger(L, 2);
            int r = NGUITools.AdjustDepth(a1, a2);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int NormalizeDepths(IntPtr L)
        {
            // The three Normalize callbacks take no arguments and ignore anything on the stack.
            NGUITools.NormalizeDepths();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int NormalizeWidgetDepths(IntPtr L)
        {
            NGUITools.NormalizeWidgetDepths();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int NormalizePanelDepths(IntPtr L)
        {
            NGUITools.NormalizePanelDepths();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MarkParentAsChanged(IntPtr L)
        {
            // Returns nothing to Lua; the GameObject in slot 1 is the only input.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            NGUITools.MarkParentAsChanged(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetActive(IntPtr L)
        {
            // GetActive is split by argument type: this form casts slot 1 to Behaviour, and
            // GetActive_2 casts it to GameObject. A script must pick the name that matches its
            // object, or the cast fails.
            Behaviour a1 = (Behaviour)Funcs.GetObj(L, 1);
            bool r = NGUITools.GetActive(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetActive_2(IntPtr L)
        {
            // The GameObject form of GetActive, registered under GetActive_2.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            bool r = NGUITools.GetActive(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetActiveSelf(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // The state flag uses Lua truthiness, so passing 0 activates and only false or nil
            // deactivates.
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            NGUITools.SetActiveSelf(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetActive(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // Two-argument SetActive; SetActive_2 passes a third boolean from slot 3.
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            NGUITools.SetActive(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetActive_2(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            // Both flags come from lua_toboolean, so an omitted third argument reads as false.
            bool a3 = LuaDLL.lua_toboolean(L, 3);
            NGUITools.SetActive(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetActiveChildren(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // Takes a GameObject and a boolean read with Lua truthiness, and returns nothing.
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            NGUITools.SetActiveChildren(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetLayer(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // Slot 2 is an integer layer index passed directly to NGUITools.SetLayer.
            int a2 = LuaDLL.lua_tointeger(L, 2);
            NGUITools.SetLayer(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Round(IntPtr L)
        {
            // The vector is read from slot 1 through LuaStatic.ReadVector3FromLua and written back
            // through WriteVector3ToLua, so Lua sends and receives vectors in whatever layout
            // those helpers use.
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 r = NGUITools.Round(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MakePixelPerfect(IntPtr L)
        {
            // Expects a Transform in slot 1, not a GameObject, and returns nothing to Lua.
            Transform a1 = (Transform)Funcs.GetObj(L, 1);
            NGUITools.MakePixelPerfect(a1);
            return 0;
        }
        /// <summary>
        /// Builds one table with every callback under its Lua name, suffixed overloads included,
        /// plus unbind. The table is published as mtNGUITools and as the __index of mtpNGUITools,
        /// and the stack is left as it was found.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_soundVolume); LuaDLL.lua_setfield(L, -2, "get_soundVolume");
            LuaDLL.lua_pushstdcallcfunction(L, set_soundVolume); LuaDLL.lua_setfield(L, -2, "set_soundVolume");
            LuaDLL.lua_pushstdcallcfunction(L, get_screenSize); LuaDLL.lua_setfield(L, -2, "get_screenSize");
            LuaDLL.lua_pushstdcallcfunction(L, PlaySound); LuaDLL.lua_setfield(L, -2, "PlaySound");
            LuaDLL.lua_pushstdcallcfunction(L, PlaySound_2); LuaDLL.lua_setfield(L, -2, "PlaySound_2");
            LuaDLL.lua_pushstdcallcfunction(L, PlaySound_3); LuaDLL.lua_setfield(L, -2, "PlaySound_3");
            LuaDLL.lua_pushstdcallcfunction(L, RandomRange); LuaDLL.lua_setfield(L, -2, "RandomRange");
            LuaDLL.lua_pushstdcallcfunction(L, GetHierarchy); LuaDLL.lua_setfield(L, -2, "GetHierarchy");
            LuaDLL.lua_pushstdcallcfunction(L, FindCameraForLayer); LuaDLL.lua_setfield(L, -2, "FindCameraForLayer");
            LuaDLL.lua_pushstdcallcfunction(L, AddWidgetCollider); LuaDLL.lua_setfield(L, -2, "AddWidgetCollider");
            LuaDLL.lua_pushstdcallcfunction(L, AddWidgetCollider_2); LuaDLL.lua_setfield(L, -2, "AddWidgetCollider_2");
            LuaDLL.lua_pushstdcallcfunction(L, UpdateWidgetCollider); LuaDLL.lua_setfield(L, -2, "UpdateWidgetCollider");
            LuaDLL.lua_pushstdcallcfunction(L, UpdateWidgetCollider_2); LuaDLL.lua_setfield(L, -2, "UpdateWidgetCollider_2");
            LuaDLL.lua_pushstdcallcfunction(L, UpdateWidgetCollider_3); LuaDLL.lua_setfield(L, -2, "UpdateWidgetCollider_3");
            LuaDLL.lua_pushstdcallcfunction(L, GetTypeName); LuaDLL.lua_setfield(L, -2, "GetTypeName");
            LuaDLL.lua_pushstdcallcfunction(L, IsChild); LuaDLL.lua_setfield(L, -2, "IsChild");
            LuaDLL.lua_pushstdcallcfunction(L, AddChild); LuaDLL.lua_setfield(L, -2, "AddChild");
            LuaDLL.lua_pushstdcallcfunction(L, AddChild_2); LuaDLL.lua_setfield(L, -2, "AddChild_2");
            LuaDLL.lua_pushstdcallcfunction(L, AddChild_3); LuaDLL.lua_setfield(L, -2, "AddChild_3");
            LuaDLL.lua_pushstdcallcfunction(L, CalculateNextDepth); LuaDLL.lua_setfield(L, -2, "CalculateNextDepth");
            LuaDLL.lua_pushstdcallcfunction(L, CalculateNextDepth_2); LuaDLL.lua_setfield(L, -2, "CalculateNextDepth_2");
            LuaDLL.lua_pushstdcallcfunction(L, CalculateRaycastDepth); LuaDLL.lua_setfield(L, -2, "CalculateRaycastDepth");
            LuaDLL.lua_pushstdcallcfunction(L, AddSprite); LuaDLL.lua_setfield(L, -2, "AddSprite");
            LuaDLL.lua_pushstdcallcfunction(L, GetRoot); LuaDLL.lua_setfield(L, -2, "GetRoot");
            LuaDLL.lua_pushstdcallcfunction(L, Destroy); LuaDLL.lua_setfield(L, -2, "Destroy");
            LuaDLL.lua_pushstdcallcfunction(L, DestroyImmediate); LuaDLL.lua_setfield(L, -2, "DestroyImmediate");
            LuaDLL.lua_pushstdcallcfunction(L, BringForward); LuaDLL.lua_setfield(L, -2, "BringForward");
            LuaDLL.lua_pushstdcallcfunction(L, PushBack); LuaDLL.lua_setfield(L, -2, "PushBack");
            LuaDLL.lua_pushstdcallcfunction(L, AdjustDepth); LuaDLL.lua_setfield(L, -2, "AdjustDepth");
            LuaDLL.lua_pushstdcallcfunction(L, NormalizeDepths); LuaDLL.lua_setfield(L, -2, "NormalizeDepths");
            LuaDLL.lua_pushstdcallcfunction(L, NormalizeWidgetDepths); LuaDLL.lua_setfield(L, -2, "NormalizeWidgetDepths");
            LuaDLL.lua_pushstdcallcfunction(L, NormalizePanelDepths); LuaDLL.lua_setfield(L, -2, "NormalizePanelDepths");
            LuaDLL.lua_pushstdcallcfunction(L, MarkParentAsChanged); LuaDLL.lua_setfield(L, -2, "MarkParentAsChanged");
            LuaDLL.lua_pushstdcallcfunction(L, GetActive); LuaDLL.lua_setfield(L, -2, "GetActive");
            LuaDLL.lua_pushstdcallcfunction(L, GetActive_2); LuaDLL.lua_setfield(L, -2, "GetActive_2");
            LuaDLL.lua_pushstdcallcfunction(L, SetActiveSelf); LuaDLL.lua_setfield(L, -2, "SetActiveSelf");
            LuaDLL.lua_pushstdcallcfunction(L, SetActive); LuaDLL.lua_setfield(L, -2, "SetActive");
            LuaDLL.lua_pushstdcallcfunction(L, SetActive_2); LuaDLL.lua_setfield(L, -2, "SetActive_2");
            LuaDLL.lua_pushstdcallcfunction(L, SetActiveChildren); LuaDLL.lua_setfield(L, -2, "SetActiveChildren");
            LuaDLL.lua_pushstdcallcfunction(L, SetLayer); LuaDLL.lua_setfield(L, -2, "SetLayer");
            LuaDLL.lua_pushstdcallcfunction(L, Round); LuaDLL.lua_setfield(L, -2, "Round");
            LuaDLL.lua_pushstdcallcfunction(L, MakePixelPerfect); LuaDLL.lua_setfield(L, -2, "MakePixelPerfect");
            // unbind points to LuaStatic.removeGameObjectFrameCache, the shared callback used by
            // the other bindings.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The duplicate lets setglobal consume one copy while the method table stays on the
            // stack for the next step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtNGUITools");
            // Stack is now method table, new table. The copy from pushvalue(-2) becomes the new
            // table's __index, so lookups on mtpNGUITools fall through to the callbacks.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpNGUITools");
            // Removes the method table left from the duplicate, restoring the stack depth.
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Reads mtNGUITools, so Register must already have run on this state. It then creates the
        /// NGUITools table with name "NGUITools" and __gc set to LuaStatic.GameObjectGC, and an
        /// empty metatable for it.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtNGUITools");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "NGUITools");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_newtable(L);
            // Stack is now method table, NGUITools table, metatable, createcstable. Each
            // pushvalue(-4) picks the next of the first three, because every push shifts them one
            // slot deeper.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable with those three values in protected mode, keeping no results.
            // The function and its arguments are popped, and the original three remain.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Attaches the metatable to the NGUITools table only after createcstable has received
            // it, then pops it.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "NGUITools");
            // Pops the mtNGUITools copy from the start, leaving the stack balanced.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
