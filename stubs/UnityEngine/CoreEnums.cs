// Stand-in for UnityEngine (Unity engine): core enums and attributes (values as in Unity 4.x/5.x).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { componentMenu = menuName; }
        public AddComponentMenu(string menuName, int order) { componentMenu = menuName; componentOrder = order; }
        public string componentMenu { get; private set; }
        public int componentOrder { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { menuItem = itemName; }
        public readonly string menuItem;
    }
}

namespace UnityEngine.Assertions
{
    // Stand-in for UnityEngine.Assertions (Unity engine): assertion helpers that log failures.
    public static class Assert
    {
        public static bool raiseExceptions = false;

        /// <summary>
        /// Every check here runs in every build. Unity marks its assertion methods as conditional
        /// on UNITY_ASSERTIONS, so calls to them are removed where that symbol is not defined.
        /// </summary>
        static void Fail(string message)
        {
            if (raiseExceptions) throw new AssertionException("Assertion failed", message);
            Debug.LogAssertion("Assertion failed. " + message);
        }

        public static void IsTrue(bool condition) { if (!condition) Fail("Value was False"); }
        public static void IsTrue(bool condition, string message) { if (!condition) Fail(message); }
        public static void IsFalse(bool condition) { if (condition) Fail("Value was True"); }
        public static void IsFalse(bool condition, string message) { if (condition) Fail(message); }
        public static void IsNull(object value) { if (value != null && !(value is UnityEngine.Object && !(UnityEngine.Object)value)) Fail("Value was not Null"); }
        public static void IsNull(object value, string message) { if (value != null && !(value is UnityEngine.Object && !(UnityEngine.Object)value)) Fail(message); }
        public static void IsNotNull(object value) { if (value == null || (value is UnityEngine.Object && !(UnityEngine.Object)value)) Fail("Value was Null"); }
        public static void IsNotNull(object value, string message) { if (value == null || (value is UnityEngine.Object && !(UnityEngine.Object)value)) Fail(message); }
        public static void AreEqual<T>(T expected, T actual) { if (!System.Collections.Generic.EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are not equal. Expected: " + expected + " Actual: " + actual); }
        public static void AreEqual<T>(T expected, T actual, string message) { if (!System.Collections.Generic.EqualityComparer<T>.Default.Equals(expected, actual)) Fail(message); }
        public static void AreNotEqual<T>(T expected, T actual) { if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are equal: " + actual); }
        public static void AreNotEqual<T>(T expected, T actual, string message) { if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(expected, actual)) Fail(message); }
    }

    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(message + ": " + userMessage) { }
    }
}

namespace AOT
{
    // Stand-in for the AOT attribute of Unity's Mono (marks static methods handed to native code).
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
