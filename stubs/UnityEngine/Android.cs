// Stand-in for Unity's UnityEngine.AndroidJavaClass and AndroidJavaObject (engine host program; not rebuilt, plain working replacement).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A stand-in Java bridge that knows no installed package: any static field or call that
    /// returns an object gives another stand-in object, except getLaunchIntentForPackage (null, as
    /// Android answers for a package that is not installed) and getPackageInfo (throws, like
    /// Android's NameNotFoundException). So IsAppInstalled comes out false.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (methodName == "getPackageInfo")
                throw new Exception("android.content.pm.PackageManager$NameNotFoundException: " + (args.Length > 0 ? args[0] : ""));
            if (methodName == "getLaunchIntentForPackage") return default(ReturnType);
            if (typeof(ReturnType) == typeof(AndroidJavaObject)) return (ReturnType)(object)new AndroidJavaObject(className + "." + methodName);
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(FieldType);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
