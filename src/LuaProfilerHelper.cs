/*
 * Exposes two profiling queries to Lua. GetAssetCaches walks the resource manager's cache and
 * builds a table keyed by asset path, with one entry per cached asset that is still alive.
 * GetIPList returns an array of the IPv4 addresses of Ethernet adapters. Register must run on a
 * Lua state before scripts can call either function.
 */
using AssetUtility;
using LuaInterface;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;

public class LuaProfilerHelper
{
    internal static LuaL_Reg[] Lua_funcs;

    // get asset caches
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetAssetCaches(IntPtr L)
    {
        // caches
        LuaDLL.lua_newtable(L);
        // The result table stays one slot below each new entry table, so setfield with -2 fills
        // the entry, and the last setfield stores the entry into the result.
        Dictionary<string, ResourceManager.AssetCache>.ValueCollection.Enumerator caches = ResourceManager.Instance.GetCacheEnumator();
        while (caches.MoveNext())
        {
            // Cached assets that have already been collected are skipped and produce no entry.
            if (caches.Current.asset.IsAlive)
            {
                ResourceManager.AssetCache cache = caches.Current;
                string path = cache.path;
                bool assetBundleValid = cache.AssetBundle != null;

                LuaDLL.lua_newtable(L);

                // push items
                LuaDLL.lua_pushboolean(L, cache.createFromFile);
                LuaDLL.lua_setfield(L, -2, "createFromFile");
                LuaDLL.lua_pushboolean(L, assetBundleValid);
                LuaDLL.lua_setfield(L, -2, "assetBundleValid");
                var o = caches.Current.asset.Target;
                var typename = o.GetType().ToString();
                // Strips namespace prefixes, so UnityEngine.Texture2D becomes Texture2D; the short
                // name is used both to wrap the object and as the "type" field.
                typename = typename.Replace("UnityEngine.", string.Empty);
                typename = typename.Replace("UnityEditorInternal.", string.Empty);
                typename = typename.Replace("UnityEditor.", string.Empty);
                LuaStatic.addGameObject2Lua(L, o, typename);
                LuaDLL.lua_setfield(L, -2, "obj");
                LuaDLL.lua_pushstring(L, typename);
                LuaDLL.lua_setfield(L, -2, "type");

                // set to table
                LuaDLL.lua_setfield(L, -2, path);
            }
        }

        // Returns only the result table; a later entry with the same path would replace an earlier
        // one.
        return 1;
    }

    // get ip
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetIPList(IntPtr L)
    {
        LuaDLL.lua_newtable(L);

        NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
        foreach (NetworkInterface adapter in adapters)
        {
            // Only Ethernet adapters are included, so other interface types contribute no
            // addresses.
            if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
            {
                PhysicalAddress address = adapter.GetPhysicalAddress();
                Console.WriteLine(address);
                IPInterfaceProperties ipp = adapter.GetIPProperties();
                UnicastIPAddressInformationCollection ipCollection = ipp.UnicastAddresses;
                foreach (UnicastIPAddressInformation ipadd in ipCollection)
                {
                    // Only IPv4 addresses are added; IPv6 addresses are skipped.
                    if (ipadd.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        var addr = ipadd.Address.ToString();
                        Debug.Log(addr);
                        LuaDLL.lua_pushstring(L, addr);

                        // appended to the list (the address was left below the table, which came back empty)
                        LuaDLL.lua_rawseti(L, -2, LuaDLL.lua_objlen(L, -2) + 1);
                    }
                }
            }
        }

        // Returns the array indexed from 1, which is empty if no address matched.
        return 1;
    }

    public static void Register(IntPtr L)
    {
        Lua_funcs = new LuaL_Reg[]
        {
            new LuaL_Reg("GetAssetCaches", new LuaCSFunction(GetAssetCaches)),
            new LuaL_Reg("GetIPList", new LuaCSFunction(GetIPList)),
        };
        // Scripts call these as LProfilerHelper.GetAssetCaches and LProfilerHelper.GetIPList.
        LuaL_Reg.LuaL_SetFuncs(L, "LProfilerHelper", Lua_funcs);
    }
}
