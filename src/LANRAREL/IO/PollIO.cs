using System.Collections.Generic;

namespace LANRAREL.IO
{
    /// <summary>
    /// Keeps the open sessions. Each session runs its own thread, so Init has nothing to start;
    /// CloseIO closes every open session.
    /// </summary>
    public static class PollIO
    {
        private static readonly List<Session> s_sessions = new List<Session>();

        public static void Init()
        {
        }

        public static void CloseIO()
        {
            Session[] sessions;
            lock (s_sessions)
            {
                sessions = s_sessions.ToArray();
                s_sessions.Clear();
            }
            foreach (Session s in sessions)
            {
                s.Close();
            }
        }

        internal static void Add(Session s)
        {
            lock (s_sessions)
            {
                s_sessions.Add(s);
            }
        }

        internal static void Remove(Session s)
        {
            lock (s_sessions)
            {
                s_sessions.Remove(s);
            }
        }
    }
}
