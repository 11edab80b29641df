/*
 * On the first Awake of any instance, installs the Android API binding and connects Unity's scene
 * system to UnityDependency. Scene events are forwarded as callbacks, and scene queries are
 * supplied as delegates. Each of them converts Unity's Scene into a SceneCompat through Wrap. The
 * static flag makes this setup run only once, so later instances do nothing.
 */
using UnityEngine;
using JsonUtility = UnityEngine.JsonUtility;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using LoadSceneMode = UnityEngine.SceneManagement.LoadSceneMode;
using UnityCompat = TapjoyUnity.Internal.UnityCompat;
using UnityDependency = TapjoyUnity.Internal.UnityDependency;

namespace TapjoyUnity.Internal {
    public sealed class TapjoyUnityInit : MonoBehaviour {
        static bool initialized = false;

        void Awake() {
            if (!initialized) {
                initialized = true;

                ApiBindingAndroid.Install();

                // These lambdas are never unsubscribed, so they stay attached for the rest of the
                // run.
                SceneManager.activeSceneChanged += (oldScene, newScene) => {
                    UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
                };
                SceneManager.sceneLoaded += (scene, mode) => {
                    // The load mode is passed as its underlying int.
                    UnityDependency.OnSceneLoaded(Wrap(scene), (int) mode);
                };
                SceneManager.sceneUnloaded += scene => {
                    UnityDependency.OnSceneUnloaded(Wrap(scene));
                };

                UnityDependency.sceneCount = () => {
                    return SceneManager.sceneCount;
                };
                UnityDependency.GetActiveScene = () => {
                    return Wrap(SceneManager.GetActiveScene());
                };
                UnityDependency.GetSceneAt = (index) => {
                    return Wrap(SceneManager.GetSceneAt(index));
                };
                UnityDependency.ToJson = JsonUtility.ToJson;
            }
        }

        static UnityCompat.SceneCompat Wrap(UnityEngine.SceneManagement.Scene scene) {
            // Hands SceneCompat the scene itself together with its IsValid result, build index,
            // name and path.
            return new UnityCompat.SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
        }
    }
}
