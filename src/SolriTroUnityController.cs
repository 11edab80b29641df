/*
 * Wraps each native plugin method in a typed static call and turns the plugin's string replies
 * into typed callback arguments. Calls taking nHandler return before any answer exists, so a
 * delegate must sit in HANDLER_DIC under an id from IncrementHandler before the reply is read, or
 * TakeHandler finds nothing and the reply is dropped. Calls that return a value get it from
 * CallStatic. Receivers read fields front to back, passing the message by ref so each read
 * continues after the last; the order must match what the plugin writes. Dialog replies carry a
 * dialog id and go to SolriTroDialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bridge to the native layer. Each solritro_* call goes to the plugin class with the same name and
/// arguments; the plugin answers later by sending a message to this GameObject, whose receivers parse
/// it, hand the values to the callback kept under its handler and drop the callback.
/// </summary>
public class SolriTroUnityController : MonoBehaviour
{
    /// <summary>
    /// Full Java class name that every solritro_* call targets; it is resolved once, on the first
    /// call through Plugin.
    /// </summary>
    private static readonly string PLUGIN_CLASS = "com.quavovo.app.SolriTroUnityPlugin";

    /// <summary>
    /// Handler id to the caller's delegate; 0 is never used, so a reply for handler 0 finds nothing.
    /// </summary>
    public static Dictionary<int, Delegate> HANDLER_DIC = new Dictionary<int, Delegate>();

    /// <summary>
    /// Pre-incremented, so the first id is 1; past int.MaxValue the unchecked increment wraps to
    /// int.MinValue and keeps counting up.
    /// </summary>
    private static int mLastHandler = 0;
    /// <summary>
    /// Set by the Plugin getter and then reused by every call.
    /// </summary>
    private static AndroidJavaClass mPlugin;

    /// <summary>
    /// Each call gives a new id (1, 2, 3, ...), and no id repeats until the counter wraps, so two
    /// pending replies never share an entry.
    /// </summary>
    public static int IncrementHandler()
    {
        return ++mLastHandler;
    }

    /// <summary>
    /// Resolves the class on first use only; if AndroidJavaClass throws, mPlugin stays null and the
    /// next call tries again, so the failure shows on every call until one succeeds.
    /// </summary>
    private static AndroidJavaClass Plugin
    {
        get
        {
            if (mPlugin == null)
                mPlugin = new AndroidJavaClass(PLUGIN_CLASS);

            return mPlugin;
        }
    }

    /// <summary>
    /// Like every call taking nHandler, this returns nothing; the answer comes later in a reply
    /// carrying the same nHandler.
    /// </summary>
    public static void solritro_show_coupon(int nHandler, string szTitle, bool bWithConsume)
    {
        Plugin.CallStatic("solritro_show_coupon", nHandler, szTitle, bWithConsume);
    }

    public static void solritro_get_coupon_remain_transaction(int nHandler, bool bWithConsume)
    {
        Plugin.CallStatic("solritro_get_coupon_remain_transaction", nHandler, bWithConsume);
    }

    /// <summary>
    /// The key is boxed as a long, so the Java method is looked up with a long parameter; an int
    /// key would not match it.
    /// </summary>
    public static void solritro_verify_coupon(int nHandler, long nCouponKey)
    {
        Plugin.CallStatic("solritro_verify_coupon", nHandler, nCouponKey);
    }

    public static void solritro_consume_coupon(int nHandler, long nCouponKey)
    {
        Plugin.CallStatic("solritro_consume_coupon", nHandler, nCouponKey);
    }

    public static void solritro_show_notice(int nHandler, bool bIgnoreDontShowForToday, string szTitle)
    {
        Plugin.CallStatic("solritro_show_notice", nHandler, bIgnoreDontShowForToday, szTitle);
    }

    public static void solritro_show_promotion(int nHandler, bool bIgnoreDontShowForToday)
    {
        Plugin.CallStatic("solritro_show_promotion", nHandler, bIgnoreDontShowForToday);
    }

    public static void solritro_show_agreement(int nHandler, string szTitle, string szTermsURL, string szAgreementURL)
    {
        Plugin.CallStatic("solritro_show_agreement", nHandler, szTitle, szTermsURL, szAgreementURL);
    }

    public static void solritro_show_cs_inquiry(int nHandler, string szTitle)
    {
        Plugin.CallStatic("solritro_show_cs_inquiry", nHandler, szTitle);
    }

    public static void solritro_show_base(int nHandler, string szTitle, string szURL, bool bUseSpinner, bool bCancelable)
    {
        Plugin.CallStatic("solritro_show_base", nHandler, szTitle, szURL, bUseSpinner, bCancelable);
    }

    /// <summary>
    /// Answered synchronously: the plugin's int comes back through CallStatic&lt;int&gt;, with no
    /// handler and no reply message.
    /// </summary>
    public static int solritro_setLocalNotification(int nSecond, int nNotificationID, string szTitle, string szMsg, string szSnd, bool bVibrate)
    {
        return Plugin.CallStatic<int>("solritro_setLocalNotification", nSecond, nNotificationID, szTitle, szMsg, szSnd, bVibrate);
    }

    public static bool solritro_cancelLocalNotification(int nPushID)
    {
        return Plugin.CallStatic<bool>("solritro_cancelLocalNotification", nPushID);
    }

    public static void solritro_sendPushNotification(int nHandler, string szPlayerID, int nType, string szTitle, string szMsg, string szSound, bool bVibrate)
    {
        Plugin.CallStatic("solritro_sendPushNotification", nHandler, szPlayerID, nType, szTitle, szMsg, szSound, bVibrate);
    }

    public static void solritro_setUsePushNotification(int nHandler, bool bUse)
    {
        Plugin.CallStatic("solritro_setUsePushNotification", nHandler, bUse);
    }

    public static void solritro_getUsePushNotification(int nHandler)
    {
        Plugin.CallStatic("solritro_getUsePushNotification", nHandler);
    }

    public static void solritro_dialog_show_process(bool bShow)
    {
        Plugin.CallStatic("solritro_dialog_show_process", bShow);
    }

    public static void solritro_dialog_set_label(string szDecide, string szCancel, string szClose)
    {
        Plugin.CallStatic("solritro_dialog_set_label", szDecide, szCancel, szClose);
    }

    /// <summary>
    /// Returns the plugin's dialog id; the pressed button comes later to OnDialogResult under that
    /// id, never through HANDLER_DIC, and solritro_dialog_dismiss_dialog takes the same id.
    /// </summary>
    public static int solritro_dialog_show_select_dialog(string szMessage, bool bCancelable)
    {
        return Plugin.CallStatic<int>("solritro_dialog_show_select_dialog", szMessage, bCancelable);
    }

    public static int solritro_dialog_show_select_dialog_with_title(string szTitle, string szMessage, bool bCancelable)
    {
        return Plugin.CallStatic<int>("solritro_dialog_show_select_dialog_with_title", szTitle, szMessage, bCancelable);
    }

    public static int solritro_dialog_show_close_dialog(string szTitle, string szMessage, bool bCancelable)
    {
        return Plugin.CallStatic<int>("solritro_dialog_show_close_dialog", szTitle, szMessage, bCancelable);
    }

    public static int solritro_dialog_show_submit_dialog(string szMessage, bool bCancelable)
    {
        return Plugin.CallStatic<int>("solritro_dialog_show_submit_dialog", szMessage, bCancelable);
    }

    public static int solritro_dialog_show_submit_dialog_with_title(string szTitle, string szMessage, bool bCancelable)
    {
        return Plugin.CallStatic<int>("solritro_dialog_show_submit_dialog_with_title", szTitle, szMessage, bCancelable);
    }

    public static void solritro_dialog_dismiss_dialog(int nID)
    {
        Plugin.CallStatic("solritro_dialog_dismiss_dialog", nID);
    }

    public static void solritro_permission_account(int nHandler, string szErrorToastMsg)
    {
        Plugin.CallStatic("solritro_permission_account", nHandler, szErrorToastMsg);
    }

    public static void solritro_show_toast_message(string szMessage, int nDuration)
    {
        Plugin.CallStatic("solritro_show_toast_message", szMessage, nDuration);
    }

    public static void solritro_copy_to_clipboard(string szData, string szToastMessage)
    {
        Plugin.CallStatic("solritro_copy_to_clipboard", szData, szToastMessage);
    }

    public static string solritro_get_clipboardText()
    {
        return Plugin.CallStatic<string>("solritro_get_clipboardText");
    }

    public static string solritro_get_packet_name()
    {
        return Plugin.CallStatic<string>("solritro_get_packet_name");
    }

    public static string solritro_get_bundle_version()
    {
        return Plugin.CallStatic<string>("solritro_get_bundle_version");
    }

    public static string solritro_get_sha_hash()
    {
        return Plugin.CallStatic<string>("solritro_get_sha_hash");
    }

    public static string solritro_get_provisioning()
    {
        return Plugin.CallStatic<string>("solritro_get_provisioning");
    }

    public static string solritro_get_country_code()
    {
        return Plugin.CallStatic<string>("solritro_get_country_code");
    }

    public static string solritro_get_language_code()
    {
        return Plugin.CallStatic<string>("solritro_get_language_code");
    }

    /// <summary>
    /// CallStatic blocks until the plugin returns, so the calling thread waits for as long as the
    /// size lookup takes.
    /// </summary>
    public static int solritro_get_url_file_size(string szURL)
    {
        return Plugin.CallStatic<int>("solritro_get_url_file_size", szURL);
    }

    public static void solritro_quit_app()
    {
        Plugin.CallStatic("solritro_quit_app");
    }

    public static bool solritro_network_usable()
    {
        return Plugin.CallStatic<bool>("solritro_network_usable");
    }

    //============================================================
    // Replies from the native layer
    //============================================================
    void OnCouponList(string szMessage)
    {
        // Reply layout: handler, result, coupon count, then that many coupons in ReadCoupon's
        // order. For example "5$0$1$1001$7$false$9$Gold x100$", as the plugin writes it, gives
        // handler 5, result 0 and one coupon with key 1001 and item 7.
        int nHandler = 0;
        int nCount = 0;
        SolriTroParamParser.GetIntValue(ref szMessage, ref nHandler);
        SolriTroResult eResult = SolriTroParamParser.GetResultValue(ref szMessage);
        SolriTroParamParser.GetIntValue(ref szMessage, ref nCount);

        List<SolriTroCouponInfo> kCouponList = new List<SolriTroCouponInfo>();
        // A count of zero or less leaves the list empty, and the callback still runs with it.
        for (int i = 0; i < nCount; ++i)
            kCouponList.Add(ReadCoupon(ref szMessage));

        // A list reply is final, so the entry is removed even when the stored delegate has another
        // type; the cast then gives null and nothing is called.
        SolriTroCoupon.DelegateCouponList callback = TakeHandler(nHandler, true) as SolriTroCoupon.DelegateCouponList;
        if (callback != null)
            callback(eResult, kCouponList);
    }

    /// <summary>
    /// Reply to verify and consume: handler, result, then one coupon. The coupon is read whatever
    /// the result, so a failed call still hands the callback a coupon object.
    /// </summary>
    void OnCoupon(string szMessage)
    {
        int nHandler = 0;
        SolriTroParamParser.GetIntValue(ref szMessage, ref nHandler);
        SolriTroResult eResult = SolriTroParamParser.GetResultValue(ref szMessage);
        SolriTroCouponInfo kCoupon = ReadCoupon(ref szMessage);

        SolriTroCoupon.DelegateCoupon callback = TakeHandler(nHandler, true) as SolriTroCoupon.DelegateCoupon;
        if (callback != null)
            callback(eResult, kCoupon);
    }

    /// <summary>
    /// A view reports several states; its callback is kept until the view is closed or has failed.
    /// </summary>
    void OnUIView(string szMessage)
    {
        // The state is an int cast straight to SolriTroUIViewState; any value other than CLOSED or
        // FAILED, including one outside the enum, leaves the callback registered for the next
        // state.
        int nHandler = 0;
        int nState = 0;
        SolriTroParamParser.GetIntValue(ref szMessage, ref nHandler);
        SolriTroParamParser.GetIntValue(ref szMessage, ref nState);

        SolriTroUIView.SolriTroUIViewState eState = (SolriTroUIView.SolriTroUIViewState)nState;
        bool bIsLast = (eState == SolriTroUIView.SolriTroUIViewState.CLOSED || eState == SolriTroUIView.SolriTroUIViewState.FAILED);

        SolriTroUIView.DelegateUIView callback = TakeHandler(nHandler, bIsLast) as SolriTroUIView.DelegateUIView;
        if (callback != null)
            callback(eState);
    }

    /// <summary>
    /// Shared by send-push and set-use-push replies, both handler then result; the stored
    /// delegate's type decides which signature is called, and an entry of any other type is removed
    /// without being called.
    /// </summary>
    void OnPushResult(string szMessage)
    {
        int nHandler = 0;
        SolriTroParamParser.GetIntValue(ref szMessage, ref nHandler);
        SolriTroResult eResult = SolriTroParamParser.GetResultValue(ref szMessage);

        Delegate kCallback = TakeHandler(nHandler, true);
        if (kCallback is SolriTroPush.DelegateSendPushNotification)
            ((SolriTroPush.DelegateSendPushNotification)kCallback)(eResult);
        else if (kCallback is SolriTroPush.DeleteUsePushNotification)
            ((SolriTroPush.DeleteUsePushNotification)kCallback)(eResult);
    }

    /// <summary>
    /// Reply layout: handler, result, then the on/off flag passed to the callback.
    /// </summary>
    void OnGetUsePush(string szMessage)
    {
        int nHandler = 0;
        bool bUse = false;
        SolriTroParamParser.GetIntValue(ref szMessage, ref nHandler);
        SolriTroResult eResult = SolriTroParamParser.GetResultValue(ref szMessage);
        SolriTroParamParser.GetBoolValue(ref szMessage, ref bUse);

        SolriTroPush.DeleteGetUsePushNotification callback = TakeHandler(nHandler, true) as SolriTroPush.DeleteGetUsePushNotification;
        if (callback != null)
            callback(eResult, bUse);
    }

    /// <summary>
    /// Unlike the other handler replies, this one carries no result code: handler, then the granted
    /// flag.
    /// </summary>
    void OnPermissionAccount(string szMessage)
    {
        int nHandler = 0;
        bool bGranted = false;
        SolriTroParamParser.GetIntValue(ref szMessage, ref nHandler);
        SolriTroParamParser.GetBoolValue(ref szMessage, ref bGranted);

        SolriTroUtils.DelegatePermissionAccount callback = TakeHandler(nHandler, true) as SolriTroUtils.DelegatePermissionAccount;
        if (callback != null)
            callback(bGranted);
    }

    /// <summary>
    /// Layout: dialog id, then the result as an int cast to SolriTroDialogResult; no HANDLER_DIC
    /// entry is taken here.
    /// </summary>
    void OnDialogResult(string szMessage)
    {
        int nDialogID = 0;
        int nResult = 0;
        SolriTroParamParser.GetIntValue(ref szMessage, ref nDialogID);
        SolriTroParamParser.GetIntValue(ref szMessage, ref nResult);

        SolriTroDialog.OnDialogResult(nDialogID, (SolriTroDialog.SolriTroDialogResult)nResult);
    }

    /// <summary>
    /// Reads one coupon's four fields in order (key as 64-bit, item index, consumed flag, message),
    /// continuing from where the caller's last read stopped; "1001$7$false$9$Gold x100$", as the
    /// plugin writes it, gives key 1001, item 7, not consumed, message "Gold x100".
    /// </summary>
    private static SolriTroCouponInfo ReadCoupon(ref string szMessage)
    {
        long nKey = 0;
        int nItemIndex = 0;
        bool bIsConsumed = false;
        string szItemMessage = null;
        SolriTroParamParser.GetInt64Value(ref szMessage, ref nKey);
        SolriTroParamParser.GetIntValue(ref szMessage, ref nItemIndex);
        SolriTroParamParser.GetBoolValue(ref szMessage, ref bIsConsumed);
        SolriTroParamParser.GetStringValue(ref szMessage, ref szItemMessage);

        return new SolriTroCouponInfo(nKey, nItemIndex, bIsConsumed, szItemMessage);
    }

    /// <summary>
    /// Returns the delegate under nHandler, or null when there is none (id 0, an unknown id, or one
    /// already removed). With bRemove false the entry stays for later replies, as views need; with
    /// true, a repeated reply for the same id finds nothing.
    /// </summary>
    private static Delegate TakeHandler(int nHandler, bool bRemove)
    {
        Delegate kCallback;
        if (!HANDLER_DIC.TryGetValue(nHandler, out kCallback))
            return null;

        if (bRemove)
            HANDLER_DIC.Remove(nHandler);

        return kCallback;
    }
}
