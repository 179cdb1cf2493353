/*
 * Exposes the static System.IO.Directory API to Lua. Each callback reads its arguments by stack
 * position, calls the matching Directory method, pushes the result and returns how many values it
 * pushed. Overloads become separate functions told apart by a numeric suffix, such as GetFiles,
 * GetFiles2 and GetFiles3. String arrays come back as 1-based Lua tables. DirectoryInfo and
 * DateTime results go to LuaStatic.addGameObject2Lua under a type name that an optional string in
 * slot 2 can override. Register must run before SetMtLink, which reads the mtDirectory global that
 * Register creates and then publishes the global Directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LuaInterface;

namespace LuaInterface
{
public class LuaDirectory
{
	public static readonly Dictionary<long, object> objs = LuaStatic.objs;

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int CreateDirectory(IntPtr L)
	{
		string path = null;
		// The path comes from slot 1. lua_tostring gives null for a value that is neither a string
		// nor a number, and Directory.CreateDirectory throws ArgumentNullException on a null path.
		path = LuaDLL.lua_tostring(L, 1);
		DirectoryInfo retVal = Directory.CreateDirectory(path);
		// The tag defaults to the runtime type name, DirectoryInfo. A string or number in slot 2
		// replaces it, so CreateDirectory("logs", "Dir") pushes the result tagged "Dir".
		string typename = retVal == null ? string.Empty : retVal.GetType().Name;
		if (LuaDLL.lua_isstring(L, 2))
		{
			typename = LuaDLL.lua_tostring(L, 2);
		}
        // A null result is still pushed, with an empty tag, keeping the one-result count the
        // method returns.
        if (retVal == null)
        {
            LuaStatic.addGameObject2Lua(L, null, string.Empty);
        }
        else
        {
            LuaStatic.addGameObject2Lua(L, retVal, typename);
        }
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Delete(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// Non-recursive: Directory.Delete(path) throws IOException while the directory still has
		// entries. Delet2 with true removes the contents as well.
		Directory.Delete(path);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Delet2(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		bool recursive = false;
		// lua_toboolean treats only nil and false as false. Delet2(p) with no second argument
		// deletes non-recursively, while Delet2(p, 0) deletes recursively because 0 is true in
		// Lua.
		recursive = LuaDLL.lua_toboolean(L, 2);
		Directory.Delete(path, recursive);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Exists(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// Directory.Exists returns false, rather than throwing, for a null, empty or invalid path.
		bool retVal = Directory.Exists(path);
		LuaDLL.lua_pushboolean(L, retVal);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetLastAccessTime(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// The six timestamp getters share this shape and differ only in the Directory call. The
		// boxed DateTime is tagged "DateTime" unless slot 2 names another type.
		DateTime retVal = Directory.GetLastAccessTime(path);
		string typename = retVal.GetType().Name;
		if (LuaDLL.lua_isstring(L, 2))
		{
			typename = LuaDLL.lua_tostring(L, 2);
		}
		LuaStatic.addGameObject2Lua(L, retVal, typename);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetLastAccessTimeUtc(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// Utc variant: the same timestamp, read without conversion to local time.
		DateTime retVal = Directory.GetLastAccessTimeUtc(path);
		string typename = retVal.GetType().Name;
		if (LuaDLL.lua_isstring(L, 2))
		{
			typename = LuaDLL.lua_tostring(L, 2);
		}
		LuaStatic.addGameObject2Lua(L, retVal, typename);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetLastWriteTime(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		DateTime retVal = Directory.GetLastWriteTime(path);
		string typename = retVal.GetType().Name;
		if (LuaDLL.lua_isstring(L, 2))
		{
			typename = LuaDLL.lua_tostring(L, 2);
		}
		LuaStatic.addGameObject2Lua(L, retVal, typename);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetLastWriteTimeUtc(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		DateTime retVal = Directory.GetLastWriteTimeUtc(path);
		string typename = retVal.GetType().Name;
		if (LuaDLL.lua_isstring(L, 2))
		{
			typename = LuaDLL.lua_tostring(L, 2);
		}
		LuaStatic.addGameObject2Lua(L, retVal, typename);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetCreationTime(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		DateTime retVal = Directory.GetCreationTime(path);
		string typename = retVal.GetType().Name;
		if (LuaDLL.lua_isstring(L, 2))
		{
			typename = LuaDLL.lua_tostring(L, 2);
		}
		LuaStatic.addGameObject2Lua(L, retVal, typename);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetCreationTimeUtc(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		DateTime retVal = Directory.GetCreationTimeUtc(path);
		string typename = retVal.GetType().Name;
		if (LuaDLL.lua_isstring(L, 2))
		{
			typename = LuaDLL.lua_tostring(L, 2);
		}
		LuaStatic.addGameObject2Lua(L, retVal, typename);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetCurrentDirectory(IntPtr L)
	{
		// Takes no arguments. The working directory it reports is the base for every relative path
		// passed to the other functions here.
		string retVal = Directory.GetCurrentDirectory();
		LuaDLL.lua_pushstring(L, retVal);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetDirectories(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		string[] retVal = Directory.GetDirectories(path);
		int count = 0;
		// For each element, the string is pushed, then its index. lua_insert moves the index below
		// the string, so lua_settable(-3) stores table[index] = string and pops both. For
		// {"a","b"} this gives {[1]="a",[2]="b"}. An empty array leaves an empty table as the
		// single result.
		LuaDLL.lua_newtable(L);
		foreach (string element in retVal)
		{
			LuaDLL.lua_pushstring(L, element);
			++count;
			LuaDLL.lua_pushnumber(L, count);
			LuaDLL.lua_insert(L, -2);
			LuaDLL.lua_settable(L, -3);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetDirectories2(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		string searchPattern = null;
		searchPattern = LuaDLL.lua_tostring(L, 2);
		// searchPattern from slot 2 uses Directory wildcard syntax, such as "*.txt". A nil slot
		// gives a null pattern, which Directory.GetDirectories rejects with ArgumentNullException.
		string[] retVal = Directory.GetDirectories(path, searchPattern);
		int count = 0;
		LuaDLL.lua_newtable(L);
		foreach (string element in retVal)
		{
			LuaDLL.lua_pushstring(L, element);
			++count;
			LuaDLL.lua_pushnumber(L, count);
			LuaDLL.lua_insert(L, -2);
			LuaDLL.lua_settable(L, -3);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetDirectories3(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		string searchPattern = null;
		searchPattern = LuaDLL.lua_tostring(L, 2);
		SearchOption searchOption = 0;
		// Slot 3 is read as an integer and cast to SearchOption without a check: 0 is
		// TopDirectoryOnly and 1 is AllDirectories. nil reads as 0, and other values make
		// Directory.GetDirectories throw ArgumentOutOfRangeException.
		searchOption = (SearchOption)(int)LuaDLL.lua_tointeger(L, 3);
		string[] retVal = Directory.GetDirectories(path, searchPattern, searchOption);
		int count = 0;
		LuaDLL.lua_newtable(L);
		foreach (string element in retVal)
		{
			LuaDLL.lua_pushstring(L, element);
			++count;
			LuaDLL.lua_pushnumber(L, count);
			LuaDLL.lua_insert(L, -2);
			LuaDLL.lua_settable(L, -3);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetDirectoryRoot(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// Returns the root of path, such as "/" for an absolute Unix path. The result is worked
		// out from the path string, so the directory need not exist.
		string retVal = Directory.GetDirectoryRoot(path);
		LuaDLL.lua_pushstring(L, retVal);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetFiles(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// Only the files directly inside path; subdirectories are left out, unlike
		// GetFileSystemEntries.
		string[] retVal = Directory.GetFiles(path);
		int count = 0;
		LuaDLL.lua_newtable(L);
		foreach (string element in retVal)
		{
			LuaDLL.lua_pushstring(L, element);
			++count;
			LuaDLL.lua_pushnumber(L, count);
			LuaDLL.lua_insert(L, -2);
			LuaDLL.lua_settable(L, -3);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetFiles2(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		string searchPattern = null;
		searchPattern = LuaDLL.lua_tostring(L, 2);
		string[] retVal = Directory.GetFiles(path, searchPattern);
		int count = 0;
		LuaDLL.lua_newtable(L);
		foreach (string element in retVal)
		{
			LuaDLL.lua_pushstring(L, element);
			++count;
			LuaDLL.lua_pushnumber(L, count);
			LuaDLL.lua_insert(L, -2);
			LuaDLL.lua_settable(L, -3);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetFiles3(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		string searchPattern = null;
		searchPattern = LuaDLL.lua_tostring(L, 2);
		SearchOption searchOption = 0;
		// Uses the same integer-to-SearchOption cast as GetDirectories3. GetFiles3(p, "*.lua", 1)
		// also lists matching files in every subdirectory.
		searchOption = (SearchOption)(int)LuaDLL.lua_tointeger(L, 3);
		string[] retVal = Directory.GetFiles(path, searchPattern, searchOption);
		int count = 0;
		LuaDLL.lua_newtable(L);
		foreach (string element in retVal)
		{
			LuaDLL.lua_pushstring(L, element);
			++count;
			LuaDLL.lua_pushnumber(L, count);
			LuaDLL.lua_insert(L, -2);
			LuaDLL.lua_settable(L, -3);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetFileSystemEntries(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// Lists files and subdirectories together in one table, in the order Directory returns
		// them.
		string[] retVal = Directory.GetFileSystemEntries(path);
		int count = 0;
		LuaDLL.lua_newtable(L);
		foreach (string element in retVal)
		{
			LuaDLL.lua_pushstring(L, element);
			++count;
			LuaDLL.lua_pushnumber(L, count);
			LuaDLL.lua_insert(L, -2);
			LuaDLL.lua_settable(L, -3);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetFileSystemEntries2(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		string searchPattern = null;
		searchPattern = LuaDLL.lua_tostring(L, 2);
		// The pattern filters file and directory names alike.
		string[] retVal = Directory.GetFileSystemEntries(path, searchPattern);
		int count = 0;
		LuaDLL.lua_newtable(L);
		foreach (string element in retVal)
		{
			LuaDLL.lua_pushstring(L, element);
			++count;
			LuaDLL.lua_pushnumber(L, count);
			LuaDLL.lua_insert(L, -2);
			LuaDLL.lua_settable(L, -3);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetLogicalDrives(IntPtr L)
	{
		// Takes no arguments; each logical drive name becomes one table entry.
		string[] retVal = Directory.GetLogicalDrives();
		int count = 0;
		LuaDLL.lua_newtable(L);
		foreach (string element in retVal)
		{
			LuaDLL.lua_pushstring(L, element);
			++count;
			LuaDLL.lua_pushnumber(L, count);
			LuaDLL.lua_insert(L, -2);
			LuaDLL.lua_settable(L, -3);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetParent(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// Directory.GetParent returns null when path is already a root, such as "/". That case
		// pushes a null object with an empty tag instead of a DirectoryInfo.
		DirectoryInfo retVal = Directory.GetParent(path);
		string typename = retVal == null ? string.Empty : retVal.GetType().Name;
		if (LuaDLL.lua_isstring(L, 2))
		{
			typename = LuaDLL.lua_tostring(L, 2);
		}
        if (retVal == null)
        {
            LuaStatic.addGameObject2Lua(L, null, string.Empty);
        }
        else
        {
            LuaStatic.addGameObject2Lua(L, retVal, typename);
        }
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Move(IntPtr L)
	{
		string sourceDirName = null;
		sourceDirName = LuaDLL.lua_tostring(L, 1);
		string destDirName = null;
		destDirName = LuaDLL.lua_tostring(L, 2);
		// The source is in slot 1 and the destination in slot 2. Directory.Move throws IOException
		// if the destination already exists.
		Directory.Move(sourceDirName, destDirName);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetCreationTime(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// Both branches overwrite this initial value. nil or a missing slot 2 sets
		// default(DateTime), which is DateTime.MinValue. Any other value must be a boxed DateTime
		// from Funcs.GetObj, or the unboxing cast throws InvalidCastException.
		DateTime creationTime = new DateTime(); ;
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
		    creationTime = (DateTime)Funcs.GetObj(L, 2);
        }
        else
        {
            creationTime = new DateTime();
        } 
		Directory.SetCreationTime(path, creationTime);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetCreationTimeUtc(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// Handles nil the same way as SetCreationTime; the value is applied as a UTC time.
		DateTime creationTimeUtc = new DateTime(); ;
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
		    creationTimeUtc = (DateTime)Funcs.GetObj(L, 2);
        }
        else
        {
            creationTimeUtc = new DateTime();
        } 
		Directory.SetCreationTimeUtc(path, creationTimeUtc);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetCurrentDirectory(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// Changes the process-wide working directory. This shifts how every relative path given to
		// these functions is resolved, and changes what GetCurrentDirectory reports.
		Directory.SetCurrentDirectory(path);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetLastAccessTime(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		// The access and write setters repeat SetCreationTime's slot-2 handling: nil becomes
		// DateTime.MinValue, and other values are unboxed as DateTime.
		DateTime lastAccessTime = new DateTime(); ;
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
		    lastAccessTime = (DateTime)Funcs.GetObj(L, 2);
        }
        else
        {
            lastAccessTime = new DateTime();
        } 
		Directory.SetLastAccessTime(path, lastAccessTime);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetLastAccessTimeUtc(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		DateTime lastAccessTimeUtc = new DateTime(); ;
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
		    lastAccessTimeUtc = (DateTime)Funcs.GetObj(L, 2);
        }
        else
        {
            lastAccessTimeUtc = new DateTime();
        } 
		Directory.SetLastAccessTimeUtc(path, lastAccessTimeUtc);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetLastWriteTime(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		DateTime lastWriteTime = new DateTime(); ;
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
		    lastWriteTime = (DateTime)Funcs.GetObj(L, 2);
        }
        else
        {
            lastWriteTime = new DateTime();
        } 
		Directory.SetLastWriteTime(path, lastWriteTime);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetLastWriteTimeUtc(IntPtr L)
	{
		string path = null;
		path = LuaDLL.lua_tostring(L, 1);
		DateTime lastWriteTimeUtc = new DateTime(); ;
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
		    lastWriteTimeUtc = (DateTime)Funcs.GetObj(L, 2);
        }
        else
        {
            lastWriteTimeUtc = new DateTime();
        } 
		Directory.SetLastWriteTimeUtc(path, lastWriteTimeUtc);
		return 0;
	}

	public static void Register(IntPtr L)
	{  
		// Builds the method table. Each field name is what Lua code calls, including the suffixed
		// overloads and Delet2 as spelled. unbind maps to LuaStatic.removeGameObjectFrameCache.
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(CreateDirectory));
		LuaDLL.lua_setfield(L, -2, "CreateDirectory");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Delete));
		LuaDLL.lua_setfield(L, -2, "Delete");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Delet2));
		LuaDLL.lua_setfield(L, -2, "Delet2");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Exists));
		LuaDLL.lua_setfield(L, -2, "Exists");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetLastAccessTime));
		LuaDLL.lua_setfield(L, -2, "GetLastAccessTime");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetLastAccessTimeUtc));
		LuaDLL.lua_setfield(L, -2, "GetLastAccessTimeUtc");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetLastWriteTime));
		LuaDLL.lua_setfield(L, -2, "GetLastWriteTime");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetLastWriteTimeUtc));
		LuaDLL.lua_setfield(L, -2, "GetLastWriteTimeUtc");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetCreationTime));
		LuaDLL.lua_setfield(L, -2, "GetCreationTime");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetCreationTimeUtc));
		LuaDLL.lua_setfield(L, -2, "GetCreationTimeUtc");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetCurrentDirectory));
		LuaDLL.lua_setfield(L, -2, "GetCurrentDirectory");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetDirectories));
		LuaDLL.lua_setfield(L, -2, "GetDirectories");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetDirectories2));
		LuaDLL.lua_setfield(L, -2, "GetDirectories2");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetDirectories3));
		LuaDLL.lua_setfield(L, -2, "GetDirectories3");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetDirectoryRoot));
		LuaDLL.lua_setfield(L, -2, "GetDirectoryRoot");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetFiles));
		LuaDLL.lua_setfield(L, -2, "GetFiles");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetFiles2));
		LuaDLL.lua_setfield(L, -2, "GetFiles2");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetFiles3));
		LuaDLL.lua_setfield(L, -2, "GetFiles3");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetFileSystemEntries));
		LuaDLL.lua_setfield(L, -2, "GetFileSystemEntries");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetFileSystemEntries2));
		LuaDLL.lua_setfield(L, -2, "GetFileSystemEntries2");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetLogicalDrives));
		LuaDLL.lua_setfield(L, -2, "GetLogicalDrives");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetParent));
		LuaDLL.lua_setfield(L, -2, "GetParent");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Move));
		LuaDLL.lua_setfield(L, -2, "Move");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetCreationTime));
		LuaDLL.lua_setfield(L, -2, "SetCreationTime");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetCreationTimeUtc));
		LuaDLL.lua_setfield(L, -2, "SetCreationTimeUtc");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetCurrentDirectory));
		LuaDLL.lua_setfield(L, -2, "SetCurrentDirectory");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetLastAccessTime));
		LuaDLL.lua_setfield(L, -2, "SetLastAccessTime");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetLastAccessTimeUtc));
		LuaDLL.lua_setfield(L, -2, "SetLastAccessTimeUtc");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetLastWriteTime));
		LuaDLL.lua_setfield(L, -2, "SetLastWriteTime");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetLastWriteTimeUtc));
		LuaDLL.lua_setfield(L, -2, "SetLastWriteTimeUtc");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
		LuaDLL.lua_setfield(L, -2, "unbind");

		// The stack is [methods]. setglobal consumes the copy, so mtDirectory and the table still
		// on the stack are the same object.
		LuaDLL.lua_pushvalue(L, -1);
		LuaDLL.lua_setglobal(L, "mtDirectory");

		// mtpDirectory gets __index = mtDirectory, so any value whose metatable is mtpDirectory
		// resolves these names as methods. The final pop returns the stack to its depth on entry.
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		LuaDLL.lua_setglobal(L, "mtpDirectory");

		LuaDLL.lua_pop(L, 1);
	}

	public static void SetMtLink(IntPtr L) 
	{
		// Needs the mtDirectory global from Register. Unlike the DeathDissolve version, this adds
		// no metatable chaining and no __towatch.
		LuaDLL.lua_getglobal(L, "mtDirectory");

		// This second table carries the name "Directory" and a __gc hook to
		// LuaStatic.GameObjectGC.
		LuaDLL.lua_newtable(L);

		LuaDLL.lua_pushstring(L, "Directory");
		LuaDLL.lua_setfield(L, -2, "name");

		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
		LuaDLL.lua_setfield(L, -2, "__gc");

		LuaDLL.lua_newtable(L);

		// The stack before the call is [mtDirectory, named table, empty table, createcstable].
		// Each pushvalue(-4) copies the next of the three tables, so createcstable receives them
		// in that order, and pcall leaves no results.
		LuaDLL.lua_getglobal(L, "createcstable");
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pcall(L, 3, 0, 0);
		// The named table becomes the metatable of the empty one, which is then published as the
		// global Directory. The pop removes mtDirectory and balances the stack.
		LuaDLL.lua_setmetatable(L, -2);
		LuaDLL.lua_setglobal(L, "Directory");
		LuaDLL.lua_pop(L, 1);
	}
}
}
