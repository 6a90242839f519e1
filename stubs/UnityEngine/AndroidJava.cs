// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (engine not available here).
// There is no Java side: every call is recorded in AndroidJavaObject.Calls as "method(arg1, arg2)".
// Nothing ever answers a purchase, so billing always stays unpaid; only a test that calls the
// game's own callback stands in for the platform's answer.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();

        static AndroidJavaObject() { Engine.ResetHooks += Calls.Clear; }

        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return default(T); }

        // The player class's currentActivity is the stand-in activity; other fields are unset.
        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            return default(T);
        }

        public void Dispose() { }

        static void Record(string methodName, object[] args)
        {
            var parts = new List<string>();
            if (args != null) foreach (object a in args) parts.Add(Convert.ToString(a, CultureInfo.InvariantCulture));
            Calls.Add(methodName + "(" + string.Join(", ", parts) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
