/*
 * Exposes the static camera controller MainCamera to Lua. Most callbacks read their arguments from
 * the Lua stack by position, forward them to a static MainCamera member, and push any result back,
 * returning how many values they pushed. Register builds one Lua table of these callbacks and
 * publishes it as the global mtMainCamera, plus a proxy table mtpMainCamera whose __index points
 * to it. SetMtLink must run after Register because it starts from mtMainCamera; it creates the
 * global MainCamera table, whose metatable is filled by the Lua function createcstable.
 * PlayAnimation, SetDestPos and SetDestRot accept an optional Lua function, keep it in the
 * registry by reference, and wrap it in a C# delegate handed to MainCamera.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// Static-only bridge; the camera values it reads and writes live in MainCamera's static
    /// members, not in this class.
    /// </summary>
    public class LuaMainCamera
    {
        /// <summary>
        /// Holds a reference to the same dictionary instance as LuaStatic.objs rather than a copy,
        /// because only the reference is assigned.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_s_controledCamera(IntPtr L)
        {
            // Pushes exactly one value on both branches, which is why the method returns 1.
            if (MainCamera.s_controledCamera == null)
            {
                // A null camera still goes through addGameObject2Lua, with no object and an empty
                // type name.
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                // A live camera is passed with the type name "Camera".
                LuaStatic.addGameObject2Lua(L, MainCamera.s_controledCamera, "Camera");
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_s_controledCamera(IntPtr L)
        {
            // lua_isnoneornil is true both for an explicit nil and for a missing argument, so
            // set_s_controledCamera() and set_s_controledCamera(nil) both clear the camera.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                // Any other value must resolve through Funcs.GetObj to a Camera; the explicit cast
                // throws InvalidCastException for another type, and this method has no catch.
                MainCamera.s_controledCamera = (Camera)Funcs.GetObj(L, 1);
            }
            else
            {
                MainCamera.s_controledCamera = null;
            }
            // Returns 0 because a setter pushes nothing back to Lua.
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_automovemode(IntPtr L)
        {
            // One boolean is pushed as the Lua result, hence return 1.
            LuaDLL.lua_pushboolean(L, MainCamera.automovemode);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_automovemode(IntPtr L)
        {
            // lua_toboolean follows Lua truthiness: only nil and false give false. So
            // set_automovemode(0) turns the mode on, and a call with no argument turns it off.
            MainCamera.automovemode = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_glidemode(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, MainCamera.glidemode);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_glidemode(IntPtr L)
        {
            // Same truthiness rule as set_automovemode.
            MainCamera.glidemode = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_lockmode(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, MainCamera.lockmode);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_lockmode(IntPtr L)
        {
            // Same truthiness rule: any value other than nil or false sets lockmode.
            MainCamera.lockmode = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hostrunspeed(IntPtr L)
        {
            // The float field widens to a Lua number on the way out.
            LuaDLL.lua_pushnumber(L, MainCamera.hostrunspeed);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hostrunspeed(IntPtr L)
        {
            // lua_tonumber gives 0 for nil or a non-numeric value, so set_hostrunspeed() stores 0,
            // while a numeric string such as "2.5" converts to 2.5. The double is then narrowed to
            // float.
            MainCamera.hostrunspeed = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_targethei(IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, MainCamera.targethei);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_targethei(IntPtr L)
        {
            // Same conversion as set_hostrunspeed: a missing or non-numeric argument stores 0.
            MainCamera.targethei = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_host(IntPtr L)
        {
            // Same null split as get_s_controledCamera, but a live host is passed with the type
            // name "GameObject".
            if (MainCamera.host == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, MainCamera.host, "GameObject");
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_host(IntPtr L)
        {
            // nil or a missing argument clears host; any other value is cast to GameObject.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                MainCamera.host = (GameObject)Funcs.GetObj(L, 1);
            }
            else
            {
                MainCamera.host = null;
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cgfollowmode(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, MainCamera.cgfollowmode);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cgfollowmode(IntPtr L)
        {
            // Any value other than nil or false enables cgfollowmode.
            MainCamera.cgfollowmode = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isLoginCam(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, MainCamera.isLoginCam);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isLoginCam(IntPtr L)
        {
            // Any value other than nil or false sets isLoginCam.
            MainCamera.isLoginCam = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_minpitch(IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, MainCamera.minpitch);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_minpitch(IntPtr L)
        {
            // Stored as given; this wrapper does no range check against maxpitch.
            MainCamera.minpitch = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maxpitch(IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, MainCamera.maxpitch);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_maxpitch(IntPtr L)
        {
            // Stored as given; this wrapper does no range check against minpitch.
            MainCamera.maxpitch = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ResetCamera(IntPtr L)
        {
            // Takes five positional arguments: pitch, yaw, dist, clamp and time. Missing numbers
            // read as 0 and a missing clamp reads as false.
            float pitch = 0;
            pitch = (float)LuaDLL.lua_tonumber(L, 1);
            float yaw = 0;
            yaw = (float)LuaDLL.lua_tonumber(L, 2);
            float dist = 0;
            dist = (float)LuaDLL.lua_tonumber(L, 3);
            bool clamp = false;
            clamp = LuaDLL.lua_toboolean(L, 4);
            uint time = 0;
            // time is read as a double and truncated into a uint, so 2.9 becomes 2.
            time = (uint)LuaDLL.lua_tonumber(L, 5);
            MainCamera.ResetCamera((float)pitch, (float)yaw, (float)dist, clamp, time);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int QuickCloseUp(IntPtr L)
        {
            int t = 0;
            // lua_tointeger converts the number to an integer; a missing argument gives 0.
            t = LuaDLL.lua_tointeger(L, 1);
            MainCamera.QuickCloseUp(t);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetMinMaxDist(IntPtr L)
        {
            float minDist = 0;
            // minDist comes from index 1 and maxDist from index 2, and they are forwarded in that
            // order with no ordering check here.
            minDist = (float)LuaDLL.lua_tonumber(L, 1);
            float maxDist = 0;
            maxDist = (float)LuaDLL.lua_tonumber(L, 2);
            MainCamera.SetMinMaxDist((float)minDist, (float)maxDist);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ChangeDestDist(IntPtr L)
        {
            float destDist = 0;
            // A missing argument forwards 0 as the destination distance.
            destDist = (float)LuaDLL.lua_tonumber(L, 1);
            MainCamera.ChangeDestDist((float)destDist);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int EnableChangeDist(IntPtr L)
        {
            bool able = false;
            // As with the flag setters, any value other than nil or false enables distance
            // changes.
            able = LuaDLL.lua_toboolean(L, 1);
            MainCamera.EnableChangeDist(able);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetCameraParam(IntPtr L)
        {
            float pitch = 0;
            // Uses the same pitch, yaw, dist order that GetCameraParam returns, so its three
            // results can be passed straight back.
            pitch = (float)LuaDLL.lua_tonumber(L, 1);
            float yaw = 0;
            yaw = (float)LuaDLL.lua_tonumber(L, 2);
            float dist = 0;
            dist = (float)LuaDLL.lua_tonumber(L, 3);
            MainCamera.SetCameraParam((float)pitch, (float)yaw, (float)dist);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetParamByPosAndDir(IntPtr L)
        {
            // Reads three vectors by position: camera position, focus position and up vector.
            // ReadVector3FromLua decides how each Lua value maps to a Vector3.
            Vector3 _camPos = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 _camFocusPos = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 _camUp = LuaStatic.ReadVector3FromLua(L, 3);
            MainCamera.SetParamByPosAndDir(_camPos, _camFocusPos, _camUp);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetLookRefBone(IntPtr L)
        {
            GameObject _model = null;
            // A nil or missing model is forwarded as null rather than looked up.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                _model = (GameObject)Funcs.GetObj(L, 1);
            }
            else
            {
                _model = null;
            }
            string _bn = null;
            // The bone name is read from index 2 without a type check.
            _bn = LuaDLL.lua_tostring(L, 2);
            MainCamera.SetLookRefBone(_model, _bn);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LookAtBone(IntPtr L)
        {
            GameObject _model = null;
            // Takes six positional arguments: model, bone name, three rotation values and a
            // turn-back flag.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                _model = (GameObject)Funcs.GetObj(L, 1);
            }
            else
            {
                _model = null;
            }
            string _bn = null;
            _bn = LuaDLL.lua_tostring(L, 2);
            float _xRot = 0;
            // Missing rotation values read as 0, and a missing _bturnback reads as false.
            _xRot = (float)LuaDLL.lua_tonumber(L, 3);
            float _yRot = 0;
            _yRot = (float)LuaDLL.lua_tonumber(L, 4);
            float _zRot = 0;
            _zRot = (float)LuaDLL.lua_tonumber(L, 5);
            bool _bturnback = false;
            _bturnback = LuaDLL.lua_toboolean(L, 6);
            MainCamera.LookAtBone(_model, _bn, (float)_xRot, (float)_yRot, (float)_zRot, _bturnback);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int StopLookAtBone(IntPtr L)
        {
            // Takes no arguments, and any that are passed are not read.
            MainCamera.StopLookAtBone();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ChangeHostBind(IntPtr L)
        {
            GameObject _model = null;
            // nil or a missing argument unbinds by passing null.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                _model = (GameObject)Funcs.GetObj(L, 1);
            }
            else
            {
                _model = null;
            }
            MainCamera.ChangeHostBind(_model);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ChangeLookAtGo(IntPtr L)
        {
            GameObject _newLookAtGo = null;
            // nil or a missing argument passes null as the new look-at object.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                _newLookAtGo = (GameObject)Funcs.GetObj(L, 1);
            }
            else
            {
                _newLookAtGo = null;
            }
            MainCamera.ChangeLookAtGo(_newLookAtGo);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int EnterSensorSimpleMode(IntPtr L)
        {
            float maxpitch = 0;
            // These locals are only forwarded to EnterSensorSimpleMode; this wrapper does not
            // itself write the maxpitch field behind set_maxpitch.
            maxpitch = (float)LuaDLL.lua_tonumber(L, 1);
            float maxyaw = 0;
            maxyaw = (float)LuaDLL.lua_tonumber(L, 2);
            MainCamera.EnterSensorSimpleMode((float)maxpitch, (float)maxyaw);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LeaveSensorCtrlMode(IntPtr L)
        {
            MainCamera.LeaveSensorCtrlMode();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int QuickCameraFollow(IntPtr L)
        {
            float coef = 0;
            // A missing coefficient is forwarded as 0.
            coef = (float)LuaDLL.lua_tonumber(L, 1);
            MainCamera.QuickCameraFollow((float)coef);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IsPlayingAnimation(IntPtr L)
        {
            string strAnimationName = null;
            // The name is forwarded without a type check, and the result comes back to Lua as one
            // boolean.
            strAnimationName = LuaDLL.lua_tostring(L, 1);
            bool ret = MainCamera.IsPlayingAnimation(strAnimationName);
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetTargetYOffset(IntPtr L)
        {
            float offset = 0;
            // A missing offset is forwarded as 0.
            offset = (float)LuaDLL.lua_tonumber(L, 1);
            MainCamera.SetTargetYOffset((float)offset);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            // Index 1 is the object being watched. The as-cast yields null both when nothing is
            // found and when the object is not a MainCamera, and either case raises a Lua error
            // with a traceback.
            MainCamera toWatchObj = Funcs.GetObj(L, 1) as MainCamera;
            if (toWatchObj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh cache is made for each call and handed to DumpValue, so nothing carries over
            // between watch requests.
            Dictionary<object, bool> dumpCache = new Dictionary<object, bool>();
            // The new table pushed here is the value that return 1 hands back to Lua; DumpValue is
            // given the label "MainCamera".
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, toWatchObj, "MainCamera", 0, dumpCache);
            return 1;
        }

        public static void Register(IntPtr L)
        {
            // The stack starts with the new function table T. Each following pair pushes a
            // callback, and lua_setfield(L, -2, name) stores it in T and pops it, so T stays on
            // top throughout.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_s_controledCamera));
            LuaDLL.lua_setfield(L, -2, "get_s_controledCamera");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_s_controledCamera));
            LuaDLL.lua_setfield(L, -2, "set_s_controledCamera");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_automovemode));
            LuaDLL.lua_setfield(L, -2, "get_automovemode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_automovemode));
            LuaDLL.lua_setfield(L, -2, "set_automovemode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_glidemode));
            LuaDLL.lua_setfield(L, -2, "get_glidemode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_glidemode));
            LuaDLL.lua_setfield(L, -2, "set_glidemode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_lockmode));
            LuaDLL.lua_setfield(L, -2, "get_lockmode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_lockmode));
            LuaDLL.lua_setfield(L, -2, "set_lockmode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_hostrunspeed));
            LuaDLL.lua_setfield(L, -2, "get_hostrunspeed");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_hostrunspeed));
            LuaDLL.lua_setfield(L, -2, "set_hostrunspeed");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_targethei));
            LuaDLL.lua_setfield(L, -2, "get_targethei");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_targethei));
            LuaDLL.lua_setfield(L, -2, "set_targethei");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_host));
            LuaDLL.lua_setfield(L, -2, "get_host");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_host));
            LuaDLL.lua_setfield(L, -2, "set_host");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_cgfollowmode));
            LuaDLL.lua_setfield(L, -2, "get_cgfollowmode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_cgfollowmode));
            LuaDLL.lua_setfield(L, -2, "set_cgfollowmode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isLoginCam));
            LuaDLL.lua_setfield(L, -2, "get_isLoginCam");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_isLoginCam));
            LuaDLL.lua_setfield(L, -2, "set_isLoginCam");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_minpitch));
            LuaDLL.lua_setfield(L, -2, "get_minpitch");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_minpitch));
            LuaDLL.lua_setfield(L, -2, "set_minpitch");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_maxpitch));
            LuaDLL.lua_setfield(L, -2, "get_maxpitch");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_maxpitch));
            LuaDLL.lua_setfield(L, -2, "set_maxpitch");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ResetCamera));
            LuaDLL.lua_setfield(L, -2, "ResetCamera");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(QuickCloseUp));
            LuaDLL.lua_setfield(L, -2, "QuickCloseUp");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetMinMaxDist));
            LuaDLL.lua_setfield(L, -2, "SetMinMaxDist");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ChangeDestDist));
            LuaDLL.lua_setfield(L, -2, "ChangeDestDist");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(EnableChangeDist));
            LuaDLL.lua_setfield(L, -2, "EnableChangeDist");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetCameraParam));
            LuaDLL.lua_setfield(L, -2, "SetCameraParam");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetParamByPosAndDir));
            LuaDLL.lua_setfield(L, -2, "SetParamByPosAndDir");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetLookRefBone));
            LuaDLL.lua_setfield(L, -2, "SetLookRefBone");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LookAtBone));
            LuaDLL.lua_setfield(L, -2, "LookAtBone");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(StopLookAtBone));
            LuaDLL.lua_setfield(L, -2, "StopLookAtBone");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ChangeHostBind));
            LuaDLL.lua_setfield(L, -2, "ChangeHostBind");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ChangeLookAtGo));
            LuaDLL.lua_setfield(L, -2, "ChangeLookAtGo");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(EnterSensorSimpleMode));
            LuaDLL.lua_setfield(L, -2, "EnterSensorSimpleMode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LeaveSensorCtrlMode));
            LuaDLL.lua_setfield(L, -2, "LeaveSensorCtrlMode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(QuickCameraFollow));
            LuaDLL.lua_setfield(L, -2, "QuickCameraFollow");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(IsPlayingAnimation));
            LuaDLL.lua_setfield(L, -2, "IsPlayingAnimation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetTargetYOffset));
            LuaDLL.lua_setfield(L, -2, "SetTargetYOffset");
            // The "unbind" entry is not a member of this class but
            // LuaStatic.removeGameObjectFrameCache, exposed under that name.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // GetCameraParam, PlayAnimation, SetDestPos and SetDestRot are defined below Register
            // but are registered here like the rest.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetCameraParam));
            LuaDLL.lua_setfield(L, -2, "GetCameraParam");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(PlayAnimation));
            LuaDLL.lua_setfield(L, -2, "PlayAnimation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetDestPos));
            LuaDLL.lua_setfield(L, -2, "SetDestPos");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetDestRot));
            LuaDLL.lua_setfield(L, -2, "SetDestRot");
            // Duplicates T so one copy can be published as the global mtMainCamera while the other
            // stays for the proxy.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtMainCamera");
            // The stack is now T, P. Pushing T again and storing it as P.__index makes lookups on
            // P fall through to T; setglobal then publishes P as mtpMainCamera, leaving only T.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpMainCamera");
            // Pops T, so Register leaves the stack as it found it.
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Requires Register to have run, because it starts from the global mtMainCamera, and also
        /// requires a global Lua function named createcstable.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtMainCamera");
            // The stack is now M (mtMainCamera) and a new table N. N receives name, __gc and
            // __towatch and later becomes the global MainCamera.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "MainCamera");
            LuaDLL.lua_setfield(L, -2, "name");
            // __gc reuses LuaStatic.GameObjectGC rather than a MainCamera-specific finalizer.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // The stack becomes M, N, X, then F (createcstable). Each pushvalue(-4) copies the
            // value four below the top, and because the stack grows by one each time, the three
            // calls copy M, then N, then X, giving createcstable(M, N, X).
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // pcall consumes F and its three arguments and asks for no results, which leaves M, N,
            // X on the stack.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Sets X as N's metatable and pops X. setglobal then pops N into the global
            // MainCamera, and the final pop removes M.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "MainCamera");
            LuaDLL.lua_pop(L, 1);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetCameraParam(IntPtr L)
        {
            // Any exception is caught and turned into a Lua error carrying the exception text
            // through traceback.
            try
            {
                float pitch = 0;
                float yaw = 0;
                float dist = 0;
                // Pushes three results in pitch, yaw, dist order, matching SetCameraParam's
                // arguments; return 3 tells Lua how many were pushed.
                MainCamera.GetCameraParam(out pitch, out yaw, out dist);
                LuaDLL.lua_pushnumber(L, (double)pitch);
                LuaDLL.lua_pushnumber(L, (double)yaw);
                LuaDLL.lua_pushnumber(L, (double)dist);
                return 3;
            }
            catch (Exception e)
            {
                string msg = e.ToString();
                LuaStatic.traceback(L, msg);
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayAnimation(IntPtr L)
        {
            try
            {
                // lua_isstring also accepts numbers, so a numeric name passes this check and is
                // read back as its string form.
                if (!LuaDLL.lua_isstring(L, 1))
                {
                    LuaDLL.lua_pushstring(L, "PlayAnimation: first param must be string");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                string name = LuaDLL.lua_tostring(L, 1);

                if (!LuaDLL.lua_isstring(L, 2))
                {
                    LuaDLL.lua_pushstring(L, "PlayAnimation: second param must be string");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                string method = LuaDLL.lua_tostring(L, 2);

                // Index 3 must be a real boolean. lua_isboolean rejects nil and numbers, unlike
                // the lua_toboolean reads elsewhere, so leaving it out raises an error.
                if (!LuaDLL.lua_isboolean(L, 3))
                {
                    LuaDLL.lua_pushstring(L, "PlayAnimation: third param must be boolean");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                bool estop = LuaDLL.lua_toboolean(L, 3);

                bool ret = false;
                // The argument layout depends on index 4. With a function there, the cancel flag
                // is read from index 5; otherwise it is read from index 4. Example:
                // PlayAnimation(n, m, true, fn, true) reads cb_cancel from 5, while
                // PlayAnimation(n, m, true, true) reads it from 4.
                if (LuaDLL.lua_isfunction(L, 4))
                {
                    // Copies the function to the top so lua_ref can store it in the registry;
                    // callbackRef is the only handle the delegate keeps.
                    LuaDLL.lua_pushvalue(L, 4);
                    int callbackRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);

                    // Here the flag means cancellation: true releases the reference without
                    // calling the function, and false calls it. This is the reverse of the
                    // isFinished flag in SetDestPos and SetDestRot.
                    Action<bool> onComplete = delegate (bool isCancel)
                    {
                        // The delegate works on the L captured from this call, but returns at
                        // once, touching nothing, when wLua.L is null.
                        if (wLua.L == null)
                        {
                            return;
                        }
                        if (isCancel)
                        {
                            LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                            return;
                        }

                        // Pushes the stored function and releases the reference right away, so
                        // each stored callback runs at most once.
                        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                        LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                        // A nil value is popped so the stack is left balanced.
                        if (LuaDLL.lua_isnil(L, -1))
                        {
                            LuaDLL.lua_pop(L, 1);
                            return;

                        }
                        // Calls a copy so the original stays below it; on success only that
                        // original remains to pop.
                        LuaDLL.lua_pushvalue(L, -1);
                        bool succeeded = wLua.L.PCallWithFunctionInfo(0, 0);
                        if (succeeded)
                        {
                            LuaDLL.lua_pop(L, 1);
                            return;
                        }

                        // On failure, builds a message tagged "@LoadCallBack:" from
                        // GetFunctionInfo and the string at the top of the stack, pops two values,
                        // and logs it with Debug.LogError instead of raising a Lua error.
                        LuaDLL.lua_pushvalue(L, -2);
                        string funcInfoCB = wLua.L.GetFunctionInfo();
                        string error = "@LoadCallBack:" + funcInfoCB + "@@@" + LuaDLL.lua_tostring(L, -1);
                        LuaDLL.lua_pop(L, 2);
                        Debug.LogError(error);
                        return;
                    };

                    bool cb_cancel = LuaDLL.lua_toboolean(L, 5);
                    // ret is whatever MainCamera.PlayAnimation reports, and it goes back to Lua as
                    // one boolean.
                    ret = MainCamera.PlayAnimation(name, method, estop, cb_cancel, onComplete);
                }
                else
                {
                    bool cb_cancel = LuaDLL.lua_toboolean(L, 4);
                    // No function was given, so null is passed as the completion delegate.
                    ret = MainCamera.PlayAnimation(name, method, estop, cb_cancel, null);
                }
                LuaDLL.lua_pushboolean(L, ret);
                return 1;
            }
            catch (Exception e)
            {
                string msg = e.ToString();
                LuaStatic.traceback(L, msg);
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetDestPos(IntPtr L)
        {
            Vector3 pos = default(Vector3);
            // Reads the target position from index 1 and a duration from index 2; a missing
            // duration reads as 0.
            pos = LuaStatic.ReadVector3FromLua(L, 1);
            float time = 0;
            time = (float)LuaDLL.lua_tonumber(L, 2);

            bool adjustTimeScale = false;
            // adjustTimeScale at index 3 follows Lua truthiness, so a missing value gives false.
            adjustTimeScale = LuaDLL.lua_toboolean(L, 3);

            Action<bool> onComplete = null;
            // Only a real function at index 4 installs a callback; nil there acts as a placeholder
            // that keeps index 5 reachable. Example: SetDestPos(v, 1.5, false, nil, true) passes a
            // null delegate with bBlockTimeScale true.
            if (LuaDLL.lua_isfunction(L, 4))
            {
                LuaDLL.lua_pushvalue(L, 4);
                // Stores the copied function in the registry; the delegate below keeps only this
                // reference.
                int callbackRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);

                // When isFinished is true, the delegate fetches the function, releases it and
                // calls it once, logging any error with Debug.LogError; when false, it releases
                // the reference without calling.
                onComplete = delegate (bool isFinished)
                {
                    if (wLua.L == null)
                    {
                        return;
                    }

                    if (isFinished)
                    {
                        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                        LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                        if (LuaDLL.lua_isnil(L, -1))
                        {
                            LuaDLL.lua_pop(L, 1);
                            return;
                        }
                        // Calls a copy so the original remains to be popped on success or read for
                        // the message on failure.
                        LuaDLL.lua_pushvalue(L, -1);
                        bool succeeded = wLua.L.PCallWithFunctionInfo(0, 0);
                        if (!succeeded)
                        {
                            LuaDLL.lua_pushvalue(L, -2);
                            string funcInfoCB = wLua.L.GetFunctionInfo();
                            string error = "@LoadCallBack:" + funcInfoCB + "@@@" + LuaDLL.lua_tostring(L, -1);
                            LuaDLL.lua_pop(L, 2);
                            Debug.LogError(error);
                        }
                        else
                        {
                            LuaDLL.lua_pop(L, 1);
                        }
                    }
                    else
                    {
                        // An unfinished move still frees the registry slot, so the function is
                        // never called for it.
                        LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                    }
                    return;
                };
            }

            bool bBlockTimeScale = false;
            // The block flag is read only when at least five arguments are present; otherwise it
            // stays false.
            if (LuaDLL.lua_gettop(L) >= 5)
            {
                bBlockTimeScale = LuaDLL.lua_toboolean(L, 5);
            }

            // The boolean MainCamera.SetDestPos returns goes back to Lua as the single result.
            bool ret = MainCamera.SetDestPos(pos, (float)time, adjustTimeScale, onComplete, bBlockTimeScale);
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetDestRot(IntPtr L)
        {
            // Follows the same pattern as SetDestPos shifted down one place: there is no
            // adjustTimeScale, the callback sits at index 3 and the block flag at index 4.
            Vector3 rot = default(Vector3);
            rot = LuaStatic.ReadVector3FromLua(L, 1);
            float time = 0;
            time = (float)LuaDLL.lua_tonumber(L, 2);

            Action<bool> onComplete = null;
            if (LuaDLL.lua_isfunction(L, 3))
            {
                LuaDLL.lua_pushvalue(L, 3);
                // Stores the copied function in the registry for the delegate to fetch when the
                // rotation ends.
                int callbackRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);

                // isFinished true fetches, releases and calls the function once; false only
                // releases the reference.
                onComplete = delegate (bool isFinished)
                {
                    if (wLua.L == null)
                    {
                        return;
                    }

                    if (isFinished)
                    {
                        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                        LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                        if (LuaDLL.lua_isnil(L, -1))
                        {
                            LuaDLL.lua_pop(L, 1);
                            return;

                        }
                        // Calls a copy so the original stays below for popping or for the error
                        // message.
                        LuaDLL.lua_pushvalue(L, -1);
                        bool succeeded = wLua.L.PCallWithFunctionInfo(0, 0);
                        if (!succeeded)
                        {
                            LuaDLL.lua_pushvalue(L, -2);
                            string funcInfoCB = wLua.L.GetFunctionInfo();
                            string error = "@LoadCallBack:" + funcInfoCB + "@@@" + LuaDLL.lua_tostring(L, -1);
                            LuaDLL.lua_pop(L, 2);
                            Debug.LogError(error);
                        }
                        else
                        {
                            LuaDLL.lua_pop(L, 1);
                        }
                    }
                    else
                    {
                        // An unfinished rotation frees the registry slot without calling the
                        // function.
                        LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                    }
                    return;
                };
            }

            bool bBlockTimeScale = false;
            // The block flag at index 4 is read only when at least four arguments are present;
            // otherwise it stays false.
            if (LuaDLL.lua_gettop(L) >= 4)
            {
                bBlockTimeScale = LuaDLL.lua_toboolean(L, 4);
            }

            // The boolean result of MainCamera.SetDestRot is pushed back as the single Lua result.
            bool ret = MainCamera.SetDestRot(rot, (float)time, onComplete, bBlockTimeScale);
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
    }
}
