// Stand-in for the engine's Java bridge (UnityEngine.AndroidJavaClass): a static call goes to the
// device plugin stand-in whose C# full name equals the Java class name.
using System;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        private Type plugin;

        public AndroidJavaClass(string className)
        {
            plugin = typeof(AndroidJavaClass).Assembly.GetType(className, true);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            plugin.GetMethod(methodName).Invoke(null, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)plugin.GetMethod(methodName).Invoke(null, args);
        }

        public void Dispose() { }
    }
}
