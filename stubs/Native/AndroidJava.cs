// Stands in for the engine's JNI bridge (AndroidJavaObject/AndroidJavaClass). There is no Java VM: an object is
// a named handle, and Settings.Secure.getString reads this device's small settings table.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // android.provider.Settings.Secure values of this device.
        public static readonly Dictionary<string, string> SecureSettings = new Dictionary<string, string> { ["android_id"] = "0" };

        protected readonly string name;

        public AndroidJavaObject(string className) { name = className; }

        public T Call<T>(string method, params object[] args) { return Answer<T>(method, args); }

        public T CallStatic<T>(string method, params object[] args) { return Answer<T>(method, args); }

        public T GetStatic<T>(string field) { return Answer<T>(field, new object[0]); }

        private T Answer<T>(string member, object[] args)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name + "." + member);
            if (typeof(T) == typeof(string) && name == "android.provider.Settings$Secure" && member == "getString" && args.Length > 0
                && SecureSettings.TryGetValue(args[args.Length - 1] as string ?? "", out string v)) return (T)(object)v;
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
