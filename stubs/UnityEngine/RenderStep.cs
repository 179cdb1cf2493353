// Stand-in for UnityEngine (Unity engine): the render step of a frame. Not a Unity API. Nothing is drawn:
// each enabled camera (by depth) and each Camera.Render call sends the script callbacks a camera sends
// while it renders, in the engine's order: OnPreCull, OnPreRender, OnWillRenderObject (scripts on
// objects with an enabled renderer on a layer the camera sees), OnPostRender, then the OnRenderImage
// chain of the camera's scripts over temporary render textures, the last one writing to the
// camera's target texture (null: the screen).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class RenderStep
    {
        static readonly Dictionary<string, Dictionary<Type, MethodInfo>> s_methods = new Dictionary<string, Dictionary<Type, MethodInfo>>();
        // Scripts inside their OnWillRenderObject: a camera rendered from there does not call them again.
        static readonly HashSet<MonoBehaviour> s_inWillRender = new HashSet<MonoBehaviour>();

        static MethodInfo Find(Type type, string name, int argCount)
        {
            Dictionary<Type, MethodInfo> d;
            if (!s_methods.TryGetValue(name, out d))
            {
                d = new Dictionary<Type, MethodInfo>();
                s_methods[name] = d;
            }
            MethodInfo found;
            if (d.TryGetValue(type, out found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            d[type] = found;
            return found;
        }

        static bool Ready(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.IsLive;
        }

        static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb);
            }
            catch (Exception e)
            {
                Debug.LogException(e, mb);
            }
        }

        static void Send(List<MonoBehaviour> scripts, string name)
        {
            foreach (MonoBehaviour mb in scripts)
            {
                if (!Ready(mb))
                    continue;
                MethodInfo m = Find(mb.GetType(), name, 0);
                if (m != null)
                    Call(mb, m, null);
            }
        }

        static List<MonoBehaviour> ScriptsOf(GameObject go)
        {
            List<MonoBehaviour> r = new List<MonoBehaviour>();
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                    r.Add(mb);
            }
            return r;
        }

        internal static void Render(Camera cam)
        {
            if (cam == null || cam.gameObject == null)
                return;
            List<MonoBehaviour> own = ScriptsOf(cam.gameObject);
            Send(own, "OnPreCull");
            Send(own, "OnPreRender");
            // OnWillRenderObject is sent here after OnPreRender; Unity sends it before
            // OnPreRender, and it also sends OnRenderObject, which this stub never sends.
            SendWillRenderObject(cam);
            Send(own, "OnPostRender");
            RunImageEffects(cam, own);
        }

        static void SendWillRenderObject(Camera cam)
        {
            foreach (MonoBehaviour mb in EngineLoop.LiveBehaviours())
            {
                if (!Ready(mb) || s_inWillRender.Contains(mb))
                    continue;
                GameObject go = mb.gameObject;
                // Only the layer mask and an enabled Renderer are tested. Unity calls
                // OnWillRenderObject only for objects the camera sees, so here objects outside the
                // view are called as well.
                if ((cam.cullingMask & (1 << go.layer)) == 0)
                    continue;
                Renderer r = go.GetComponent<Renderer>();
                if (r == null || !r.enabled)
                    continue;
                MethodInfo m = Find(mb.GetType(), "OnWillRenderObject", 0);
                if (m == null)
                    continue;
                s_inWillRender.Add(mb);
                try
                {
                    Call(mb, m, null);
                }
                finally
                {
                    s_inWillRender.Remove(mb);
                }
            }
        }

        static void RunImageEffects(Camera cam, List<MonoBehaviour> own)
        {
            List<KeyValuePair<MonoBehaviour, MethodInfo>> effects = new List<KeyValuePair<MonoBehaviour, MethodInfo>>();
            foreach (MonoBehaviour mb in own)
            {
                if (!Ready(mb))
                    continue;
                MethodInfo m = Find(mb.GetType(), "OnRenderImage", 2);
                if (m != null)
                    effects.Add(new KeyValuePair<MonoBehaviour, MethodInfo>(mb, m));
            }
            if (effects.Count == 0)
                return;
            int w = Math.Max(1, cam.pixelWidth), h = Math.Max(1, cam.pixelHeight);
            // The chain's first source is a blank temporary texture with nothing drawn into it; in
            // Unity it holds the image the camera just rendered.
            RenderTexture source = RenderTexture.GetTemporary(w, h, 24);
            for (int i = 0; i < effects.Count; i++)
            {
                bool last = i == effects.Count - 1;
                RenderTexture dest = last ? cam.targetTexture : RenderTexture.GetTemporary(w, h, 24);
                Call(effects[i].Key, effects[i].Value, new object[] { source, dest });
                RenderTexture.ReleaseTemporary(source);
                source = dest;
            }
        }
    }
}
