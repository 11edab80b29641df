/*
 * Exposes push-notification calls as static methods over SolriTroUnityController. Scheduling and
 * cancelling local notifications return their result right away. Sending, enabling and querying
 * push are asynchronous: when a callback is given, it is stored in the shared HANDLER_DIC under a
 * fresh id from IncrementHandler, and that id goes with the native call. Without a callback, the
 * id sent is 0 and nothing is stored.
 */
using UnityEngine;

/// <summary>
/// Static entry points for push notifications; every call goes straight to the native layer through
/// SolriTroUnityController, which returns results or later fires the registered callback.
/// </summary>
public class SolriTroPush
{
    //============================================================
    //define delegate
    //============================================================
    public delegate void DelegateSendPushNotification(SolriTroResult eResult);
    /// <summary>
    /// These are the result delegates for the asynchronous calls; the query variant also receives
    /// the current on/off state.
    /// </summary>
    public delegate void DeleteUsePushNotification(SolriTroResult eResult);
    public delegate void DeleteGetUsePushNotification(SolriTroResult eResult, bool bUse);

    //============================================================
    //public functions
    //============================================================
    public static int SetLocalNotification(int nSecond, int nNotificationID, string szTitle, string szMsg, string szSnd, bool bVibrate)
    {
        SolriTroLog.Log ("[SolriTroPush] SetLocalNotification");
        return SolriTroUnityController.solritro_setLocalNotification (nSecond, nNotificationID, szTitle, szMsg, szSnd, bVibrate);
    }

    public static bool CancelLocalNotification (int nPushID)
    { 
        SolriTroLog.Log ("[SolriTroPush] CancelLocalNotification");
        return SolriTroUnityController.solritro_cancelLocalNotification (nPushID);
    }

    public static void SendPushNotification(string szPlayerID, string szTitle, string szMsg, string szSound, bool bVibrate, DelegateSendPushNotification callback)
    {
        int handler = 0;
        // The callback is registered before the native call, so its entry already exists when the
        // native call starts.
        if (callback != null) {
            handler = SolriTroUnityController.IncrementHandler ();
            SolriTroUnityController.HANDLER_DIC.Add (handler, callback);
        }
        SolriTroLog.Log ("[SolriTroSession] SendPushNotification : " + handler);
        SolriTroUnityController.solritro_sendPushNotification (handler, szPlayerID, 1, szTitle, szMsg, szSound, bVibrate);
    }
    
    public static void SetUsePushNotification(bool bUse, DeleteUsePushNotification callback)
    {
        int handler = 0;
        if (callback != null) {
            handler = SolriTroUnityController.IncrementHandler ();
            SolriTroUnityController.HANDLER_DIC.Add (handler, callback);
        }
        SolriTroLog.Log ("[SolriTroSession] SetUsePushNotification : " + handler);
        SolriTroUnityController.solritro_setUsePushNotification (handler, bUse);
    }
    
    /// <summary>
    /// The answer arrives only through the callback's bUse argument; with a null callback the
    /// native query still runs, but nothing receives its result.
    /// </summary>
    public static void GetUsePushNotification(bool bUse, DeleteGetUsePushNotification callback)
    {
        int handler = 0;
        if (callback != null) {
            handler = SolriTroUnityController.IncrementHandler ();
            SolriTroUnityController.HANDLER_DIC.Add (handler, callback);
        }
        SolriTroLog.Log ("[SolriTroSession] GetUsePushNotification : " + handler);
        SolriTroUnityController.solritro_getUsePushNotification (handler);
    }
}
