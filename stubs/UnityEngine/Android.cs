// Stand-in for UnityEngine (Unity engine): the Java bridge (AndroidJavaObject, AndroidJavaClass,
// AndroidJavaProxy). There is no Java VM. Each call is written to AndroidJavaObject.CallLog and
// answered with a plain value that lets the game run: storage permission granted, the package name
// (STANDIN_PACKAGE_NAME or "com.example.game"), files dir = Application.persistentDataPath, OBB dir =
// persistentDataPath/obb, version code 1, OBB download complete, "currentActivity" and
// "getApplicationContext" give objects. Everything else answers default(T). Store, billing, payment,
// licence and purchase queries always answer unpaid/refused. The store's update check
// (WGPlatform.WGCheckNeedUpdate) answers "no update" through a Unity message.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call made through the bridge, as "Class.Method(arg, ...)" (for tests).</summary>
        public static readonly List<string> CallLog = new List<string>();

        static readonly Dictionary<string, object> s_answers = new Dictionary<string, object>();
        readonly Dictionary<string, object> m_fields = new Dictionary<string, object>();
        protected readonly string m_className;

        /// <summary>
        /// Unlike Unity, which creates the Java object through JNI, this stub only records the
        /// call; no Java object exists behind it.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className ?? "";
            Log("<init>", args);
        }

        /// <summary>Sets the answer that calls or field reads of this name give from now on (tests/host).</summary>
        public static void SetAnswer(string memberName, object value)
        {
            lock (s_answers)
                s_answers[memberName] = value;
        }

        public static void ClearAnswers()
        {
            lock (s_answers)
                s_answers.Clear();
        }

        public string className { get { return m_className; } }

        void Log(string member, object[] args)
        {
            string a = "";
            if (args != null)
            {
                string[] parts = new string[args.Length];
                for (int i = 0; i < args.Length; i++)
                    parts[i] = args[i] == null ? "null" : args[i].ToString();
                a = string.Join(", ", parts);
            }
            lock (CallLog)
                CallLog.Add(m_className + "." + member + "(" + a + ")");
        }

        static bool IsPaymentQuery(string member)
        {
            string m = member.ToLowerInvariant();
            return m.Contains("pay") || m.Contains("purchase") || m.Contains("billing") || m.Contains("licen")
                || m.Contains("store") || m.Contains("receipt") || m.Contains("subscri") || m.Contains("entitle");
        }

        static object Answer(string member)
        {
            if (IsPaymentQuery(member))
                return null;
            lock (s_answers)
            {
                object v;
                if (s_answers.TryGetValue(member, out v))
                    return v;
            }
            switch (member)
            {
                case "currentActivity":
                    return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
                case "getApplicationContext":
                    return new AndroidJavaObject("android.content.Context");
                case "isExternalStoragePermissionGranted":
                    return true;
                case "getPackageName":
                    string pkg = Environment.GetEnvironmentVariable("STANDIN_PACKAGE_NAME");
                    return string.IsNullOrEmpty(pkg) ? "com.example.game" : pkg;
                case "getExternalFilesDir":
                case "getFilesDir":
                    return Application.persistentDataPath;
                case "getObbDir":
                    return Application.persistentDataPath + "/obb";
                case "getVersionCode":
                    return 1;
                case "getObbState":
                    return 5; // completed
                case "getObbProgress":
                    return 1f;
                case "getObbStatusText":
                case "getObbProgressText":
                case "getObbDownloadSpeedText":
                    return "";
                default:
                    return null;
            }
        }

        static T Convert<T>(object v)
        {
            if (v == null)
                return default(T);
            if (v is T)
                return (T)v;
            try
            {
                return (T)System.Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Log(methodName, args);
            // Unity calls the Java method; this stub answers from its own table, and a name it
            // does not know gives default(ReturnType) where Unity throws for a missing method.
            return Convert<ReturnType>(Answer(methodName));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Log(methodName, args);
            // The store SDK's update check (WGPlatform.WGCheckNeedUpdate) answers on a later frame by a
            // Unity message to "ProgramUpdateYYB": no update (updateMethod 0).
            if (methodName == "WGCheckNeedUpdate")
                EngineLoop.Post(() =>
                {
                    GameObject target = GameObject.Find("ProgramUpdateYYB");
                    if (target != null)
                        target.SendMessage("OnCheckNeedUpdateInfo", "<info><newApkSize>0</newApkSize><newFeature></newFeature>"
                            + "<patchSize>0</patchSize><status>0</status><updateDownloadUrl></updateDownloadUrl><updateMethod>0</updateMethod></info>");
                });
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return Convert<ReturnType>(Answer(methodName));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            Log(fieldName, null);
            object v;
            if (m_fields.TryGetValue(fieldName, out v))
                return Convert<FieldType>(v);
            return Convert<FieldType>(Answer(fieldName));
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            Log(fieldName, new object[] { val });
            m_fields[fieldName] = val;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Log(fieldName, null);
            return Convert<FieldType>(Answer(fieldName));
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            Log(fieldName, new object[] { val });
            // Unity sets a static field of this Java class; this stub puts the value in the answer
            // table shared by every object, so later calls and field reads of that name anywhere
            // give it.
            lock (s_answers)
                s_answers[fieldName] = val;
        }

        /// <summary>
        /// Unity returns the JNI reference here; this stub always gives a zero pointer.
        /// </summary>
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }

        /// <summary>
        /// Unity releases the JNI reference on Dispose; this stub does nothing.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Java interface implemented in C#: the stand-in never calls it from Java.</summary>
    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }
        public AndroidJavaProxy(AndroidJavaClass javaInterface) { this.javaInterface = javaInterface; }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            System.Reflection.MethodInfo m = GetType().GetMethod(methodName);
            if (m == null)
                return null;
            return m.Invoke(this, args) as AndroidJavaObject;
        }
    }
}
