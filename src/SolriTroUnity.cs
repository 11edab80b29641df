using UnityEngine;

/// <summary>
/// The SDK's singleton script. On Android it creates the controller that talks to the native layer;
/// elsewhere, as in the editor, Controller stays null and callers use their fallbacks.
/// </summary>
public class SolriTroUnity : MonoBehaviour
{
    private static SolriTroUnity mInstance;
    private SolriTroUnityController mController;

    public static SolriTroUnity Instance
    {
        get
        {
            if (mInstance == null)
                new GameObject("SolriTroUnity").AddComponent<SolriTroUnity>();

            return mInstance;
        }
    }

    public SolriTroUnityController Controller
    {
        get { return mController; }
    }

    void Awake()
    {
        mInstance = this;

        if (Application.platform == RuntimePlatform.Android)
            mController = new GameObject("SolriTroUnityController").AddComponent<SolriTroUnityController>();
    }
}
