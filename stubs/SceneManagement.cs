// Stand-in for the Unity engine's scene management (namespace UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string szName, int nBuildIndex)
        {
            name = szName;
            // The path is always made from the name here; Unity gives the scene asset's real
            // project path.
            path = "Assets/Scenes/" + szName + ".unity";
            buildIndex = nBuildIndex;
        }

        public string name { get; }
        public string path { get; }
        public int buildIndex { get; }

        public bool IsValid()
        {
            return name != null;
        }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public static class SceneManager
    {
        private static readonly List<string> mBuildScenes = new List<string>();
        private static readonly List<Scene> mScenes = new List<Scene>();
        private static Scene mActiveScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount
        {
            get { return mScenes.Count; }
        }

        public static Scene GetActiveScene()
        {
            return mActiveScene;
        }

        public static Scene GetSceneAt(int nIndex)
        {
            return mScenes[nIndex];
        }

        // The host's part: loads a scene, raising the events in the engine's order.
        public static void LoadScene(string szName, LoadSceneMode eMode = LoadSceneMode.Single)
        {
            // Any name loads here, at once; Unity loads only scenes in the build settings and
            // finishes the load in the next frame.
            if (!mBuildScenes.Contains(szName))
                mBuildScenes.Add(szName);

            Scene kScene = new Scene(szName, mBuildScenes.IndexOf(szName));
            List<Scene> kUnloaded = new List<Scene>();
            if (eMode == LoadSceneMode.Single)
            {
                kUnloaded.AddRange(mScenes);
                mScenes.Clear();
            }
            mScenes.Add(kScene);

            if (eMode == LoadSceneMode.Single)
            {
                Scene kOldScene = mActiveScene;
                mActiveScene = kScene;
                activeSceneChanged?.Invoke(kOldScene, kScene);
            }
            sceneLoaded?.Invoke(kScene, eMode);
            foreach (Scene kOld in kUnloaded)
                sceneUnloaded?.Invoke(kOld);
        }
    }
}
