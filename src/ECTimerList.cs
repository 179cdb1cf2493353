using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LuaInterface;

/// <summary>
/// A list of timers whose callbacks are Lua functions held in the registry. EntryPoint owns two
/// lists (normal and late) and every ECObjectComponent that adds a timer owns one; each list is
/// ticked by its owner once a frame.
///
/// A timer fires when Time.time reaches its next play time. The callback is the registry function
/// cbFuncRef, called with the registry value cbSelfRef as its only argument when that is not
/// LUA_NOREF, else with no argument. A bOnce timer is removed after it fires; other timers fire
/// again ttl seconds later. Removing a timer releases both registry references.
///
/// Ids come from one counter shared by all lists, so an id names one timer in the whole game
/// (EntryPoint removes a global id from both of its lists).
/// </summary>
public class ECTimerList
{
    private class Timer
    {
        public int Id;
        public float TTL;
        public bool Once;
        public int FuncRef;
        public int SelfRef;
        public float NextTime;
        // Time after which DelayTimer's limit removes the timer; negative when there is no limit.
        public float RemoveTime = -1.0f;
        public int FireCount;
        public bool Removed;
    }

    /// <summary>
    /// Every registered list with the GameObject that owns it.
    /// </summary>
    public static Dictionary<ECTimerList, GameObject> s_instanceMap = new Dictionary<ECTimerList, GameObject>();

    /// <summary>
    /// The number of live timers in all lists.
    /// </summary>
    public static int total_count = 0;

    private static int s_nextId = 0;

    private readonly Dictionary<int, Timer> m_timers = new Dictionary<int, Timer>();
    // Timers in the order they were added; Tick fires due timers in this order.
    private readonly List<Timer> m_order = new List<Timer>();
    private readonly List<Timer> m_tickSnapshot = new List<Timer>();

    public ECTimerList()
    {
    }

    public static void RegisterTimerList(ECTimerList list, GameObject owner)
    {
        if (list == null)
            return;
        s_instanceMap[list] = owner;
    }

    public static void UnregisterTimerList(ECTimerList list)
    {
        if (list == null)
            return;
        s_instanceMap.Remove(list);
    }

    /// <summary>
    /// One line per registered list: its owner's name and its live timer count.
    /// </summary>
    public static string GetAllDebugInfo()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("timer lists: {0}, timers: {1}\n", s_instanceMap.Count, total_count);
        foreach (KeyValuePair<ECTimerList, GameObject> pair in s_instanceMap)
        {
            string owner = pair.Value != null ? pair.Value.name : "(none)";
            sb.AppendFormat("{0}: {1}\n", owner, pair.Key.GetEnableCount());
        }
        return sb.ToString();
    }

    private static float Now
    {
        get { return Time.time; }
    }

    /// <summary>
    /// Adds a timer and returns its id. With rightNow the first firing is on the next Tick instead
    /// of ttl seconds from now.
    /// </summary>
    public int AddTimer(float ttl, bool bOnce, int cbFuncRef, int cbSelfRef, bool rightNow)
    {
        Timer t = new Timer();
        t.Id = ++s_nextId;
        t.TTL = ttl;
        t.Once = bOnce;
        t.FuncRef = cbFuncRef;
        t.SelfRef = cbSelfRef;
        t.NextTime = rightNow ? Now : Now + ttl;
        m_timers.Add(t.Id, t);
        m_order.Add(t);
        ++total_count;
        return t.Id;
    }

    /// <summary>
    /// Moves the timer's next firing to ttl seconds from now. When maxDurationToRemove is not
    /// negative, the timer is removed without firing once that many seconds have passed from this
    /// call. Returns the id, or 0 when the id is unknown.
    /// </summary>
    public int DelayTimer(int id, float ttl, float maxDurationToRemove = -1)
    {
        Timer t;
        if (!m_timers.TryGetValue(id, out t))
            return 0;

        t.NextTime = Now + ttl;
        if (maxDurationToRemove >= 0)
            t.RemoveTime = Now + maxDurationToRemove;
        return t.Id;
    }

    public void RemoveTimer(int id)
    {
        Timer t;
        if (!m_timers.TryGetValue(id, out t))
            return;
        Remove(t);
    }

    /// <summary>
    /// Starts the timer's period again from now; ttl_new replaces the period unless it is -1.
    /// </summary>
    public void ResetTimer(int id, float ttl_new)
    {
        Timer t;
        if (!m_timers.TryGetValue(id, out t))
            return;
        if (ttl_new != -1.0f)
            t.TTL = ttl_new;
        t.NextTime = Now + t.TTL;
    }

    /// <summary>
    /// Sets the time, in seconds from now, until the timer next fires.
    /// </summary>
    public void SetTimer(int id, float nextPlayTime)
    {
        Timer t;
        if (!m_timers.TryGetValue(id, out t))
            return;
        t.NextTime = Now + nextPlayTime;
    }

    public int GetEnableCount()
    {
        return m_timers.Count;
    }

    /// <summary>
    /// One line about the timer, or string.Empty when this list has no timer with that id.
    /// </summary>
    public string PrintTimer(int id)
    {
        Timer t;
        if (!m_timers.TryGetValue(id, out t))
            return string.Empty;
        return Describe(t);
    }

    public string PrintAllTimers()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Timer t in m_order)
        {
            sb.Append(Describe(t));
        }
        return sb.ToString();
    }

    private static string Describe(Timer t)
    {
        return string.Format("timer {0}: ttl {1} once {2} next {3:F3} fired {4} func {5} self {6}\n",
            t.Id, t.TTL, t.Once, t.NextTime - Now, t.FireCount, t.FuncRef, t.SelfRef);
    }

    /// <summary>
    /// Removes every timer of the list.
    /// </summary>
    public void Clear()
    {
        foreach (Timer t in m_order.ToArray())
        {
            Remove(t);
        }
    }

    /// <summary>
    /// Fires the timers that are due. Timers added by a callback wait for the next Tick; timers
    /// removed by a callback do not fire.
    /// </summary>
    public void Tick()
    {
        if (m_order.Count == 0)
            return;

        float now = Now;
        m_tickSnapshot.Clear();
        m_tickSnapshot.AddRange(m_order);
        foreach (Timer t in m_tickSnapshot)
        {
            if (t.Removed)
                continue;
            if (t.RemoveTime >= 0 && now >= t.RemoveTime)
            {
                Remove(t);
                continue;
            }
            if (now < t.NextTime)
                continue;

            ++t.FireCount;
            if (t.Once)
            {
                // Held until the call returns so the function stays referenced while it runs.
                m_timers.Remove(t.Id);
                m_order.Remove(t);
                --total_count;
                t.Removed = true;
                Fire(t);
                Unref(t);
            }
            else
            {
                t.NextTime = now + t.TTL;
                Fire(t);
            }
        }
        m_tickSnapshot.Clear();
    }

    private static void Fire(Timer t)
    {
        if (wLua.L == null || t.FuncRef == LUAREF.LUA_NOREF)
            return;

        IntPtr L = wLua.L.L;
        int oldTop = LuaDLL.lua_gettop(L);
        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, t.FuncRef);
        if (!LuaDLL.lua_isfunction(L, -1))
        {
            LuaDLL.lua_settop(L, oldTop);
            return;
        }
        int nargs = 0;
        if (t.SelfRef != LUAREF.LUA_NOREF)
        {
            LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, t.SelfRef);
            nargs = 1;
        }
        // Call runs protected and logs a Lua error with its traceback.
        wLua.L.Call(nargs);
        LuaDLL.lua_settop(L, oldTop);
    }

    private void Remove(Timer t)
    {
        if (t.Removed)
            return;
        t.Removed = true;
        m_timers.Remove(t.Id);
        m_order.Remove(t);
        --total_count;
        Unref(t);
    }

    private static void Unref(Timer t)
    {
        if (wLua.L == null)
            return;
        IntPtr L = wLua.L.L;
        if (t.FuncRef != LUAREF.LUA_NOREF)
            LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, t.FuncRef);
        if (t.SelfRef != LUAREF.LUA_NOREF)
            LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, t.SelfRef);
        t.FuncRef = LUAREF.LUA_NOREF;
        t.SelfRef = LUAREF.LUA_NOREF;
    }
}
