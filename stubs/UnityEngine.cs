// Stand-in for the Unity engine (namespace UnityEngine): only what the SDK's scripts use, and what
// the host's part (the example, the tests) needs to play the engine and the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class GameObject : Object
    {
        private static readonly List<GameObject> mObjects = new List<GameObject>();
        private readonly List<MonoBehaviour> mComponents = new List<MonoBehaviour>();

        public string name;

        public GameObject(string szName)
        {
            name = szName;
            mObjects.Add(this);
        }

        /// <summary>
        /// Matches the exact name among every GameObject ever made here, since none are ever
        /// removed; Unity's Find returns only active objects and also accepts hierarchy paths.
        /// </summary>
        public static GameObject Find(string szName)
        {
            return mObjects.Find(kObject => kObject.name == szName);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T kComponent = new T();
            kComponent.gameObject = this;
            mComponents.Add(kComponent);
            Invoke(kComponent, "Awake", null);
            return kComponent;
        }

        /// <summary>
        /// A method that no component has is skipped silently here, while Unity's SendMessage, with
        /// its default options, logs an error when nothing receives the message.
        /// </summary>
        public void SendMessage(string szMethod, object kValue)
        {
            foreach (MonoBehaviour kComponent in mComponents.ToArray())
                Invoke(kComponent, szMethod, kValue);
        }

        // Runs a script's message method as the engine does: what it throws is logged, not raised.
        private static void Invoke(MonoBehaviour kComponent, string szMethod, object kValue)
        {
            MethodInfo kMethod = kComponent.GetType().GetMethod(szMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (kMethod == null)
                return;

            try
            {
                kMethod.Invoke(kComponent, kMethod.GetParameters().Length == 0 ? null : new object[] { kValue });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float fX, float fY, float fZ)
        {
            x = fX;
            y = fY;
            z = fZ;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    /// <summary>
    /// Unity's Assert and Warning members are absent, so Log and Exception have different numeric
    /// values here than in Unity.
    /// </summary>
    public enum LogType
    {
        Error,
        Log,
        Exception,
    }

    public static class Debug
    {
        public static void Log(object kMessage)
        {
            Write(kMessage + "", string.Empty, LogType.Log);
        }

        public static void LogError(object kMessage)
        {
            Write(kMessage + "", string.Empty, LogType.Error);
        }

        public static void LogException(Exception e)
        {
            Write(e.GetType().Name + ": " + e.Message, e.StackTrace ?? string.Empty, LogType.Exception);
        }

        private static void Write(string szCondition, string szStack, LogType eType)
        {
            Console.WriteLine(szCondition);
            if (Application.mLogCallback != null)
                Application.mLogCallback(szCondition, szStack, eType);
        }
    }

    public enum RuntimePlatform
    {
        LinuxEditor,
        Android,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback mLogCallback;

        // The stand-in device's, set by the host.
        public static RuntimePlatform platform { get; set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void RegisterLogCallback(LogCallback kHandler)
        {
            mLogCallback = kHandler;
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> mAssets = new Dictionary<string, Object>();

        public static Object Load(string szPath)
        {
            Object kAsset;
            mAssets.TryGetValue(szPath, out kAsset);
            return kAsset;
        }

        // The host's part: the asset that the built game holds under Resources/szPath.
        public static void Put(string szPath, Object kAsset)
        {
            mAssets[szPath] = kAsset;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Serialises through LitJson's JsonMapper instead of Unity's own serializer, so the output
        /// need not match Unity's JsonUtility.
        /// </summary>
        public static string ToJson(object kObject)
        {
            return LitJson.JsonMapper.ToJson(kObject);
        }
    }
}
