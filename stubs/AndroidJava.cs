// Stand-in for the Unity engine's Android runtime (AndroidJavaObject, AndroidJavaClass): a Java class
// name resolves to the stand-in class of the same full name in this project, reached by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly object mObject;

        internal AndroidJavaObject(object kObject)
        {
            mObject = kObject;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose releases the Java reference the
        /// object holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly Type mClass;

        public AndroidJavaClass(string szClassName) : base(null)
        {
            mClass = Type.GetType(szClassName);
            // A missing class throws TypeLoadException here, where Unity throws
            // AndroidJavaException.
            if (mClass == null)
                throw new TypeLoadException("java.lang.ClassNotFoundException: " + szClassName);
        }

        public void CallStatic(string szMethod, params object[] kArgs)
        {
            Call(szMethod, kArgs);
        }

        public T CallStatic<T>(string szMethod, params object[] kArgs)
        {
            return Wrap<T>(Call(szMethod, kArgs));
        }

        public T GetStatic<T>(string szField)
        {
            return Wrap<T>(mClass.GetField(szField, BindingFlags.Public | BindingFlags.Static).GetValue(null));
        }

        private object Call(string szMethod, object[] kArgs)
        {
            object[] kJavaArgs = Array.ConvertAll(kArgs, kArg => kArg is AndroidJavaObject ? ((AndroidJavaObject)kArg).mObject : kArg);
            try
            {
                return mClass.GetMethod(szMethod, BindingFlags.Public | BindingFlags.Static).Invoke(null, kJavaArgs);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static T Wrap<T>(object kValue)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(kValue);
            return (T)kValue;
        }
    }
}
