// Stand-in for the Unity engine API (not the real engine): AndroidJavaObject and
// AndroidJavaClass. There is no Java VM here: every call does nothing, says so in the log and
// returns the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            NotAvailable("new AndroidJavaObject(\"" + className + "\")");
        }

        // Used by AndroidJavaClass, which logs its own creation.
        private protected AndroidJavaObject(bool isClass, string className)
        {
            this.className = className;
            NotAvailable("new AndroidJavaClass(\"" + className + "\")");
        }

        public void Call(string methodName, params object[] args)
        {
            NotAvailable(className + "." + methodName + "()");
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            NotAvailable(className + "." + methodName + "()");
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            NotAvailable(className + "." + fieldName);
            return default(FieldType);
        }

        public void Dispose()
        {
        }

        static void NotAvailable(string what)
        {
            Debug.Log("Android call not available here (no Java VM), did nothing: " + what);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(true, className)
        {
        }
    }
}
