// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity engine's JNI bridge): no Java
// runs; each call is written on the console as "[JNI] class.member(arguments)" (that is how analytics
// hits are seen). The locale's country answers UNITY_DEVICE_COUNTRY (default "US"); other calls answer
// a Java object for object fields and the type's default otherwise.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Write(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Write(methodName, args);
            if (className == "com.drarevio.locale.LocaleWrapper" && methodName == "getDefaultCountry")
            {
                return (ReturnType)(object)(Environment.GetEnvironmentVariable("UNITY_DEVICE_COUNTRY") ?? "US");
            }
            return Answer<ReturnType>(className + "." + methodName + "()");
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Write(fieldName, null);
            return Answer<FieldType>(className + "." + fieldName);
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className;
        }

        private static T Answer<T>(string source)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(source) : default(T);
        }

        private void Write(string member, object[] args)
        {
            string call = className + "." + member;
            if (args != null) call += "(" + string.Join(", ", args.Select(Format)) + ")";
            Console.WriteLine("[JNI] " + call);
        }

        private static string Format(object arg)
        {
            if (arg == null) return "null";
            if (arg is string) return "\"" + arg + "\"";
            if (arg is bool) return (bool)arg ? "true" : "false";
            return Convert.ToString(arg, CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
