/*
 * Holds shared state and helpers for the Lua bindings. objs maps the address of each bound
 * userdata to its C# object: addGameObject2Lua fills it, GetSelfFromLua and GetObj read it, and
 * GameObjectGC or removeGameObjectFrameCache remove entries; Luar_mover uses the same dictionary.
 * The MonoPInvokeCallback methods are pushed into Lua by LuaState and by the binding classes. They
 * replace print, warn, pcall, loadfile and dofile, and add a module loader rooted at BaseDir. The
 * remaining methods convert Unity vectors and rects to and from Lua tables, and search or edit
 * GameObject hierarchies by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace LuaInterface
{
    public class LuaStatic
    {
        /// <summary>
        /// Keys are userdata addresses taken with ToInt64. Values are strong references, so a bound
        /// object stays reachable until its entry is removed.
        /// </summary>
        public static readonly Dictionary<long, object> objs = new Dictionary<long, object>();

        public static string CLONE_NAME = "(Clone)";

        /// <summary>
        /// Root folder that loader joins module paths onto. It must be set before require reaches
        /// the loader, because Path.Combine throws on null.
        /// </summary>
        static private string m_strBaseDir;
        static public string BaseDir
        {
            get { return m_strBaseDir; }
            set { m_strBaseDir = value; }
        }

        /// <summary>
        /// Lua takes a byte length, so the string is first encoded to UTF-8; "é" counts as 2 bytes.
        /// A zero result means the compiled chunk is on the stack; otherwise the error message is.
        /// </summary>
        public static int loadbuffer(IntPtr luaState, string buff, string name)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(buff);
            return LuaDLL.luaL_loadbuffer(luaState, bytes, bytes.Length, name);
        }

        /// <summary>
        /// Reads the message Lua left on top of the stack and throws it as a LuaException from
        /// inside the panic call.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int panic(IntPtr L)
        {
            string reason = String.Format(
              "unprotected error in call to Lua API ({0})", LuaDLL.lua_tostring(L, -1));
            throw new LuaException(reason);
        }

        
        /// <summary>
        /// Message handler used through LuaState.errorFuncRef. It returns whatever ends up on top:
        /// the unchanged message when it is not a string or when debug.traceback is missing,
        /// otherwise the traceback text built from the message.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int errorFunc_traceback(IntPtr L)
        {
            if (!LuaDLL.lua_isstring(L, 1))  /* 'message' not a string? */
                return 1;  /* keep it intact */
            LuaDLL.lua_getfield(L, LuaIndexes.LUA_GLOBALSINDEX, "debug"); 
            if (!LuaDLL.lua_istable(L, -1))
            {
                LuaDLL.lua_pop(L, 1);
                return 1;
            }
            LuaDLL.lua_getfield(L, -1, "traceback"); 
            if (!LuaDLL.lua_isfunction(L, -1))
            {
                LuaDLL.lua_pop(L, 2);
                return 1;
            }
            LuaDLL.lua_pushvalue(L, 1);  /* pass error message */
            LuaDLL.lua_pushinteger(L, 2);  /* skip this function and traceback */
            LuaDLL.lua_call(L, 2, 1);  /* call debug.traceback */
            return 1;
        }

        /// <summary>
        /// Looks up the object bound to the userdata at index. On a miss it pushes a traceback and
        /// raises it as a Lua error. If the object found has another type, the cast throws
        /// InvalidCastException.
        /// </summary>
        static public T GetSelfFromLua<T>(IntPtr L, int index)
        {
            IntPtr ptr = LuaDLL.lua_touserdata(L, index);
            T obj = default(T);
            object objRef = null;
            if (objs.TryGetValue(ptr.ToInt64(), out objRef))
            {
                obj = (T)objRef;
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
            }
            return obj;
        }

        /// <summary>
        /// Builds the same text as traceback, but returns it as a string and restores the stack to
        /// oldTop, discarding both the debug table and the result. Level 1 starts at the running
        /// function.
        /// </summary>
        static public string GetTraceBack(IntPtr L, string err = "Lua traceback:")
        {
            int oldTop = LuaDLL.lua_gettop(L);
            LuaDLL.lua_checkstack(L, 3);
            LuaDLL.lua_getglobal(L, "debug");
            LuaDLL.lua_getfield(L, -1, "traceback");
            LuaDLL.lua_pushstring(L, err);
            LuaDLL.lua_pushnumber(L, 1);
            LuaDLL.lua_call(L, 2, 1);
            string ret = LuaDLL.lua_tostring(L, -1);
            LuaDLL.lua_settop(L, oldTop);
            return ret;
        }

        /// <summary>
        /// Leaves the traceback string on the stack, with the debug table removed, and returns 1 as
        /// the count of pushed values. A callback can therefore return it directly or pass it to
        /// lua_error.
        /// </summary>
        static public int traceback(IntPtr L, string err = "Lua traceback:")
        {
            LuaDLL.lua_getglobal(L, "debug");
            LuaDLL.lua_getfield(L, -1, "traceback");
            LuaDLL.lua_remove(L, -2);
            LuaDLL.lua_pushstring(L, err);
            LuaDLL.lua_pushnumber(L, 1);
            LuaDLL.lua_call(L, 2, 1);
            return 1;
        }

        /// <summary>
        /// tostring is pushed once, at index n+1, and copied before each call because lua_call
        /// consumes the function. Arguments are joined with tabs, so print(1, nil, "a") logs "LUA:
        /// 1\tnil\ta". A null conversion is logged as an error and adds nothing, but the tab after
        /// it is still added. The method returns 0, so Lua sees no results.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int print(IntPtr L)
        {
            //no usage in release environment
            if (!EntryPoint.Instance.EnableLuaPrint) return 0;
            
            int n = LuaDLL.lua_gettop(L);
            string s = string.Empty;
            LuaDLL.lua_getglobal(L, "tostring");
            for (int i = 1; i <= n; i++)
            {
                LuaDLL.lua_pushvalue(L, -1);
                LuaDLL.lua_pushvalue(L, i);
                LuaDLL.lua_call(L, 1, 1);
                string val = LuaDLL.lua_tostring(L, -1);
                                
                if (val == null)
                {
                    UnityEngine.Debug.LogError("lua print return null....  *******************************");
                }
                else
                {
                    s += val;
                }
                if (i < n)
                {
                    s += "\t";
                }
                LuaDLL.lua_pop(L, 1);
            }
            Debug.Log("LUA: " + s);
            return 0;
        }

        /// <summary>
        /// Replaces Lua's pcall and runs without a message handler. For f returning 10 and 20: [f,
        /// 1, 2] becomes [10, 20] after the call, argn2 is 2, pushing and inserting true gives
        /// [true, 10, 20], and 3 is returned. On error, [msg] becomes [false, msg].
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int pcall(IntPtr L)
        {
            int argn = LuaDLL.lua_gettop(L);
            int status = LuaDLL.lua_pcall(L, argn - 1, -1, 0);
            int argn2 = LuaDLL.lua_gettop(L);
            LuaDLL.lua_pushboolean(L, (status == 0));
            LuaDLL.lua_insert(L, 1);
            return argn2 + 1;
        }

        /// <summary>
        /// Same joining as print, but logged as a warning. Output is skipped only when
        /// EntryPoint.Instance exists and disables printing, so it still logs when there is no
        /// instance.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int warn(IntPtr L)
        {
            //no usage in release environment
            if (EntryPoint.Instance && !EntryPoint.Instance.EnableLuaPrint) return 0;

            int n = LuaDLL.lua_gettop(L);
            string s = string.Empty;
            LuaDLL.lua_getglobal(L, "tostring");
            for (int i = 1; i <= n; i++)
            {
                LuaDLL.lua_pushvalue(L, -1);
                LuaDLL.lua_pushvalue(L, i);
                LuaDLL.lua_call(L, 1, 1);
                string val = LuaDLL.lua_tostring(L, -1);

                if (val == null)
                {
                    UnityEngine.Debug.LogError("lua warn return null....  *******************************");
                }
                else
                {
                    s += val;
                }
                if (i < n)
                {
                    s += "\t";
                }
                LuaDLL.lua_pop(L, 1);
            }
            Debug.LogWarning("LUA: " + s);
            return 0;
        }

        /// <summary>
        /// The module name "Types.Vector2" becomes "Types/Vector2.lua" under BaseDir. The loader
        /// returns one value: the compiled chunk, or a message string when the file cannot be read,
        /// which require records before trying the next loader. The "@" prefix makes Lua treat the
        /// chunk name as a file name in messages. The native buffer is released in finally on every
        /// path, even while it is still IntPtr.Zero.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int loader(IntPtr L)
        {
            string fileName = string.Empty;
            fileName = LuaDLL.lua_tostring(L, 1);
            fileName = fileName.Replace('.', '/');
            fileName += ".lua";

            IntPtr buff = IntPtr.Zero;
            string filepath = Path.Combine(m_strBaseDir, fileName);
            try
            {
                int buflen = 0;
                bool fok = AFileWrapper.af_ReadFileAllBytes(filepath, out buff, out buflen);
                if (!fok)
                {
                    LuaDLL.lua_pushstring(L, "loader failed to read file with path: " + filepath);
                    return 1;
                }
                LuaDLL.luaL_loadbufferPtr(L, buff, buflen, "@" + fileName);

                return 1;
            }
            finally
            {
                AFileWrapper.exp_af_ReleaseFileBuffer(buff);
            }
        }

        /// <summary>
        /// Uses the string on top of the stack as the path exactly as given, without BaseDir. On
        /// success it returns 0 with the chunk pushed. On failure it pushes a message and returns a
        /// nonzero value: 3 for an unreadable file, otherwise the status from luaL_loadbufferPtr.
        /// </summary>
        private static int loadfileFromAssetsPath(IntPtr L, out string filePath)
        {
            IntPtr buff = IntPtr.Zero;
            try
            {
                string fileName = LuaDLL.lua_tostring(L, -1);
                filePath = fileName;
                int buflen = 0;

                bool fok = AFileWrapper.af_ReadFileAllBytes(filePath, out buff, out buflen);
                if (!fok)
                {
                    LuaDLL.lua_pushstring(L, "loadfileFromAssetsPath failed to read file with path: " + filePath);
                    return 3;
                }
                return LuaDLL.luaL_loadbufferPtr(L, buff, buflen, "@" + fileName);
            }
            finally
            {
                AFileWrapper.exp_af_ReleaseFileBuffer(buff);
            }
        }

        /// <summary>
        /// Example dofile("a.lua", 7): [p, 7] is copied to [p, 7, p], loading gives [p, 7, p,
        /// chunk], replace(1) gives [chunk, 7, p], and the pop leaves [chunk, 7]. The chunk then
        /// runs with 7 as its argument, and all its results are returned. A load failure is raised
        /// as a Lua error carrying the load message.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int dofile(IntPtr L)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n == 0)
            {
                LuaDLL.lua_pushstring(L, "1 param expected, got 0");
                LuaDLL.lua_error(L);
                return 0;
            }

            LuaDLL.lua_pushvalue(L, 1);
            string path;
            bool bRet = loadfileFromAssetsPath(L, out path) == 0;
            if (!bRet)
            {
                LuaDLL.lua_error(L);
                return 0;
            }

            LuaDLL.lua_replace(L, 1);      // use loaded chunk as function
            LuaDLL.lua_pop(L, 1);          // pop filename
            LuaDLL.lua_call(L, n - 1, -1); // call function
            return (LuaDLL.lua_gettop(L));  // return all results
        }

        /// <summary>
        /// On success the chunk is returned. On failure the stack holds [..., msg]; pushing nil and
        /// a copy of msg returns the pair nil, msg.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int loadfile(IntPtr L)
        {
            string path;
            if (loadfileFromAssetsPath(L, out path) == 0)
            {
                return 1;
            }

            LuaDLL.lua_pushnil(L);
            LuaDLL.lua_pushvalue(L, -2);
            return 2;
        }

        /// <summary>
        /// "." means obj itself and ".." its parent, or null when there is none. Otherwise the
        /// search is depth-first in child order, and each child's name is tested before its
        /// subtree. When recursing, the subtrees of children whose names end in "(Clone)" (any
        /// case) are skipped, although such a child can still match by name.
        /// </summary>
        static public GameObject FindChildDirect_NotClone(GameObject obj, string childname, bool recursive)
        {
            if (childname == ".")
                return obj;
            if (childname == "..")
            {
                Transform tparent = obj.transform.parent;
                return (tparent != null) ? tparent.gameObject : null;
            }

            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform t = obj.transform.GetChild(i);
                GameObject go = t.gameObject;


                if (go.name == childname)
                {
                    return go;
                }

                if (recursive)
                {
                    if (go.name.EndsWith(CLONE_NAME, StringComparison.OrdinalIgnoreCase))
                        continue;

                    GameObject result = FindChildDirect_NotClone(go, childname, recursive);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// childname2 is an alternative name, switched off when it is empty. The pre-order search
        /// returns the first hit, so a match deep under an earlier sibling wins over a later direct
        /// child: with children A (holding X) and X, searching for "X" returns the one under A.
        /// </summary>
        static public GameObject FindChildDirect(GameObject obj, string childname, string childname2, bool recursive)
        {
            if (childname == ".")
                return obj;
            if (childname == "..")
            {
                Transform tparent = obj.transform.parent;
                return (tparent != null) ? tparent.gameObject : null;
            }

            bool findSecond = childname2 != string.Empty;
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform t = obj.transform.GetChild(i);
                GameObject go = t.gameObject;
                
                if (go.name == childname ||
                    (findSecond && go.name == childname2))
                {
                    return go;
                }

                if (recursive)
                {
                    GameObject result = FindChildDirect(go, childname, childname2, recursive);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// The prefix test ignores case and has no "." or ".." handling. An empty prefix matches
        /// the first child.
        /// </summary>
        static public GameObject FindChildByPrefix(GameObject obj, string childprefixname, bool recursive)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform t = obj.transform.GetChild(i);
                GameObject go = t.gameObject;

                if (go.name.StartsWith(childprefixname, StringComparison.OrdinalIgnoreCase))
                {
                    return go;
                }

                if (recursive)
                {
                    GameObject result = FindChildByPrefix(go, childprefixname, recursive);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Applies EnableAllPhyRelated_Recurse to the first direct child named rootBone. If there
        /// is none and obj has exactly one child whose name begins obj's own name, ignoring case
        /// (for example "Hero_01" with a single child "Hero"), that child becomes springGo and its
        /// children are searched instead. Mask bit 0x1 covers joints, colliders and rigidbodies;
        /// bit 0x2 covers spring components.
        /// </summary>
        static public void EnableAllPhyRelated(GameObject obj, string rootBone, int mask, bool bEnable, bool bRemoveComponet)
        {
            GameObject springGo = obj;

            bool findRootBone = false;
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform t = obj.transform.GetChild(i);
                GameObject go = t.gameObject;

                if (go.name == rootBone)
                {
                    EnableAllPhyRelated_Recurse(go, mask, bEnable, bRemoveComponet);
                    findRootBone = true;
                    break;
                }
            }

            //尝试查找内插的obj 关系为 本身，skeleton
            if (!findRootBone && obj.transform.childCount == 1)
            {
                Transform skeletonTransform = obj.transform.GetChild(0);
                if (obj.name.IndexOf(skeletonTransform.name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    springGo = skeletonTransform.gameObject;
                    for (int i = 0; i < springGo.transform.childCount; i++)
                    {
                        Transform t = springGo.transform.GetChild(i);
                        GameObject go = t.gameObject;

                        if (go.name == rootBone)
                        {
                            EnableAllPhyRelated_Recurse(go, mask, bEnable, bRemoveComponet);
                            findRootBone = true;
                            break;
                        }
                    }
                }                
            }

            // This step runs on springGo whether or not rootBone was found. In removal mode it
            // destroys both SpringManager and RandomWind; otherwise it only toggles SpringManager.
            if ((mask & 0x2) != 0)
            {
                if (bEnable == false && bRemoveComponet == true)
                {
                    Component comp = springGo.GetComponent("SpringManager");
                    if (comp != null)
                        GameObject.DestroyImmediate(comp, true);

                    Component ranwindcomp = springGo.GetComponent("RandomWind");
                    if (ranwindcomp != null)
                        GameObject.DestroyImmediate(ranwindcomp, true);
                }
                else
                {
                    Behaviour bh = springGo.GetComponent("SpringManager") as Behaviour;
                    if (bh != null)
                        bh.enabled = bEnable;
                }
            }
        }

        /// <summary>
        /// Components are removed only when bEnable is false and bRemoveComponet is true; every
        /// other combination toggles them. Components are looked up by type name strings, and all
        /// descendants are processed the same way.
        /// </summary>
        static public void EnableAllPhyRelated_Recurse(GameObject obj, int mask, bool bEnable, bool bRemoveComponet)
        {
            if (bEnable == false && bRemoveComponet == true)
            {
                if ((mask & 0x1) != 0)
                {
                    // Passing true to DestroyImmediate allows the removal even when the object is
                    // an asset.
                    Component comp = obj.GetComponent("CharacterJoint");
                    if (comp != null)
                        GameObject.DestroyImmediate(comp, true);

                    comp = obj.GetComponent("BoxCollider");
                    if (comp != null)
                        GameObject.DestroyImmediate(comp, true);

                    comp = obj.GetComponent("CapsuleCollider");
                    if (comp != null)
                        GameObject.DestroyImmediate(comp, true);
                }

                if ((mask & 0x2) != 0)
                {
                    Component comp = obj.GetComponent("SpringBone");
                    if (comp != null)
                        GameObject.DestroyImmediate(comp, true);
                    comp = obj.GetComponent("SpringCollider");
                    if (comp != null)
                        GameObject.DestroyImmediate(comp, true);
                }

                // CharacterJoint is destroyed above, before this Rigidbody, because Unity joints
                // require a Rigidbody on the same object. Any nonzero mask removes the Rigidbody:
                // mask 0x2 alone removes SpringBone, SpringCollider and Rigidbody but keeps the
                // colliders and joints.
                if (mask != 0)
                {
                    Component comp = obj.GetComponent("Rigidbody");
                    if (comp != null)
                        GameObject.DestroyImmediate(comp, true);
                }
            }
            else
            {
                if ((mask & 0x1) != 0)
                {
                    // Disabling makes the body kinematic and stops collision detection; enabling
                    // reverses both. In this branch only bit 0x1 touches the Rigidbody.
                    Rigidbody rb = obj.GetComponent("Rigidbody") as Rigidbody;
                    if (rb != null)
                    {
                        rb.isKinematic = !bEnable;
                        rb.detectCollisions = bEnable;
                    }

                    Collider bcollide = obj.GetComponent("BoxCollider") as Collider;
                    if (bcollide != null)
                    {
                        bcollide.enabled = bEnable;
                    }

                    Collider cCollide = obj.GetComponent("CapsuleCollider") as Collider;
                    if (cCollide != null)
                    {
                        cCollide.enabled = bEnable;
                    }
                }

                if ((mask & 0x2) != 0)
                {
                    Behaviour bh = obj.GetComponent("SpringBone") as Behaviour;
                    if (bh != null)
                    {
                        bh.enabled = bEnable;
                    }

                    bh = obj.GetComponent("SpringCollider") as Behaviour;
                    if (bh != null)
                        bh.enabled = bEnable;
                }
            }

            // recursion childs
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform t = obj.transform.GetChild(i);
                GameObject go = t.gameObject;

                EnableAllPhyRelated_Recurse(go, mask, bEnable, bRemoveComponet);
            }
        }

        /// <summary>
        /// using lua prefab object as root, the prefab name usually contains (Clone),
        /// should be skiped.
        /// </summary>
        static public GameObject FindChild_NotClone(GameObject obj, string childname)
        {
            // For the path "Panel/Btn/Label", "Panel" must be a direct child of obj and "Btn" a
            // direct child of Panel. "Label" is then searched at any depth under Btn, skipping
            // Clone subtrees. A leading "/" returns null.
            int pos = childname.IndexOf("/", StringComparison.OrdinalIgnoreCase);
            if (pos == -1)
            {
                return FindChildDirect_NotClone(obj, childname, true);
            }

            else if (pos == 0) // find from root, do not support now
            {
                return null;
            }
            else
            {
                string child = childname.Substring(0, pos);
                GameObject go = FindChildDirect_NotClone(obj, child, false);
                if (go == null)
                {
                    return null;
                }
                return FindChild_NotClone(go, childname.Substring(pos + 1));
            }
        }

        static public GameObject FindChild(GameObject obj, string childname)
        {
            // Follows the same path rules as FindChild_NotClone, but without skipping Clone
            // subtrees.
            int pos = childname.IndexOf("/", StringComparison.OrdinalIgnoreCase);
            if (pos == -1)
            {
                return FindChildDirect(obj, childname, string.Empty, true);
            }
            else if (pos == 0) // find from root, do not support now
            {
                return null;
            }
            else
            {
                string child = childname.Substring(0, pos);
                GameObject go = FindChildDirect(obj, child,string.Empty, false);
                if (go == null)
                {
                    return null;
                }
                return FindChild(go, childname.Substring(pos + 1));
            }
        }

        /// <summary>
        /// Sets obj's layer and, when allChildren is true, the layer of every descendant,
        /// depth-first.
        /// </summary>
        static unsafe public void SetLayer(GameObject obj, int layer, bool allChildren)
        {
            obj.layer = layer;
            if ( allChildren )
            {
                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    Transform t = obj.transform.GetChild(i);
                    GameObject go = t.gameObject;
                    SetLayer(go, layer, allChildren);
                }
            }
        }

        /// <summary>
        /// Static buffers reused by the Read methods. Since Vector3 is a struct, each return gives
        /// the caller a copy, so a later read does not change an earlier result.
        /// </summary>
        static public Vector3 readVecCache = new Vector3(0, 0, 0);
        /// <summary>
        /// Reads fields x, y and z of the table at index. Each value is popped before the next
        /// lua_getfield, so a negative index such as -1 still points at the table on every read.
        /// </summary>
        static public Vector3 ReadVector3FromLua(IntPtr L, int index)
        {
            LuaDLL.lua_getfield(L, index, "x");
            float x = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

            LuaDLL.lua_getfield(L, index, "y");
            float y = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

             LuaDLL.lua_getfield(L, index, "z");
            float z = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);
            readVecCache.x = x;
            readVecCache.y = y;
            readVecCache.z = z;
            return readVecCache;
        }

        /// <summary>
        /// Calls the global _Vector4Ctor_(x, y, z, w) with no message handler. One result is
        /// requested, so on success the new value is left on the stack, and on failure the error
        /// message is.
        /// </summary>
        public static void WriteVector4ToLua(IntPtr L, Vector4 v)
        {
            LuaDLL.lua_getglobal(L, "_Vector4Ctor_");
            LuaDLL.lua_pushnumber(L, v.x);
            LuaDLL.lua_pushnumber(L, v.y);
            LuaDLL.lua_pushnumber(L, v.z);
            LuaDLL.lua_pushnumber(L, v.w);
            LuaDLL.lua_pcall(L, 4, 1, 0);
        }

        static public Vector4 readVec4Cache = new Vector4(0, 0, 0, 0);
        /// <summary>
        /// Same pattern as ReadVector3FromLua, with a fourth field, w.
        /// </summary>
        static public Vector4 ReadVector4FromLua(IntPtr L, int index)
        {
            LuaDLL.lua_getfield(L, index, "x");
            float x = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

            LuaDLL.lua_getfield(L, index, "y");
            float y = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

            LuaDLL.lua_getfield(L, index, "z");
            float z = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

            LuaDLL.lua_getfield(L, index, "w");
            float w = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);
            readVec4Cache.x = x;
            readVec4Cache.y = y;
            readVec4Cache.z = z;
            readVec4Cache.w = w;
            return readVec4Cache;
        }

        /// <summary>
        /// Same as WriteVector4ToLua, but through _Vector3Ctor_ with three numbers.
        /// </summary>
        public static void WriteVector3ToLua(IntPtr L, Vector3 v)
        {
            LuaDLL.lua_getglobal(L, "_Vector3Ctor_");
            LuaDLL.lua_pushnumber(L, v.x);
            LuaDLL.lua_pushnumber(L, v.y);
            LuaDLL.lua_pushnumber(L, v.z);
            LuaDLL.lua_pcall(L, 3, 1, 0);
        }

        static public Vector2 readVec2Cache = new Vector2(0, 0);
        /// <summary>
        /// Reads x and y into the shared Vector2 buffer and returns a copy.
        /// </summary>
        static public Vector2 ReadVector2FromLua(IntPtr L, int index)
        {
            LuaDLL.lua_getfield(L, index, "x");
            float x = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

            LuaDLL.lua_getfield(L, index, "y");
            float y = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

            readVec2Cache.x = x;
            readVec2Cache.y = y;
            return readVec2Cache;
        }

        /// <summary>
        /// Calls _Vector2Ctor_(x, y), leaving the result or the error message on the stack.
        /// </summary>
        public static void WriteVector2ToLua(IntPtr L, Vector2 v)
        {
            LuaDLL.lua_getglobal(L, "_Vector2Ctor_");
            LuaDLL.lua_pushnumber(L, v.x);
            LuaDLL.lua_pushnumber(L, v.y);
            LuaDLL.lua_pcall(L, 2, 1, 0);
        }

        static public Rect readRectCache = new Rect(0, 0, 0, 0);
        /// <summary>
        /// Reads x, y, width and height, popping each value so that a negative index stays valid.
        /// </summary>
        static public Rect ReadRectFromLua(IntPtr L, int index)
        {
            LuaDLL.lua_getfield(L, index, "x");
            float x = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

            LuaDLL.lua_getfield(L, index, "y");
            float y = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

            LuaDLL.lua_getfield(L, index, "width");
            float width = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

            LuaDLL.lua_getfield(L, index, "height");
            float height = LuaDLL.lua_tofloat(L, -1);
            LuaDLL.lua_pop(L, 1);

            readRectCache.x = x;
            readRectCache.y = y;
            readRectCache.width = width;
            readRectCache.height = height;
            return readRectCache;
        }

        /// <summary>
        /// Calls _RectCtor_(x, y, width, height), leaving the result or the error message on the
        /// stack.
        /// </summary>
        public static void WriteRectToLua(IntPtr L, Rect v)
        {
            LuaDLL.lua_getglobal(L, "_RectCtor_");
            LuaDLL.lua_pushnumber(L, v.x);
            LuaDLL.lua_pushnumber(L, v.y);
            LuaDLL.lua_pushnumber(L, v.width);
            LuaDLL.lua_pushnumber(L, v.height);
            LuaDLL.lua_pcall(L, 4, 1, 0);
        }

        /// <summary>
        /// Checks obj first, then its descendants depth-first, and returns the first hit. Inactive
        /// objects are included.
        /// </summary>
        static public Component GetComponentInChildren(GameObject obj, string comname)
        {
            Component com = obj.GetComponent(comname);
            if (com != null)
                return com;
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform t = obj.transform.GetChild(i);
                GameObject go = t.gameObject;

                com = GetComponentInChildren(go, comname);
                if (com != null)
                    return com;
            }
            return null;
        }

        static public Component[] GetComponents(GameObject obj, string typename)
        {
            // Type.GetType on a bare name resolves only types it can locate itself. When it
            // returns null, the component is looked up by name instead.
            System.Type type = System.Type.GetType(typename);
            if (type == null)
            {
                Component com = obj.GetComponent(typename);
                // The name lookup returns at most one component, so several instances of the same
                // type still yield a one-element array.
                return com != null ? new Component[] { com } : new Component[0];
            }
            return obj.GetComponents(type);
        }

        /// <summary>
        /// When the type resolves, Unity's own GetComponentsInChildren is used. Otherwise the
        /// recursive name lookup below runs, which also adds at most one component per object.
        /// </summary>
        static public Component[] GetComponentsInChildren(GameObject obj, string typename, bool includeInactive)
        {
            System.Type type = System.Type.GetType(typename);
            if (type != null)
            {
                return obj.GetComponentsInChildren(type, includeInactive);
            }

            List<Component> alist = new List<Component>();
            GetComponentsInChildren_Recurse(obj, typename, includeInactive, ref alist);
            return alist.ToArray();
        }

        protected static void GetComponentsInChildren_Recurse(GameObject obj, string typename, bool includeInactive, ref List<Component> outList)
        {
            // When includeInactive is false, an inactive object ends the walk for its whole
            // subtree, so objects under an inactive parent are skipped even when their own flag is
            // on.
            if (obj.activeSelf == false && includeInactive == false)
                return;
            Component com = obj.GetComponent(typename);
            if (com != null)
            {
                outList.Add(com);
            }

            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform t = obj.transform.GetChild(i);
                GameObject go = t.gameObject;
                GetComponentsInChildren_Recurse(go, typename, includeInactive, ref outList);
            }
            return;
        }

        /// <summary>
        /// Collects obj and every descendant whose name does not start with prefix (ignoring case),
        /// in pre-order. Excluded objects are still descended into: Root, then "tmp_A", then "B",
        /// with prefix "tmp", gives [Root, B].
        /// </summary>
        static public GameObject[] GetChildExcludePrefix(GameObject obj, string prefix)
        {
            List<GameObject> alist = new List<GameObject>();

            GetChildExcludePrefix_Recurse(obj, ref alist, prefix);
            return alist.ToArray();
        }

        private static void GetChildExcludePrefix_Recurse(GameObject obj, ref List<GameObject> list, string prefix)
        {
            if (obj == null)
                return;

            if (!obj.name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                list.Add(obj);

            Transform tf = obj.transform;
            
            for(int i = 0; i < tf.childCount; i++)
            {
                Transform child = tf.GetChild(i);

                GetChildExcludePrefix_Recurse(child.gameObject, ref list, prefix); 
            }
        }

        /// <summary>
        /// Collects obj and every descendant whose name starts with prefix, ignoring case, in
        /// pre-order; obj is included when it matches.
        /// </summary>
        static public GameObject[] GetChildrenByPrefix(GameObject obj, string prefix)
        {
            List<GameObject> alist = new List<GameObject>();

            GetChildrenByPrefix_Recurse(obj, ref alist, prefix);
            return alist.ToArray();
        }

        private static void GetChildrenByPrefix_Recurse(GameObject obj, ref List<GameObject> list, string prefix)
        {
            if (obj == null)
                return;

            if (obj.name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                list.Add(obj);

            Transform tf = obj.transform;

            for (int i = 0; i < tf.childCount; i++)
            {
                Transform child = tf.GetChild(i);

                GetChildrenByPrefix_Recurse(child.gameObject, ref list, prefix);
            }
        }

        /// <summary>
        /// Pushes a one-byte userdata as obj's Lua handle. Its address becomes the key in objs,
        /// overwriting any entry at that address, and the byte 1 is the tag that
        /// LuaUserdataToNumber reports. The metatable is the global named by metatable, or the
        /// global CSGCObject when that is nil. The userdata stays on the stack; a null obj pushes
        /// nil instead.
        /// </summary>
        public static int addGameObject2Lua(IntPtr L, object obj, string metatable = null)
        {
            if (obj == null)
            {
                LuaDLL.lua_pushnil(L);
                return 1;
            }

            IntPtr p = LuaDLL.lua_newuserdata(L, (IntPtr)1);

            Marshal.WriteByte(p, 1);
            objs[p.ToInt64()] = obj;
            LuaDLL.lua_getglobal(L, metatable);
            if (LuaDLL.lua_isnil(L, -1))
            {
                LuaDLL.lua_pop(L, 1);
                LuaDLL.lua_getglobal(L, "CSGCObject");
            }
            LuaDLL.lua_setmetatable(L, -2);

            return 1;
        }


        static public void RemoveGameObjectOnGC(IntPtr idptr)
        {
            RemoveGameObject(idptr);
        }

        /// <summary>
        /// Ids that are not in objs are ignored.
        /// </summary>
        static public void RemoveGameObject(IntPtr idptr)
        {
            long id = idptr.ToInt64();
            object val;
            if (objs.TryGetValue(id, out val))
            {
                objs.Remove(id);
            }
        }

        static public void RenderHide(GameObject go, bool hide)
        {
            // The parameterless GetComponentsInChildren<Renderer>() skips inactive objects, so
            // renderers under inactive objects keep their enabled state.
            Renderer[] rs = go.GetComponentsInChildren<Renderer>();
            for( int i = 0; i < rs.Length; i++)
            {
                rs[i].enabled = (!hide);
            }
        }

        public static bool GetObj(IntPtr idptr, out object obj)
        {
            return objs.TryGetValue(idptr.ToInt64(), out obj);
        }

        /// <summary>
        /// Exposed as "unbind" by Luar_mover. It drops the mapping but leaves the userdata alive in
        /// Lua, so get_isnil reports true afterwards.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int removeGameObjectFrameCache(IntPtr L)
        {
            IntPtr idptr = LuaDLL.lua_touserdata(L, 1);
            RemoveGameObject(idptr);
            return 0;
        }


        /// <summary>
        /// Installed as the __gc field in Luar_mover.SetMtLink; it removes the mapping for the
        /// userdata passed as argument 1.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GameObjectGC(IntPtr L)
        {
            IntPtr idptr = LuaDLL.lua_touserdata(L, 1);
            RemoveGameObjectOnGC(idptr);
            return 0;
        }

        /// <summary>
        /// Counts the entries of every bound class, since Luar_mover shares this dictionary.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int Debug_GetObjectCount(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, objs.Count);
            return 1;
        }

        /// <summary>
        /// lua_isstring also accepts numbers, so Debug.LogError(42) logs "LuaError:42". Other
        /// argument types are ignored without an error; the two methods below follow the same rule.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int Debug_LogError(IntPtr L)
        {
            if (LuaDLL.lua_isstring(L, 1))
                Debug.LogError("LuaError:" + LuaDLL.lua_tostring(L, 1));
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int Debug_LogWarning(IntPtr L)
        {
            if (LuaDLL.lua_isstring(L, 1))
                Debug.LogWarning("LuaWarning:" + LuaDLL.lua_tostring(L, 1));
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int Debug_LogInfo(IntPtr L)
        {
            if (LuaDLL.lua_isstring(L, 1))
                Debug.Log("[info] " + LuaDLL.lua_tostring(L, 1));
            return 0;
        }

        // usually uesd for lua table's metatable
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int MakeLuaUserdata(IntPtr L)
        {
            // Lua global createuserdata(mt, tag) creates a one-byte userdata. The byte is tag cast
            // to byte (unchecked, so 300 becomes 44), or 1 when argument 2 is not a number. mt
            // becomes the userdata's metatable when it is a table.
            IntPtr p = LuaDLL.lua_newuserdata(L, ( IntPtr)1);
            if (LuaDLL.lua_isnumber(L, 2))
            {
                int num = LuaDLL.lua_tointeger(L, 2);
                Marshal.WriteByte(p, (byte)num);
            }
            else
            {
                Marshal.WriteByte(p, 1);
            }
            if (LuaDLL.lua_istable(L, 1))
            {
                LuaDLL.lua_pushvalue(L, 1);
                LuaDLL.lua_setmetatable(L, -2);
            }
            return 1;
        }

        /// <summary>
        /// Returns the address as a number and the tag byte, so createuserdata(nil, 5) gives
        /// (address, 5). A double holds the address exactly up to 2^53.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int LuaUserdataToNumber(IntPtr L)
        {
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            double type = Marshal.ReadByte(p);
            LuaDLL.lua_pushnumber(L,p.ToInt64());
            LuaDLL.lua_pushnumber(L, type);
            return 2;
        }

        public static int lua_ref(IntPtr luaState, int registryIndex,int callIndex = 3 )
        {
            // luaL_ref pops the value on top of the stack and returns its reference in the table
            // at registryIndex; lua_unref frees that reference so the slot can be reused.
            int reference = LuaDLL.luaL_ref(luaState, registryIndex);
            return reference;
        }

        public static void lua_unref(IntPtr luaState, int registryIndex, int reference)
        {
            LuaDLL.luaL_unref(luaState, registryIndex, reference);
        }

        /// <summary>
        /// Keyed by reference number; DumpAllLuaRefObjs prints the funcEntry of each entry.
        /// </summary>
        public static Dictionary<int, RefInfo> lrefmap = new Dictionary<int, RefInfo>();
        public struct RefInfo
        {
            public string funcEntry;
        }

        public static string DumpAllLuaRefObjs()
        {
            // Writes one line per entry, in dictionary enumeration order; an empty map gives "".
            StringBuilder builder = new StringBuilder();
            var it = lrefmap.GetEnumerator();
            while( it.MoveNext() )
            {
                RefInfo ri = it.Current.Value;
                builder.AppendLine(ri.funcEntry);  
            }
            return builder.ToString();
        }
    }
}
