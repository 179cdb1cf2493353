/*
 * Exposes the static methods of System.IO.File to Lua scripts as native callbacks. Each callback
 * reads its arguments from the Lua stack by position, calls the matching File method, and pushes
 * back zero or one result. Register builds one table that holds each callback of this class under
 * its method name, plus an unbind entry, and publishes it as the global mtFile. It also publishes
 * a global mtpFile whose __index points at that table. SetMtLink reads mtFile back, so it must run
 * after Register; it builds the global File table. Overloads of one File method are told apart by
 * a numeric suffix such as Create2 or Open3, not by inspecting argument types.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class LuaFile
    {
        /// <summary>
        /// Holds a reference to the same dictionary instance as LuaStatic.objs, so entries are
        /// shared with it and never copied.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Lua signature Create(path [, typeName]). The FileStream from File.Create is handed to
        /// addGameObject2Lua under its runtime type name unless argument 2 is a string, which
        /// replaces that name. The return value 1 tells Lua to take one result from the top of the
        /// stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Create(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            FileStream ret = File.Create(path);
            // The default name is computed before the override check, so a missing or non-string
            // argument 2 keeps the runtime name, for example "FileStream".
            string luaTypeName = (ret == null ? string.Empty : ret.GetType().Name);
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            // The null branch also hands one value to addGameObject2Lua, with an empty type name,
            // so the callback returns 1 on both branches.
            if (ret == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Works like Create, but argument 2 is the buffer size for File.Create, so the type-name
        /// override moves to index 3. For example, Create2("a.bin", 4096, "MyStream") creates a.bin
        /// with a 4096-byte buffer and registers it as MyStream.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Create2(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            int buffersize = 0;
            buffersize = LuaDLL.lua_tointeger(L, 2);
            FileStream ret = File.Create(path, buffersize);
            string luaTypeName = (ret == null ? string.Empty : ret.GetType().Name);
            if (LuaDLL.lua_isstring(L, 3))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 3);
            }
            if (ret == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Lua signature AppendAllText(path, contents). Returns 0, so the call gives Lua no
        /// results, and success shows only as the absence of an error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AppendAllText(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            string contents = null;
            contents = LuaDLL.lua_tostring(L, 2);
            File.AppendAllText(path, contents);
            return 0;
        }

        /// <summary>
        /// Reads an optional Encoding object at index 3 through Funcs.GetObj. A missing or nil
        /// third argument leaves encoding null, and that null is passed on to File.AppendAllText as
        /// it is.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AppendAllText2(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            string contents = null;
            contents = LuaDLL.lua_tostring(L, 2);
            Encoding encoding = null;
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                // If GetObj returns a non-null object that is not an Encoding, this cast throws
                // InvalidCastException.
                encoding = (Encoding)Funcs.GetObj(L, 3);
            }
            else
            {
                encoding = null;
            }
            File.AppendAllText(path, contents, encoding);
            return 0;
        }

        /// <summary>
        /// Returns the StreamWriter from File.AppendText, whose writes go to the end of the file at
        /// index 1. The optional string at index 2 overrides the default name "StreamWriter".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AppendText(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            StreamWriter ret = File.AppendText(path);
            string luaTypeName = (ret == null ? string.Empty : ret.GetType().Name);
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            if (ret == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Maps to the two-argument File.Copy, which does not overwrite an existing destination
        /// file. Copy2 is the variant that takes the overwrite flag.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Copy(IntPtr L)
        {
            string sourceFileName = null;
            sourceFileName = LuaDLL.lua_tostring(L, 1);
            string destFileName = null;
            destFileName = LuaDLL.lua_tostring(L, 2);
            File.Copy(sourceFileName, destFileName);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Copy2(IntPtr L)
        {
            string sourceFileName = null;
            sourceFileName = LuaDLL.lua_tostring(L, 1);
            string destFileName = null;
            destFileName = LuaDLL.lua_tostring(L, 2);
            bool overwrite = false;
            // lua_toboolean follows Lua truthiness: only nil and false give false. So 0 or an
            // empty string at index 3 still means overwrite.
            overwrite = LuaDLL.lua_toboolean(L, 3);
            File.Copy(sourceFileName, destFileName, overwrite);
            return 0;
        }

        /// <summary>
        /// File.CreateText creates or truncates the file for UTF-8 text and returns a StreamWriter.
        /// The index-2 type-name override works as it does in AppendText.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CreateText(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            StreamWriter ret = File.CreateText(path);
            string luaTypeName = (ret == null ? string.Empty : ret.GetType().Name);
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            if (ret == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Pushes nothing back. File.Delete does not treat a missing file as an error, but it does
        /// fail when the directory is missing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Delete(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            File.Delete(path);
            return 0;
        }

        /// <summary>
        /// The boolean is pushed directly rather than wrapped, so Lua receives a plain true or
        /// false. File.Exists returns false for invalid paths instead of throwing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Exists(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            bool ret = File.Exists(path);
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }

        /// <summary>
        /// Passes the path straight to File.Encrypt, which relies on the operating system's
        /// file-system encryption. No result is pushed.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Encrypt(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            File.Encrypt(path);
            return 0;
        }

        /// <summary>
        /// Reverses Encrypt for the file at index 1 through File.Decrypt. No result is pushed.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Decrypt(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            File.Decrypt(path);
            return 0;
        }

        /// <summary>
        /// The FileAttributes flags are pushed as a plain integer bitmask rather than an object, so
        /// scripts test bits numerically. For example, a read-only hidden file gives ReadOnly (1) |
        /// Hidden (2) = 3. SetAttributes accepts the same integer form.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetAttributes(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            FileAttributes ret = File.GetAttributes(path);
            LuaDLL.lua_pushinteger(L, (int)ret);
            return 1;
        }

        /// <summary>
        /// The DateTime is handed to addGameObject2Lua under its runtime name "DateTime" unless
        /// index 2 holds a string. DateTime is a value type and cannot be null, so there is no null
        /// branch. The next five getters follow the same pattern, each with its own File method.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetCreationTime(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime ret = File.GetCreationTime(path);
            string luaTypeName = ret.GetType().Name;
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Same as GetCreationTime, except the value is the UTC creation time from
        /// File.GetCreationTimeUtc.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetCreationTimeUtc(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime ret = File.GetCreationTimeUtc(path);
            string luaTypeName = ret.GetType().Name;
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Returns the local last-access time, wrapped the same way as GetCreationTime.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetLastAccessTime(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime ret = File.GetLastAccessTime(path);
            string luaTypeName = ret.GetType().Name;
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Returns the UTC last-access time, wrapped the same way as GetCreationTime.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetLastAccessTimeUtc(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime ret = File.GetLastAccessTimeUtc(path);
            string luaTypeName = ret.GetType().Name;
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Returns the local last-write time, wrapped the same way as GetCreationTime.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetLastWriteTime(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime ret = File.GetLastWriteTime(path);
            string luaTypeName = ret.GetType().Name;
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Returns the UTC last-write time, wrapped the same way as GetCreationTime.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetLastWriteTimeUtc(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime ret = File.GetLastWriteTimeUtc(path);
            string luaTypeName = ret.GetType().Name;
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Moves or renames the file at index 1 to the path at index 2. The two-argument File.Move
        /// throws if the destination already exists, and this class registers no overwriting
        /// variant.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Move(IntPtr L)
        {
            string sourceFileName = null;
            sourceFileName = LuaDLL.lua_tostring(L, 1);
            string destFileName = null;
            destFileName = LuaDLL.lua_tostring(L, 2);
            File.Move(sourceFileName, destFileName);
            return 0;
        }

        /// <summary>
        /// The mode arrives as a Lua integer at index 2, so scripts use FileMode's numeric values:
        /// 2 for Create, 3 for Open, 6 for Append. The type-name override sits at index 3.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Open(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            FileMode mode = (FileMode)0;
            // The cast from int does not validate the value. An undefined number reaches
            // File.Open, which rejects it with an exception.
            mode = (FileMode)LuaDLL.lua_tointeger(L, 2);
            FileStream ret = File.Open(path, mode);
            string luaTypeName = (ret == null ? string.Empty : ret.GetType().Name);
            if (LuaDLL.lua_isstring(L, 3))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 3);
            }
            if (ret == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Adds a FileAccess integer at index 3 (1 Read, 2 Write, 3 ReadWrite), which moves the
        /// type-name override to index 4. For example, Open2(p, 3, 1) opens an existing file for
        /// reading only.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Open2(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            FileMode mode = (FileMode)0;
            mode = (FileMode)LuaDLL.lua_tointeger(L, 2);
            FileAccess access = (FileAccess)0;
            access = (FileAccess)LuaDLL.lua_tointeger(L, 3);
            // File.Open rejects mode and access pairs that conflict, such as Append (6) with Read
            // (1).
            FileStream ret = File.Open(path, mode, access);
            string luaTypeName = (ret == null ? string.Empty : ret.GetType().Name);
            if (LuaDLL.lua_isstring(L, 4))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 4);
            }
            if (ret == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Adds a FileShare integer at index 4 that controls what other handles may do while this
        /// stream is open, for example 0 None, 1 Read, 3 ReadWrite. The Lua argument order is path,
        /// mode, access, share, then the optional name at index 5.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Open3(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            FileMode mode = (FileMode)0;
            mode = (FileMode)LuaDLL.lua_tointeger(L, 2);
            FileAccess access = (FileAccess)0;
            access = (FileAccess)LuaDLL.lua_tointeger(L, 3);
            FileShare share = (FileShare)0;
            share = (FileShare)LuaDLL.lua_tointeger(L, 4);
            FileStream ret = File.Open(path, mode, access, share);
            string luaTypeName = (ret == null ? string.Empty : ret.GetType().Name);
            if (LuaDLL.lua_isstring(L, 5))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 5);
            }
            if (ret == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// File.OpenRead opens an existing file with read access, the same as Open2(path, 3, 1),
        /// and returns the FileStream with the index-2 override.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OpenRead(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            FileStream ret = File.OpenRead(path);
            string luaTypeName = (ret == null ? string.Empty : ret.GetType().Name);
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            if (ret == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Returns a StreamReader over UTF-8 text rather than a FileStream, so the default Lua type
        /// name is StreamReader.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OpenText(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            StreamReader ret = File.OpenText(path);
            string luaTypeName = (ret == null ? string.Empty : ret.GetType().Name);
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            if (ret == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// File.OpenWrite opens or creates the file for writing without truncating it. Writing
        /// fewer bytes than the old content leaves the old tail in place.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OpenWrite(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            FileStream ret = File.OpenWrite(path);
            string luaTypeName = (ret == null ? string.Empty : ret.GetType().Name);
            if (LuaDLL.lua_isstring(L, 2))
            {
                luaTypeName = LuaDLL.lua_tostring(L, 2);
            }
            if (ret == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ret, luaTypeName);
            return 1;
        }

        /// <summary>
        /// Lua signature Replace(source, dest, backup). File.Replace moves source's contents into
        /// dest, removes source, and saves the previous dest at the backup path. Both source and
        /// dest must already exist.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Replace(IntPtr L)
        {
            string sourceFileName = null;
            sourceFileName = LuaDLL.lua_tostring(L, 1);
            string destinationFileName = null;
            destinationFileName = LuaDLL.lua_tostring(L, 2);
            string destinationBackupFileName = null;
            destinationBackupFileName = LuaDLL.lua_tostring(L, 3);
            File.Replace(sourceFileName, destinationFileName, destinationBackupFileName);
            return 0;
        }

        /// <summary>
        /// Adds ignoreMetadataErrors at index 4, read with Lua truthiness as in Copy2. Any value
        /// other than nil or false makes File.Replace ignore errors when merging attributes and
        /// access control lists.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Replace2(IntPtr L)
        {
            string sourceFileName = null;
            sourceFileName = LuaDLL.lua_tostring(L, 1);
            string destinationFileName = null;
            destinationFileName = LuaDLL.lua_tostring(L, 2);
            string destinationBackupFileName = null;
            destinationBackupFileName = LuaDLL.lua_tostring(L, 3);
            bool ignoreMetadataErrors = false;
            ignoreMetadataErrors = LuaDLL.lua_toboolean(L, 4);
            File.Replace(sourceFileName, destinationFileName, destinationBackupFileName, ignoreMetadataErrors);
            return 0;
        }

        /// <summary>
        /// Inverse of GetAttributes. The integer at index 2 is cast to FileAttributes without a
        /// check, so a combined value such as 3 sets ReadOnly and Hidden together.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetAttributes(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            FileAttributes fileAttributes = (FileAttributes)0;
            fileAttributes = (FileAttributes)LuaDLL.lua_tointeger(L, 2);
            File.SetAttributes(path, fileAttributes);
            return 0;
        }

        /// <summary>
        /// The time at index 2 must be an object that Funcs.GetObj resolves to a DateTime. A nil or
        /// missing argument falls back to default(DateTime), which is DateTime.MinValue.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetCreationTime(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime creationTime = default(DateTime);
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                // This is an unboxing cast. A non-DateTime object throws InvalidCastException, and
                // a null result throws NullReferenceException.
                creationTime = (DateTime)Funcs.GetObj(L, 2);
            }
            else
            {
                DateTime Default;
                creationTime = Default = default(DateTime);
            }
            File.SetCreationTime(path, creationTime);
            return 0;
        }

        /// <summary>
        /// Same argument handling as SetCreationTime; the value is applied through
        /// File.SetCreationTimeUtc as a UTC time.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetCreationTimeUtc(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime creationTimeUtc = default(DateTime);
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                creationTimeUtc = (DateTime)Funcs.GetObj(L, 2);
            }
            else
            {
                DateTime Default;
                creationTimeUtc = Default = default(DateTime);
            }
            File.SetCreationTimeUtc(path, creationTimeUtc);
            return 0;
        }

        /// <summary>
        /// Same argument handling as SetCreationTime; the value is applied as the local last-access
        /// time.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetLastAccessTime(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime lastAccessTime = default(DateTime);
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                lastAccessTime = (DateTime)Funcs.GetObj(L, 2);
            }
            else
            {
                DateTime Default;
                lastAccessTime = Default = default(DateTime);
            }
            File.SetLastAccessTime(path, lastAccessTime);
            return 0;
        }

        /// <summary>
        /// Same argument handling as SetCreationTime; the value is applied as the UTC last-access
        /// time.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetLastAccessTimeUtc(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime lastAccessTimeUtc = default(DateTime);
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                lastAccessTimeUtc = (DateTime)Funcs.GetObj(L, 2);
            }
            else
            {
                DateTime Default;
                lastAccessTimeUtc = Default = default(DateTime);
            }
            File.SetLastAccessTimeUtc(path, lastAccessTimeUtc);
            return 0;
        }

        /// <summary>
        /// Same argument handling as SetCreationTime; the value is applied as the local last-write
        /// time.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetLastWriteTime(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime lastWriteTime = default(DateTime);
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                lastWriteTime = (DateTime)Funcs.GetObj(L, 2);
            }
            else
            {
                DateTime Default;
                lastWriteTime = Default = default(DateTime);
            }
            File.SetLastWriteTime(path, lastWriteTime);
            return 0;
        }

        /// <summary>
        /// Same argument handling as SetCreationTime; the value is applied as the UTC last-write
        /// time.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetLastWriteTimeUtc(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            DateTime lastWriteTimeUtc = default(DateTime);
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                lastWriteTimeUtc = (DateTime)Funcs.GetObj(L, 2);
            }
            else
            {
                DateTime Default;
                lastWriteTimeUtc = Default = default(DateTime);
            }
            File.SetLastWriteTimeUtc(path, lastWriteTimeUtc);
            return 0;
        }

        /// <summary>
        /// Wraps the file's whole contents in a ByteArray and registers it under the fixed name
        /// "ByteArray". Unlike the stream-returning callbacks, there is no type-name override.
        /// WriteAllBytes accepts a ByteArray userdata back.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadAllBytes(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            byte[] ret = File.ReadAllBytes(path);
            if (ret != null)
            {
                ByteArray barr = new ByteArray(ret);
                LuaStatic.addGameObject2Lua(L, barr, "ByteArray");
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            return 1;
        }

        /// <summary>
        /// Builds the result as a Lua sequence in place. For each line the stack holds the table
        /// and the line; the row number is then pushed, and lua_insert(-2) moves it below the line.
        /// lua_settable(-3) then stores table[row] = line and pops both. For a file with lines "a"
        /// and "b" the result is {[1]="a", [2]="b"}, and an empty file gives an empty table.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadAllLines(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            string[] ret = File.ReadAllLines(path);
            int rows = 0;
            LuaDLL.lua_newtable(L);
            foreach (string item in ret)
            {
                LuaDLL.lua_pushstring(L, item);
                // rows is incremented before it is pushed, so keys start at 1. That matches Lua's
                // sequence convention, which the # operator and ipairs rely on.
                rows++;
                LuaDLL.lua_pushnumber(L, rows);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Builds the table the same way as ReadAllLines and reads an optional Encoding object at
        /// index 2. A nil or missing argument leaves encoding null for File.ReadAllLines.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadAllLines2(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            Encoding encoding = null;
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                encoding = (Encoding)Funcs.GetObj(L, 2);
            }
            else
            {
                encoding = null;
            }
            string[] ret = File.ReadAllLines(path, encoding);
            int rows = 0;
            LuaDLL.lua_newtable(L);
            foreach (string item in ret)
            {
                LuaDLL.lua_pushstring(L, item);
                rows++;
                LuaDLL.lua_pushnumber(L, rows);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// File.ReadAllText detects the encoding from a byte-order mark and otherwise uses UTF-8.
        /// The whole file is pushed as a single Lua string.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadAllText(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            string ret = File.ReadAllText(path);
            LuaDLL.lua_pushstring(L, ret);
            return 1;
        }

        /// <summary>
        /// Same as ReadAllText, with an optional Encoding object at index 2. A nil or missing
        /// argument leaves encoding null for File.ReadAllText.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadAllText2(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            Encoding encoding = null;
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                encoding = (Encoding)Funcs.GetObj(L, 2);
            }
            else
            {
                encoding = null;
            }
            string ret = File.ReadAllText(path, encoding);
            LuaDLL.lua_pushstring(L, ret);
            return 1;
        }

        /// <summary>
        /// Accepts either a userdata, taken to be a ByteArray whose bytes field is written, or a
        /// Lua string. Userdata is checked first, so any userdata at index 2 goes through the
        /// ByteArray cast. Anything else leaves bytes null, and File.WriteAllBytes then throws
        /// ArgumentNullException.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteAllBytes(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            byte[] bytes = null;
            if (LuaDLL.lua_isuserdata(L, 2))
            {
                // A userdata that is not a ByteArray makes this cast throw InvalidCastException.
                ByteArray ba = (ByteArray)Funcs.GetObj(L, 2);
                bytes = ba.bytes;
            }
            else if (LuaDLL.lua_isstring(L, 2))
            {
                // The result is assigned straight to a byte array, so this lua_tolstring yields
                // bytes, and no text-encoding step is applied here.
                bytes = LuaDLL.lua_tolstring(L, 2);
            }
            else
            {
                bytes = null;
            }
            File.WriteAllBytes(path, bytes);
            return 0;
        }

        /// <summary>
        /// Reads a Lua sequence at index 2 into a string array. lua_objlen gives its length n; for
        /// each i from 0 to n-1 the loop pushes key i+1, lua_gettable replaces the key with t[i+1],
        /// and the value is converted to a string and popped. For {"x","y"}, n is 2, so t[1] and
        /// t[2] are written as two lines.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteAllLines(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            string[] contents = null;
            List<string> ret = new List<string>();
            // The length is Lua's border of the sequence. Keys after a nil hole may be skipped,
            // and non-integer keys never count.
            int rows = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < rows; i++)
            {
                string oneRow = null;
                LuaDLL.lua_pushinteger(L, i + 1);
                LuaDLL.lua_gettable(L, 2);
                oneRow = LuaDLL.lua_tostring(L, -1);
                // Popping each fetched value keeps the stack at the same height on every pass, so
                // it does not grow with the row count. Index 2 is absolute and stays valid either
                // way.
                LuaDLL.lua_pop(L, 1);
                ret.Add(oneRow);
            }
            contents = ret.ToArray();
            File.WriteAllLines(path, contents);
            return 0;
        }

        /// <summary>
        /// Reads the lines the same way as WriteAllLines. The optional Encoding object is at index
        /// 3; a nil or missing argument leaves it null.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteAllLines2(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            string[] contents = null;
            List<string> ret = new List<string>();
            int rows = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < rows; i++)
            {
                string oneRow = null;
                LuaDLL.lua_pushinteger(L, i + 1);
                LuaDLL.lua_gettable(L, 2);
                oneRow = LuaDLL.lua_tostring(L, -1);
                LuaDLL.lua_pop(L, 1);
                ret.Add(oneRow);
            }
            contents = ret.ToArray();
            Encoding encoding = null;
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                encoding = (Encoding)Funcs.GetObj(L, 3);
            }
            else
            {
                encoding = null;
            }
            File.WriteAllLines(path, contents, encoding);
            return 0;
        }

        /// <summary>
        /// File.WriteAllText creates the file, or overwrites it, with the string at index 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteAllText(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            string contents = null;
            contents = LuaDLL.lua_tostring(L, 2);
            File.WriteAllText(path, contents);
            return 0;
        }

        /// <summary>
        /// Same as WriteAllText, with an optional Encoding object at index 3 that stays null when
        /// nil or missing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteAllText2(IntPtr L)
        {
            string path = null;
            path = LuaDLL.lua_tostring(L, 1);
            string contents = null;
            contents = LuaDLL.lua_tostring(L, 2);
            Encoding encoding = null;
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                encoding = (Encoding)Funcs.GetObj(L, 3);
            }
            else
            {
                encoding = null;
            }
            File.WriteAllText(path, contents, encoding);
            return 0;
        }

        /// <summary>
        /// Builds the callback table on the stack and publishes it twice: directly as the global
        /// mtFile, and as the __index of a new table stored in the global mtpFile. Lookups that
        /// miss on mtpFile fall through to these callbacks. The stack ends at the same height it
        /// started.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // In each push and setfield pair below, the new table is at -2 once the function is
            // pushed. setfield stores the function there and pops it, so the table is back on top
            // for the next pair.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Create));
            LuaDLL.lua_setfield(L, -2, "Create");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Create2));
            LuaDLL.lua_setfield(L, -2, "Create2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.AppendAllText));
            LuaDLL.lua_setfield(L, -2, "AppendAllText");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.AppendAllText2));
            LuaDLL.lua_setfield(L, -2, "AppendAllText2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.AppendText));
            LuaDLL.lua_setfield(L, -2, "AppendText");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Copy));
            LuaDLL.lua_setfield(L, -2, "Copy");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Copy2));
            LuaDLL.lua_setfield(L, -2, "Copy2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.CreateText));
            LuaDLL.lua_setfield(L, -2, "CreateText");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Delete));
            LuaDLL.lua_setfield(L, -2, "Delete");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Exists));
            LuaDLL.lua_setfield(L, -2, "Exists");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Encrypt));
            LuaDLL.lua_setfield(L, -2, "Encrypt");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Decrypt));
            LuaDLL.lua_setfield(L, -2, "Decrypt");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.GetAttributes));
            LuaDLL.lua_setfield(L, -2, "GetAttributes");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.GetCreationTime));
            LuaDLL.lua_setfield(L, -2, "GetCreationTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.GetCreationTimeUtc));
            LuaDLL.lua_setfield(L, -2, "GetCreationTimeUtc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.GetLastAccessTime));
            LuaDLL.lua_setfield(L, -2, "GetLastAccessTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.GetLastAccessTimeUtc));
            LuaDLL.lua_setfield(L, -2, "GetLastAccessTimeUtc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.GetLastWriteTime));
            LuaDLL.lua_setfield(L, -2, "GetLastWriteTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.GetLastWriteTimeUtc));
            LuaDLL.lua_setfield(L, -2, "GetLastWriteTimeUtc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Move));
            LuaDLL.lua_setfield(L, -2, "Move");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Open));
            LuaDLL.lua_setfield(L, -2, "Open");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Open2));
            LuaDLL.lua_setfield(L, -2, "Open2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Open3));
            LuaDLL.lua_setfield(L, -2, "Open3");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.OpenRead));
            LuaDLL.lua_setfield(L, -2, "OpenRead");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.OpenText));
            LuaDLL.lua_setfield(L, -2, "OpenText");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.OpenWrite));
            LuaDLL.lua_setfield(L, -2, "OpenWrite");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Replace));
            LuaDLL.lua_setfield(L, -2, "Replace");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.Replace2));
            LuaDLL.lua_setfield(L, -2, "Replace2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.SetAttributes));
            LuaDLL.lua_setfield(L, -2, "SetAttributes");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.SetCreationTime));
            LuaDLL.lua_setfield(L, -2, "SetCreationTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.SetCreationTimeUtc));
            LuaDLL.lua_setfield(L, -2, "SetCreationTimeUtc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.SetLastAccessTime));
            LuaDLL.lua_setfield(L, -2, "SetLastAccessTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.SetLastAccessTimeUtc));
            LuaDLL.lua_setfield(L, -2, "SetLastAccessTimeUtc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.SetLastWriteTime));
            LuaDLL.lua_setfield(L, -2, "SetLastWriteTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.SetLastWriteTimeUtc));
            LuaDLL.lua_setfield(L, -2, "SetLastWriteTimeUtc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.ReadAllBytes));
            LuaDLL.lua_setfield(L, -2, "ReadAllBytes");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.ReadAllLines));
            LuaDLL.lua_setfield(L, -2, "ReadAllLines");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.ReadAllLines2));
            LuaDLL.lua_setfield(L, -2, "ReadAllLines2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.ReadAllText));
            LuaDLL.lua_setfield(L, -2, "ReadAllText");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.ReadAllText2));
            LuaDLL.lua_setfield(L, -2, "ReadAllText2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.WriteAllBytes));
            LuaDLL.lua_setfield(L, -2, "WriteAllBytes");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.WriteAllLines));
            LuaDLL.lua_setfield(L, -2, "WriteAllLines");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.WriteAllLines2));
            LuaDLL.lua_setfield(L, -2, "WriteAllLines2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.WriteAllText));
            LuaDLL.lua_setfield(L, -2, "WriteAllText");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFile.WriteAllText2));
            LuaDLL.lua_setfield(L, -2, "WriteAllText2");
            // unbind maps to LuaStatic.removeGameObjectFrameCache rather than to a File method, so
            // the same table also exposes that shared entry point.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicating the table lets lua_setglobal consume the copy while the original stays
            // on the stack for the __index step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtFile");
            // After this push the callback table is at -2. pushvalue(-2) copies it, and setfield
            // stores the copy as the new table's __index and pops it.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpFile");
            // By this point setglobal has popped the new table into mtpFile, so this pop removes
            // the callback table and leaves the net stack change at zero.
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Must run after Register because it reads the global mtFile. It builds a table with name
        /// = "File" and __gc set to LuaStatic.GameObjectGC, and calls the Lua function
        /// createcstable. Finally it makes a fresh empty table the metatable of the named table and
        /// stores the named table as the global File.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtFile");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "File");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The stack is now mtFile, named table, empty table, createcstable. After each push,
            // -4 points at the next of the three tables in order, so the call receives (mtFile,
            // named table, empty table).
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // lua_pcall with 3 arguments and 0 results pops the function and its three copies,
            // leaving mtFile, the named table and the empty table.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the empty table from the top and sets it as the metatable of the named table
            // beneath it.
            LuaDLL.lua_setmetatable(L, -2);
            // setglobal pops the named table into File, and the final pop removes mtFile, which
            // restores the original stack height.
            LuaDLL.lua_setglobal(L, "File");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
