// Stand-in for the Tapjoy ad service's Unity runtime: the types that TapjoyUnityInit and
// TapjoyCallbacksSample use. Scene events are logged, and the active scene kept.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public abstract class TapjoyRuntimeCallbacks
    {
        public abstract string GetFyberUserId();
    }
}

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        public static int InstallCount { get; private set; }

        public static void Install()
        {
            InstallCount++;
            Debug.Log("[Tapjoy] Android binding installed");
        }
    }

    public static class UnityCompat
    {
        public struct SceneCompat
        {
            public readonly object scene;
            public readonly bool isValid;
            public readonly int buildIndex;
            public readonly string name;
            public readonly string path;

            public SceneCompat(object kScene, bool bIsValid, int nBuildIndex, string szName, string szPath)
            {
                scene = kScene;
                isValid = bIsValid;
                buildIndex = nBuildIndex;
                name = szName;
                path = szPath;
            }
        }
    }

    public static class UnityDependency
    {
        public static Func<int> sceneCount;
        public static Func<UnityCompat.SceneCompat> GetActiveScene;
        public static Func<int, UnityCompat.SceneCompat> GetSceneAt;
        public static Func<object, string> ToJson;

        public static UnityCompat.SceneCompat ActiveScene { get; private set; }

        public static void OnActiveSceneChanged(UnityCompat.SceneCompat kOldScene, UnityCompat.SceneCompat kNewScene)
        {
            ActiveScene = kNewScene;
            Debug.Log("[Tapjoy] active scene changed: " + kOldScene.name + " -> " + kNewScene.name);
        }

        public static void OnSceneLoaded(UnityCompat.SceneCompat kScene, int nMode)
        {
            Debug.Log("[Tapjoy] scene loaded: " + kScene.name + " #" + kScene.buildIndex + " mode " + nMode);
        }

        public static void OnSceneUnloaded(UnityCompat.SceneCompat kScene)
        {
            Debug.Log("[Tapjoy] scene unloaded: " + kScene.name);
        }
    }
}
