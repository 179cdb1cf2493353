/*
 * Keeps time in several frames: static helpers measure UTC time since the Unix epoch and since
 * class load, and a separate offset tracks a challenge server's clock. Each instance learns the
 * game server's clock offset from timestamp messages. It also converts timestamps into local
 * dates, finds fixed points in the current Monday-based week, and holds a table of cooldowns that
 * Tick counts down each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using AssetUtility;
using System;

/// <summary>
/// CurTime is the time left and MaxTime its cap. The setters clamp CurTime to [0, MaxTime], and
/// Tick lowers it to no less than 0.
/// </summary>
public class CoolDownItem
{
    public float CurTime;
    public float MaxTime;
}

public class ECTimeManager
{
    /// <summary>
    /// Local seconds minus challenge-server seconds.
    /// </summary>
    private static long ChallengeTimeError = 0;
    public static byte MoveStampSn = 0;
    public Dictionary<int, CoolDownItem> CoolDownMap = new Dictionary<int, CoolDownItem>();

    /// <summary>
    /// m_dRecvTime is in milliseconds since the epoch, m_iServerTime is the last server timestamp
    /// received, and m_iTimeError is server seconds minus local seconds.
    /// </summary>
    double m_dRecvTime;
    int m_iServerTime;
    int m_iTimeError;
    int m_iTimeZoneBias = 0;

    public static DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    public static DateTime LocalEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
    public static DateTime Start = DateTime.UtcNow;

    public static double ServerDeltaTime = 0;

    public static long GetSecondsFromEpochL()
    {
        // Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds, truncated.
        return ((DateTime.UtcNow.Ticks - Epoch.Ticks)) / 10000000;
    }

    public static double GetSecondsFromEpoch()
    {
        return (DateTime.UtcNow - Epoch).TotalSeconds;
    }

    public static double GetMillisecondsFromEpoch()
    {
        return (DateTime.UtcNow - Epoch).TotalMilliseconds;
    }

    public static double GetSecondsFromStart()
    {
        return (DateTime.UtcNow - Start).TotalSeconds;
    }

    public static double GetMillisecondsFromStart()
    {
        return (DateTime.UtcNow - Start).TotalMilliseconds;
    }

    /// <summary>
    /// For local 1000 and server 990 the error is 10, and GetChallengeServerTime then returns local
    /// time minus 10.
    /// </summary>
    public static void SetChallengeServerTime(long nTime)
    {
        // send cmd use local time
        ChallengeTimeError = GetSecondsFromEpochL() - nTime;
    }

    public static long GetChallengeServerTime()
    {
        return GetSecondsFromEpochL() - ChallengeTimeError;
    }

    public ECTimeManager()
    {
        // Stored in minutes with the sign flipped, so a UTC+8 device gets -480.
        m_iTimeZoneBias = -(int)System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalSeconds / 60;
    }

    public float TimeScale
    {
        get
        {
            return Time.timeScale;
        }

        set
        {
            Time.timeScale = value;
        }
    }

    public void SetServerShutDownTime(int iServerTime, double dRecvTime = 0)
    {
        double delayTime = 0;

        if (dRecvTime != 0)
        {
            delayTime = ECTimeManager.GetMillisecondsFromEpoch() - dRecvTime;
        }
    }

    public void SetServerTime(int iSeverTime, double dRecvTime = 0)
    {
        double delayTime = 0;

        if (dRecvTime == 0)
        {
            m_dRecvTime = ECTimeManager.GetMillisecondsFromEpoch();
        }
        else
        {
            m_dRecvTime = dRecvTime;
            // The delay is how long ago the message arrived, in milliseconds.
            delayTime = ECTimeManager.GetMillisecondsFromEpoch() - dRecvTime;
        }

        m_iServerTime = iSeverTime;
        // Adding 0.5 rounds the difference before the int cast. Server 1000 with a 2000 ms delay
        // at local 1001.7 gives 2.5-1001.7 = -999.2, which becomes -999, so the error is 1.
        m_iTimeError = iSeverTime + (int)((delayTime * 0.001 + 0.5) - ECTimeManager.GetSecondsFromEpoch());
    }

    public int GetServerGMTTime()
    {
        // Following the example, (int)1001.7 + 1 = 1002, which is the server's 1000 plus the 2
        // seconds elapsed.
        return (int)ECTimeManager.GetSecondsFromEpoch() + m_iTimeError;
    }

    public DateTime GetTimeStampDateTime(int iTimeStamp)
    {
        // The epoch is shifted into the device's local zone, so adding the seconds gives local
        // time for that timestamp.
        DateTime _time_after_convert_to_local_time_zone = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        DateTime _GMT_time = _time_after_convert_to_local_time_zone.AddSeconds((double)iTimeStamp);
        return _GMT_time;
    }

    // dayofweek: 1-----7
    // hour: 0-----24
    public int GetServerTimeThisWeek(int dayofweek, int hour, int minute, bool bToUniversalTime)
    {
        // Sunday is remapped to 7, and subtracting the elapsed day, hour, minute and second yields
        // Monday 00:00:00. From Wednesday 15:30:20 that is 2d 15:30:20 back. Adding dayofweek=5,
        // hour=20 then gives Friday 20:00.
        DateTime currentTime = GetTimeStampDateTime(GetServerGMTTime());

        int iDayOfWeek = (int)currentTime.DayOfWeek;

        if (currentTime.DayOfWeek == DayOfWeek.Sunday)
        {
            iDayOfWeek = 7;
        }

        TimeSpan tsb = new TimeSpan(iDayOfWeek - 1, currentTime.Hour, currentTime.Minute, currentTime.Second);
        DateTime thisMon = currentTime - tsb;
        TimeSpan tss = new TimeSpan(dayofweek - 1, hour, minute, 0);
        DateTime timeStamp = thisMon + tss;

        if (bToUniversalTime)
        {
            timeStamp = System.TimeZone.CurrentTimeZone.ToUniversalTime(timeStamp);
        }

        // DateTime subtraction compares ticks and ignores Kind. The result counts local wall-clock
        // seconds unless the value was first converted to UTC, in which case it is a Unix
        // timestamp.
        return (int)(timeStamp - LocalEpoch).TotalSeconds;
    }

    /// <summary>
    /// Overrides the bias the constructor took from the device time zone.
    /// </summary>
    public void SetTimeZoneBias(int biasInMinutes)
    {
        m_iTimeZoneBias = biasInMinutes;
    }

    public int GetTimeZoneBias()
    {
        return m_iTimeZoneBias;
    }

    /// <summary>
    /// Returns 0 until a server time has arrived. After that it returns the server timestamp
    /// advanced by whole elapsed seconds, so 1000 plus 2.9 s gives 1002.
    /// </summary>
    public int GetSeverTimeStampDelta()
    {
        if (m_dRecvTime == 0)
            return 0;

        return m_iServerTime + (int)((ECTimeManager.GetMillisecondsFromEpoch() - m_dRecvTime) / 1000.0);
    }

    public void OnCmd_ServerTimeStamp(double dRecvTime, int time, int shutdown_timestamp)
    {
        SetServerTime(time, dRecvTime);

        if (shutdown_timestamp == 0)
        {
            SetServerShutDownTime(0);
        }
        else
        {
            SetServerShutDownTime(shutdown_timestamp, dRecvTime);
        }
    }

    /// <summary>
    /// Ids not in the table are ignored. With Cur 3 and Max 5, adding 4 clamps to 5 and adding -10
    /// clamps to 0.
    /// </summary>
    public void ModifyCoolDownData(int cdidx, float modify_time)
    {
        CoolDownItem data = null;
        CoolDownMap.TryGetValue(cdidx, out data);

        if (data != null)
        {
            float newtime = data.CurTime + modify_time;

            data.CurTime = Mathf.Clamp(newtime, 0, data.MaxTime);
        }
    }

    // 设置冷却时间，maxtime是冷却组的起始设置时间，curtime<=maxtime
    public void SetCoolDownData(int cdidx, float curtime, float maxtime)
    {
        CoolDownItem data = null;
        CoolDownMap.TryGetValue(cdidx, out data);

        if (data != null)
        {
            data.CurTime = Mathf.Clamp(curtime, 0, maxtime);
            data.MaxTime = maxtime;
        }
        else
        {
            data = new CoolDownItem();
            data.CurTime = Mathf.Clamp(curtime, 0, maxtime);
            data.MaxTime = maxtime;
            CoolDownMap[cdidx] = data;
        }
    }

    /// <summary>
    /// Returns the live entry, or null for an unknown id.
    /// </summary>
    public CoolDownItem GetCoolDownData(int idx)
    {
        CoolDownItem data = null;
        CoolDownMap.TryGetValue(idx, out data);

        return data;
    }

    // called in mainThread
    public bool Tick(float fDeltaTime)
    {
        int cdcount = CoolDownMap.Count;

        if (cdcount > 0)
        {
            float newtime;
            foreach (var item in CoolDownMap)
            {
                CoolDownItem cdinfo = item.Value;

                if (cdinfo.CurTime <= 0) continue;

                newtime = cdinfo.CurTime - fDeltaTime;
                cdinfo.CurTime = !(newtime > 0) ? 0 : newtime;
            }
        }

        return true;
    }
};
