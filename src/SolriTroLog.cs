using UnityEngine;

public class SolriTroLog
{
    /// <summary>
    /// Writes to the engine's log only when the settings asset turns UseLog on.
    /// </summary>
    public static void Log(string szLog)
    {
        if (SolriTroConfigSetting.Instance.UseLog)
            Debug.Log(szLog);
    }
}
