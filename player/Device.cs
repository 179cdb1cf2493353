// Stand-in for the device under Unity's player: lines typed on standard input become the taps, clicks,
// keys, Java messages and pauses that the screen, the keys, the OS and Java send on a phone.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Reads standard input on a background thread; before each frame, Play acts on the lines that
    /// have come (see the README for the commands):
    ///   click PATH                    NGUI's click on the object GameObject.Find(PATH)
    ///   tap X Y                       a one-finger touch at the screen point: Began, Ended the next frame
    ///   key NAME                      the KeyCode NAME down for one frame (Escape: Android's back key)
    ///   message OBJECT METHOD TEXT    Java's UnitySendMessage to the scene object OBJECT
    ///   pause / resume                the app goes to the background and back
    /// </summary>
    public sealed class Device
    {
        readonly ConcurrentQueue<string> m_lines = new ConcurrentQueue<string>();
        // what the next frame brings: the end of a tap, the release of a key
        List<Action> m_next = new List<Action>();
        volatile bool m_typedInputEnded;

        public Device()
        {
            new Thread(Read) { IsBackground = true, Name = "stdin" }.Start();
        }

        // The end of typed input (Ctrl-D, the end of a piped script) closes the app; with no input at
        // all the player runs as it would without a device.
        void Read()
        {
            string line;
            bool typed = false;
            while ((line = Console.ReadLine()) != null)
            {
                m_lines.Enqueue(line);
                typed = true;
            }
            m_typedInputEnded = typed;
        }

        public void Play()
        {
            List<Action> due = m_next;
            m_next = new List<Action>();
            foreach (Action a in due)
                a();
            bool ended = m_typedInputEnded;
            string line;
            while (m_lines.TryDequeue(out line))
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                try { Act(line); }
                catch (Exception e) { Console.WriteLine("player: {0}: {1}", line, e.Message); }
            }
            if (ended)
                Application.Quit();
        }

        void Act(string line)
        {
            string[] w = line.Split(new char[] { ' ' }, 2);
            string arg = w.Length > 1 ? w[1].Trim() : "";
            switch (w[0])
            {
                case "click":
                    GameObject go = Find(arg);
                    if (go != null)
                        UICamera.Notify(go, "OnClick", null);
                    break;
                case "tap":
                    string[] xy = arg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    Touch t = new Touch();
                    t.position = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                    t.tapCount = 1;
                    t.phase = TouchPhase.Began;
                    Input.SetTouches(new Touch[] { t });
                    m_next.Add(() =>
                    {
                        t.phase = TouchPhase.Ended;
                        Input.SetTouches(new Touch[] { t });
                        m_next.Add(() => Input.SetTouches(null));
                    });
                    break;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
                    Input.PressKey(key);
                    m_next.Add(() => Input.ReleaseKey(key));
                    break;
                case "message":
                    string[] m = arg.Split(new char[] { ' ' }, 3);
                    GameObject target = Find(m[0]);
                    if (target != null)
                        target.SendMessage(m[1], m.Length > 2 ? m[2] : "");
                    break;
                case "pause":
                    EngineLoop.SendApplicationPause(true);
                    EngineLoop.SendApplicationFocus(false);
                    break;
                case "resume":
                    EngineLoop.SendApplicationFocus(true);
                    EngineLoop.SendApplicationPause(false);
                    break;
                default:
                    Console.WriteLine("player: unknown command: {0}", line);
                    break;
            }
        }

        static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
                Console.WriteLine("player: no object {0}", path);
            return go;
        }
    }
}
