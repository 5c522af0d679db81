// Stands in for the engine's JNI bridge (AndroidJavaObject/AndroidJavaClass). There is no Java VM: an object is
// a named handle, and Settings.Secure.getString answers this device's android_id, "0".
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string name;

        public AndroidJavaObject(string className) { name = className; }

        public T Call<T>(string method, params object[] args) { return Answer<T>(method, args); }

        public T CallStatic<T>(string method, params object[] args) { return Answer<T>(method, args); }

        public T GetStatic<T>(string field) { return Answer<T>(field, new object[0]); }

        private T Answer<T>(string member, object[] args)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name + "." + member);
            if (typeof(T) == typeof(string) && name == "android.provider.Settings$Secure" && member == "getString" && args.Length > 0
                && args[args.Length - 1] as string == "android_id") return (T)(object)"0";
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
