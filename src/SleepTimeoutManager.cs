/*
 * Lets independent callers share control of Screen.sleepTimeout. Each caller gets an id from
 * addController and sets its priority and timeout through setController. After every change or
 * removal, the setting with the highest priority is applied, with ties decided by
 * compareSleepTimeoutType.
 */
using System.Collections.Generic;
using UnityEngine;


public class SleepTimeoutManager
{
    public enum Priority
    {
        Default = 0,
        Game = 10000,
        Update = 20000,
        MessageBox = 30000,
    }
    
    private class SettingItem
    {
        public int priority = 0;
        public int sleepTimeoutType;
    }

    private int m_currentId = 0;
    private Dictionary<int, SettingItem> m_settingMap = new Dictionary<int, SettingItem>();

    private SleepTimeoutManager() {}
    private static SleepTimeoutManager m_instance = new SleepTimeoutManager();
    public static SleepTimeoutManager Instance
    {
        get {
            return m_instance;
        }
    }

    /// <summary>
    /// New controllers start at priority 0 with SystemSetting and do not trigger a refresh until
    /// they are set.
    /// </summary>
    public int addController()
    {
        SettingItem item = new SettingItem();
        item.priority = 0;
        item.sleepTimeoutType = SleepTimeout.SystemSetting;
        int controllerId = GenUniqueId();
        m_settingMap[controllerId] = item;
        return controllerId;
    }

    public void setController(int id, int priority, int sleepTimeoutType)
    {
        SettingItem item;
        if (m_settingMap.TryGetValue(id, out item))
        {
            item.priority = priority;
            item.sleepTimeoutType = sleepTimeoutType;
            RefreshSystemSetting();
        }
    }

    public void removeController(int id)
    {
        if (m_settingMap.Remove(id))
        {
            RefreshSystemSetting();
        }
    }

    

    /// <summary>
    /// Ids start at 1 and are never reused.
    /// </summary>
    int GenUniqueId()
    {
        return ++m_currentId;
    }

    // <0 left < right
    // =0 left == right
    // >0 left > right
    int compareSleepTimeoutType(int left, int right)
    {
        if ((left == SleepTimeout.NeverSleep) != (right == SleepTimeout.NeverSleep))
        {
            return (left != SleepTimeout.NeverSleep) ? -1 : 1;
        }
        if ((left == SleepTimeout.SystemSetting) != (right == SleepTimeout.SystemSetting))
        {
            return (left == SleepTimeout.SystemSetting) ? -1 : 1;
        }
        if (left != right)
        {
            return left <= right ? -1 : 1;
        }
        return 0;
    }

    void RefreshSystemSetting()
    {
        // Because the search starts at priority 0, controllers with negative priority never win;
        // if no controller is at 0 or above, the result is SystemSetting.
        int highestPriority = 0;
        int sleepTimeout = SleepTimeout.SystemSetting;
        foreach (SettingItem item in m_settingMap.Values)
        {
            if (item.priority > highestPriority)
            {
                highestPriority = item.priority;
                sleepTimeout = item.sleepTimeoutType;
            }
            else if (item.priority == highestPriority && compareSleepTimeoutType(item.sleepTimeoutType, sleepTimeout) > 0)
            {
                sleepTimeout = item.sleepTimeoutType;
            }
        }
        UnityEngine.Debug.Log("RefreshSystemSetting set sleepTimeout: " + sleepTimeout + " on pr " + highestPriority);
        UnityEngine.Screen.sleepTimeout = sleepTimeout;
    }
}
