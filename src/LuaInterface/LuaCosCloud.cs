/*
 * Exposes QCloud.CosApi.Api.CosCloud to Lua as static LuaCSFunction callbacks. Each callback reads
 * its arguments from the Lua stack, calls the matching CosCloud member and pushes the result back.
 * Instance callbacks expect the CosCloud object in slot 1 and raise a Lua error when it cannot be
 * resolved; the three signature helpers and the constructor binding have no receiver and start
 * reading at slot 1. Register must run first: it collects the callbacks into a method table
 * published as the global mtCosCloud, and SetMtLink later reads that global back to build the
 * global CosCloud table through the Lua function createcstable. Upload results reach Lua either as
 * a returned string or, for UploadFile_WithSign, through a Lua function kept in the registry until
 * the upload's handler runs.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using QCloud.CosApi.Api;

namespace LuaInterface
{
    /// <summary>
    /// Holds only static callbacks and registration code, with no per-object state, so every call
    /// finds its target on the Lua stack.
    /// </summary>
    public class LuaCosCloud
    {
        //auto init begin
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Getter pattern shared by every get_ method below: resolve slot 1 to a CosCloud, push the
        /// property value and report one result to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_COSAPI_CGI_URL(IntPtr L)
        {
            // Funcs.GetObj resolves the Lua value in slot 1, and the as cast turns an object of
            // any other type into null, so a wrongly typed receiver takes the same error path as a
            // missing one.
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            // Slot 1 must hold the object, so Lua code has to call these with colon syntax, as in
            // c:get_COSAPI_CGI_URL(); with a dot call the first explicit argument lands in slot 1
            // instead.
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            LuaDLL.lua_pushstring(L, obj.COSAPI_CGI_URL);
            return 1;
        }
        /// <summary>
        /// Setter pattern used by each set_ method: slot 1 is the object, slot 2 the new value, and
        /// zero results are returned, so obj:set_COSAPI_CGI_URL(url) yields nothing in Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_COSAPI_CGI_URL(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            // The value in slot 2 goes through lua_tostring and is assigned as returned; its Lua
            // type is not checked first.
            obj.COSAPI_CGI_URL = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_PICAPI_CGI_URL(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            LuaDLL.lua_pushstring(L, obj.PICAPI_CGI_URL);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_PICAPI_CGI_URL(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            obj.PICAPI_CGI_URL = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_DETECTIONAPI_CGI_URL(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            LuaDLL.lua_pushstring(L, obj.DETECTIONAPI_CGI_URL);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_DETECTIONAPI_CGI_URL(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            obj.DETECTIONAPI_CGI_URL = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_SLICE_UPLOAD_FILE_SIZE(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            // Integer properties are pushed with lua_pushinteger, so Lua receives a number rather
            // than a string.
            LuaDLL.lua_pushinteger(L, obj.SLICE_UPLOAD_FILE_SIZE);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_SLICE_UPLOAD_FILE_SIZE(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            // Slot 2 is converted with lua_tointeger and cast to int to fit the property type; the
            // same conversion is used by every integer setter in this class.
            obj.SLICE_UPLOAD_FILE_SIZE = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_SIGN_EXPIRED_TIME(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            LuaDLL.lua_pushinteger(L, obj.SIGN_EXPIRED_TIME);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_SIGN_EXPIRED_TIME(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            obj.SIGN_EXPIRED_TIME = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_HTTP_TIMEOUT_TIME(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            LuaDLL.lua_pushinteger(L, obj.HTTP_TIMEOUT_TIME);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_HTTP_TIMEOUT_TIME(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            // HTTP_TIMEOUT_TIME and timeOut are separate properties, each with its own getter and
            // setter pair.
            obj.HTTP_TIMEOUT_TIME = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_appId(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            LuaDLL.lua_pushinteger(L, obj.appId);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_appId(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            obj.appId = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_secretId(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            LuaDLL.lua_pushstring(L, obj.secretId);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_secretId(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            // Both secret strings cross the boundary unchanged in either direction; nothing here
            // transforms them.
            obj.secretId = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_secretKey(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            LuaDLL.lua_pushstring(L, obj.secretKey);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_secretKey(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            obj.secretKey = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_timeOut(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            LuaDLL.lua_pushinteger(L, obj.timeOut);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_timeOut(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            obj.timeOut = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// Static helper with no receiver: slots 1 to 5 are id, bucket name, upload path, expiry
        /// and url, forwarded to the static CosCloud.GetSignature, whose string is the single
        /// result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetSignature(IntPtr L)
        {
            int _id = 0;
            _id = (int)LuaDLL.lua_tointeger(L, 1);
            string _bucketName = null;
            _bucketName = LuaDLL.lua_tostring(L, 2);
            string _uploadPath = null;
            _uploadPath = LuaDLL.lua_tostring(L, 3);
            Int64 _expiredTime = 0;
            // The expiry is read as a Lua number and cast to Int64, which truncates toward zero:
            // 3600.7 becomes 3600.
            _expiredTime = (Int64)LuaDLL.lua_tonumber(L, 4);
            string _url = null;
            _url = LuaDLL.lua_tostring(L, 5);
            string __result = QCloud.CosApi.Api.CosCloud.GetSignature(_id, _bucketName, _uploadPath, _expiredTime, _url);
            LuaDLL.lua_pushstring(L, __result);
            return 1;
        }
        /// <summary>
        /// Same slot layout as GetSignature, except that slot 4 is a string passed as bizAttr
        /// instead of an expiry number.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetSignatureOnce(IntPtr L)
        {
            int _id = 0;
            _id = (int)LuaDLL.lua_tointeger(L, 1);
            string _bucketName = null;
            _bucketName = LuaDLL.lua_tostring(L, 2);
            string _uploadPath = null;
            _uploadPath = LuaDLL.lua_tostring(L, 3);
            string _bizAttr = null;
            _bizAttr = LuaDLL.lua_tostring(L, 4);
            string _url = null;
            _url = LuaDLL.lua_tostring(L, 5);
            string __result = QCloud.CosApi.Api.CosCloud.GetSignatureOnce(_id, _bucketName, _uploadPath, _bizAttr, _url);
            LuaDLL.lua_pushstring(L, __result);
            return 1;
        }
        /// <summary>
        /// Same slot layout and Int64 expiry conversion as GetSignature, forwarded to the static
        /// GetDetectionSignature.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetDetectionSignature(IntPtr L)
        {
            int _id = 0;
            _id = (int)LuaDLL.lua_tointeger(L, 1);
            string _bucketName = null;
            _bucketName = LuaDLL.lua_tostring(L, 2);
            string _uploadPath = null;
            _uploadPath = LuaDLL.lua_tostring(L, 3);
            Int64 _expiredTime = 0;
            _expiredTime = (Int64)LuaDLL.lua_tonumber(L, 4);
            string _url = null;
            _url = LuaDLL.lua_tostring(L, 5);
            string __result = QCloud.CosApi.Api.CosCloud.GetDetectionSignature(_id, _bucketName, _uploadPath, _expiredTime, _url);
            LuaDLL.lua_pushstring(L, __result);
            return 1;
        }
        /// <summary>
        /// Slots 2 to 4 are remote source file, destination path and local file path, followed by
        /// an optional trailing options table; the upload's string result is returned to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int UploadFile(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            string _remoteSrcFile = null;
            _remoteSrcFile = LuaDLL.lua_tostring(L, 2);
            string _dstPath = null;
            _dstPath = LuaDLL.lua_tostring(L, 3);
            string _localFilePath = null;
            _localFilePath = LuaDLL.lua_tostring(L, 4);
            Dictionary<string,string> _optParams = null;
			// Unlike UploadFile_WithSign, the options passed on here are a non-null dictionary,
			// empty when no table is given.
			_optParams = new Dictionary<string,string>();
			// The options table is read from whatever is on top of the stack, so it must be the
			// last argument passed from Lua. If it is omitted, no options are read.
			int index5 = LuaDLL.lua_gettop(L);
			// lua_next needs a nil key on the stack to start a traversal from the first entry.
			LuaDLL.lua_pushnil(L);
			// The istable test only matters on the first pass: if the top value is not a table the
			// loop never runs. Each successful lua_next pushes a key and a value, and 0 means
			// every entry has been visited; {a="1", b="2"} yields two dictionary entries.
			while(LuaDLL.lua_istable(L,index5) && LuaDLL.lua_next(L,index5) != 0) {
				string key = LuaDLL.lua_tostring(L,-2);
				string value = LuaDLL.lua_tostring(L,-1);
				// Indexer assignment rather than Add, so two keys that convert to the same string,
				// such as the number 1 and the string "1", overwrite each other instead of
				// throwing.
				_optParams[key] = value;
				// Pops only the value so the key stays on top for the next lua_next call; lua_next
				// needs that key to find the following entry.
				LuaDLL.lua_pop(L,1);
			}
            string __result = obj.UploadFile(_remoteSrcFile, _dstPath, _localFilePath, _optParams);
            LuaDLL.lua_pushstring(L, __result);
            return 1;
        }
        /// <summary>
        /// Slots 2 to 4 are the path to query, the bucket name and a signature string supplied by
        /// the caller; nothing here computes the signature.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetFolderStat_WithSign(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            string _getStatPath = null;
            _getStatPath = LuaDLL.lua_tostring(L, 2);
            string _bucketName = null;
            _bucketName = LuaDLL.lua_tostring(L, 3);
            string _sign = null;
            _sign = LuaDLL.lua_tostring(L, 4);
            string __result = obj.GetFolderStat_WithSign(_getStatPath, _bucketName, _sign);
            LuaDLL.lua_pushstring(L, __result);
            return 1;
        }
        /// <summary>
        /// Same slot layout as GetFolderStat_WithSign, forwarded to GetFileStat_WithSign.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetFileStat_WithSign(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            string _getStatPath = null;
            _getStatPath = LuaDLL.lua_tostring(L, 2);
            string _bucketName = null;
            _bucketName = LuaDLL.lua_tostring(L, 3);
            string _sign = null;
            _sign = LuaDLL.lua_tostring(L, 4);
            string __result = obj.GetFileStat_WithSign(_getStatPath, _bucketName, _sign);
            LuaDLL.lua_pushstring(L, __result);
            return 1;
        }
        /// <summary>
        /// Same layout as GetFolderStat_WithSign plus an optional options table after the
        /// signature.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetFolderList_WithSign(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            string _folderPath = null;
            _folderPath = LuaDLL.lua_tostring(L, 2);
            string _bucketName = null;
            _bucketName = LuaDLL.lua_tostring(L, 3);
            string _sign = null;
            _sign = LuaDLL.lua_tostring(L, 4);
            Dictionary<string,string> _optDict = null;
			_optDict = new Dictionary<string,string>();
			// With obj:GetFolderList_WithSign(path, bucket, sign, {k="v"}) the top is slot 5, the
			// table; without it the top is the signature string in slot 4, the loop is skipped and
			// the dictionary stays empty.
			int index6 = LuaDLL.lua_gettop(L);
			LuaDLL.lua_pushnil(L);
			while(LuaDLL.lua_istable(L,index6) && LuaDLL.lua_next(L,index6) != 0) {
				string key = LuaDLL.lua_tostring(L,-2);
				string value = LuaDLL.lua_tostring(L,-1);
				_optDict[key] = value;
				LuaDLL.lua_pop(L,1);
			}
            string __result = obj.GetFolderList_WithSign(_folderPath, _bucketName, _sign, _optDict);
            LuaDLL.lua_pushstring(L, __result);
            return 1;
        }
        /// <summary>
        /// Slots 2 to 4 are the local file path, the bucket name and the detection signature,
        /// passed straight to Detection_WithDetectSign.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int Detection_WithDetectSign(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            string _localFilePath = null;
            _localFilePath = LuaDLL.lua_tostring(L, 2);
            string _bucketName = null;
            _bucketName = LuaDLL.lua_tostring(L, 3);
            string _detectSign = null;
            _detectSign = LuaDLL.lua_tostring(L, 4);
            string __result = obj.Detection_WithDetectSign(_localFilePath, _bucketName, _detectSign);
            LuaDLL.lua_pushstring(L, __result);
            return 1;
        }
        /// <summary>
        /// Slot 2 is the bucket name, slot 3 an array-style table of URLs copied into a string
        /// array in index order, and slot 4 the detection signature.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int DetectionUrl_WithDetectSign(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            string _bucketName = null;
            _bucketName = LuaDLL.lua_tostring(L, 2);
            string[] _fileurls = null;
			List<string> list3 = new List<string>();
			string str3;
			// Only integer keys 1 to lua_objlen are visited, so string keys in the table are
			// ignored; for {"u1","u2"} the length is 2 and keys 1 and 2 are read.
			int length3 = LuaDLL.lua_objlen(L,3);
			for(int i3=0;i3<length3;i3++) {
				str3 = null;
				// Lua arrays start at 1, so the zero-based counter is shifted by one before
				// lua_gettable replaces the pushed key with the element.
				LuaDLL.lua_pushinteger(L,i3+1);
				LuaDLL.lua_gettable(L,3);
				str3 = LuaDLL.lua_tostring(L,-1);
				// Popping the element returns the stack to its height before the push, so every
				// iteration reads its element at -1 from the same starting point.
				LuaDLL.lua_pop(L,1);
				list3.Add(str3);
			}
			_fileurls = list3.ToArray();
            string _detectSign = null;
            // The signature in slot 4 is read after the table, but absolute slot numbers make the
            // order of these reads irrelevant.
            _detectSign = LuaDLL.lua_tostring(L, 4);
            string __result = obj.DetectionUrl_WithDetectSign(_bucketName, _fileurls, _detectSign);
            LuaDLL.lua_pushstring(L, __result);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int CosCloud(IntPtr L)
        {
            int _appId = 0;
            _appId = (int)LuaDLL.lua_tointeger(L, 1);
            string _secretId = null;
            _secretId = LuaDLL.lua_tostring(L, 2);
            string _secretKey = null;
            _secretKey = LuaDLL.lua_tostring(L, 3);
            int _timeOut = 0;
            _timeOut = (int)LuaDLL.lua_tointeger(L, 4);
            QCloud.CosApi.Api.CosCloud __result = new QCloud.CosApi.Api.CosCloud(_appId, _secretId, _secretKey, _timeOut);
            LuaStatic.addGameObject2Lua(L, __result, "CosCloud");
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
          QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L,1) as QCloud.CosApi.Api.CosCloud;
          if(obj==null)
          {
              LuaStatic.traceback(L,"nullobj call");
              LuaDLL.lua_error(L);
              return 1;
          };
          Dictionary<object, bool> _processedTab = new Dictionary<object, bool>();
          LuaDLL.lua_newtable(L);
          LuaDump.DumpValue(L, obj, "CosCloud", 0, _processedTab);
          return 1;
        }
		//auto init end
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            // Each push and setfield pair leaves the method table back at -1, so -2 in every
            // setfield addresses that table.
            LuaDLL.lua_pushstdcallcfunction(L, get_COSAPI_CGI_URL);
            LuaDLL.lua_setfield(L, -2, "get_COSAPI_CGI_URL");
            LuaDLL.lua_pushstdcallcfunction(L, set_COSAPI_CGI_URL);
            LuaDLL.lua_setfield(L, -2, "set_COSAPI_CGI_URL");
            LuaDLL.lua_pushstdcallcfunction(L, get_PICAPI_CGI_URL);
            LuaDLL.lua_setfield(L, -2, "get_PICAPI_CGI_URL");
            LuaDLL.lua_pushstdcallcfunction(L, set_PICAPI_CGI_URL);
            LuaDLL.lua_setfield(L, -2, "set_PICAPI_CGI_URL");
            LuaDLL.lua_pushstdcallcfunction(L, get_DETECTIONAPI_CGI_URL);
            LuaDLL.lua_setfield(L, -2, "get_DETECTIONAPI_CGI_URL");
            LuaDLL.lua_pushstdcallcfunction(L, set_DETECTIONAPI_CGI_URL);
            LuaDLL.lua_setfield(L, -2, "set_DETECTIONAPI_CGI_URL");
            LuaDLL.lua_pushstdcallcfunction(L, get_SLICE_UPLOAD_FILE_SIZE);
            LuaDLL.lua_setfield(L, -2, "get_SLICE_UPLOAD_FILE_SIZE");
            LuaDLL.lua_pushstdcallcfunction(L, set_SLICE_UPLOAD_FILE_SIZE);
            LuaDLL.lua_setfield(L, -2, "set_SLICE_UPLOAD_FILE_SIZE");
            LuaDLL.lua_pushstdcallcfunction(L, get_SIGN_EXPIRED_TIME);
            LuaDLL.lua_setfield(L, -2, "get_SIGN_EXPIRED_TIME");
            LuaDLL.lua_pushstdcallcfunction(L, set_SIGN_EXPIRED_TIME);
            LuaDLL.lua_setfield(L, -2, "set_SIGN_EXPIRED_TIME");
            LuaDLL.lua_pushstdcallcfunction(L, get_HTTP_TIMEOUT_TIME);
            LuaDLL.lua_setfield(L, -2, "get_HTTP_TIMEOUT_TIME");
            LuaDLL.lua_pushstdcallcfunction(L, set_HTTP_TIMEOUT_TIME);
            LuaDLL.lua_setfield(L, -2, "set_HTTP_TIMEOUT_TIME");
            LuaDLL.lua_pushstdcallcfunction(L, get_appId);
            LuaDLL.lua_setfield(L, -2, "get_appId");
            LuaDLL.lua_pushstdcallcfunction(L, set_appId);
            LuaDLL.lua_setfield(L, -2, "set_appId");
            LuaDLL.lua_pushstdcallcfunction(L, get_secretId);
            LuaDLL.lua_setfield(L, -2, "get_secretId");
            LuaDLL.lua_pushstdcallcfunction(L, set_secretId);
            LuaDLL.lua_setfield(L, -2, "set_secretId");
            LuaDLL.lua_pushstdcallcfunction(L, get_secretKey);
            LuaDLL.lua_setfield(L, -2, "get_secretKey");
            LuaDLL.lua_pushstdcallcfunction(L, set_secretKey);
            LuaDLL.lua_setfield(L, -2, "set_secretKey");
            LuaDLL.lua_pushstdcallcfunction(L, get_timeOut);
            LuaDLL.lua_setfield(L, -2, "get_timeOut");
            LuaDLL.lua_pushstdcallcfunction(L, set_timeOut);
            LuaDLL.lua_setfield(L, -2, "set_timeOut");
            LuaDLL.lua_pushstdcallcfunction(L, GetSignature);
            LuaDLL.lua_setfield(L, -2, "GetSignature");
            LuaDLL.lua_pushstdcallcfunction(L, GetSignatureOnce);
            LuaDLL.lua_setfield(L, -2, "GetSignatureOnce");
            LuaDLL.lua_pushstdcallcfunction(L, GetDetectionSignature);
            LuaDLL.lua_setfield(L, -2, "GetDetectionSignature");
            LuaDLL.lua_pushstdcallcfunction(L, UploadFile);
            LuaDLL.lua_setfield(L, -2, "UploadFile");
            LuaDLL.lua_pushstdcallcfunction(L, GetFolderStat_WithSign);
            LuaDLL.lua_setfield(L, -2, "GetFolderStat_WithSign");
            LuaDLL.lua_pushstdcallcfunction(L, GetFileStat_WithSign);
            LuaDLL.lua_setfield(L, -2, "GetFileStat_WithSign");
            LuaDLL.lua_pushstdcallcfunction(L, GetFolderList_WithSign);
            LuaDLL.lua_setfield(L, -2, "GetFolderList_WithSign");
            LuaDLL.lua_pushstdcallcfunction(L, Detection_WithDetectSign);
            LuaDLL.lua_setfield(L, -2, "Detection_WithDetectSign");
            LuaDLL.lua_pushstdcallcfunction(L, DetectionUrl_WithDetectSign);
            LuaDLL.lua_setfield(L, -2, "DetectionUrl_WithDetectSign");
            LuaDLL.lua_pushstdcallcfunction(L, CosCloud);
            LuaDLL.lua_setfield(L, -2, "CosCloud");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

			// UploadFile_WithSign is added to the same method table after the other entries, so
			// Lua reaches it like any other method.
			LuaDLL.lua_pushstdcallcfunction(L, UploadFile_WithSign);
            LuaDLL.lua_setfield(L, -2, "UploadFile_WithSign");
            
            // The stack holds only the method table; the copy is consumed by setglobal, so
            // mtCosCloud and the table left on the stack are the same table.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCosCloud");
            // A second table gets __index set to the method table and becomes mtpCosCloud, so any
            // value whose metatable is mtpCosCloud finds these callbacks by name.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpCosCloud");
            // Pops the method table so Register leaves the stack at the height it started with.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Stack after this call is [mtCosCloud]; Register must already have set the global.
            LuaDLL.lua_getglobal(L, "mtCosCloud");
            // This table receives name, __gc and __towatch, and at the end becomes the global
            // CosCloud.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "CosCloud");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack is now [mtCosCloud, named table, empty table], and createcstable is pushed on
            // top of them.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
			// Each pushvalue -4 reaches three slots below the growing top, so the three pushes
			// copy mtCosCloud, then the named table, then the empty table, producing
			// createcstable(mtCosCloud, named table, empty table).
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pushvalue(L,-4);
            // With 0 results requested, the function and its three arguments are removed on
            // success, leaving [mtCosCloud, named table, empty table].
            LuaDLL.lua_pcall(L, 3, 0, 0);

            // Pops the empty table and makes it the metatable of the named table at -2.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops the named table into the global CosCloud; the final pop removes mtCosCloud.
            LuaDLL.lua_setglobal(L, "CosCloud");
            LuaDLL.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Upload with a Lua completion callback: slots 2 to 5 are remote source, destination path,
        /// local path and signature, slot 6 must be a function, and an options table may follow as
        /// the last argument.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int UploadFile_WithSign(IntPtr L)
        {
            QCloud.CosApi.Api.CosCloud obj = Funcs.GetObj(L, 1) as QCloud.CosApi.Api.CosCloud;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            };
            string _remoteSrcFile = LuaDLL.lua_tostring(L, 2);
			string _dstPath = LuaDLL.lua_tostring(L, 3);
			string _localFilePath = LuaDLL.lua_tostring(L, 4);
			string sign = LuaDLL.lua_tostring(L, 5);
			
			// Any non-function in slot 6, including nil, raises a Lua error with this message
			// before anything is stored.
			if(!LuaDLL.lua_isfunction( L,6))
			{
				LuaDLL.lua_pushstring( L, "UploadFile_WithSign: #6 param must be function" );
				LuaDLL.lua_error(L);
				return 0;
			}
			// A copy of the function is pushed for LuaStatic.lua_ref, which records it in the
			// registry as callbackRef so the delegate can fetch it after this call returns.
			LuaDLL.lua_pushvalue( L, 6);
			int callbackRef = LuaStatic.lua_ref( L, LuaIndexes.LUA_REGISTRYINDEX, 3);
			
			// optDict stays null when no table is found or the table is empty, so the upload then
			// receives null rather than an empty dictionary.
			Dictionary<string,string> optDict = null;
			// Whatever sits on top of the stack is tested as the options table; any non-table
			// value there skips the loop.
			int index = LuaDLL.lua_gettop(L);
			LuaDLL.lua_pushnil(L);
			
			while(LuaDLL.lua_istable(L,index) && LuaDLL.lua_next(L,index) != 0) {
				string key = LuaDLL.lua_tostring(L,-2);
				string value = LuaDLL.lua_tostring(L,-1);
				if(optDict == null)
				{
					optDict = new Dictionary<string,string>();
				}
				optDict[key] = value;
				LuaDLL.lua_pop(L,1);
			}
			
			// The delegate captures callbackRef rather than the Lua function itself, and looks the
			// function up only when it runs.
			QCloud.CosApi.Common.PostHandler cb = delegate(string ret) 
			{
				// Replaces the captured state pointer with wLua.L.L before touching the stack, so
				// the callback works on that state rather than the one passed to this call.
				L = wLua.L.L;
				LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
				// The registry slot is released as soon as its value is on the stack, so the
				// reference is not kept after the first run.
				LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
				// If the registry entry resolves to nil, the fetched value is popped so the stack
				// is left as it was found.
				if(LuaDLL.lua_isnoneornil(L,-1))
				{
					LuaDLL.lua_pop(L,1);
				}
				else
				{
					// ret becomes the callback's only argument; PCall(1,0) calls the function with
					// it and discards any results.
					LuaDLL.lua_pushstring(L, ret );
					wLua.L.PCall(1,0);
				}
			};
			
            // cb and optDict are handed over here, and the result string passed to cb reaches Lua
            // through the callback, not through this function's return value.
            obj.UploadFile_WithSign(_remoteSrcFile, _dstPath, _localFilePath, sign, cb, optDict);
            
			// true is pushed regardless of what UploadFile_WithSign does, so Lua code should take
			// the upload's result from the callback.
			LuaDLL.lua_pushboolean(L,true);
			return 1;
        }
    }
}
