// Stand-in for the SDK's native Android layer (Java class com.quavovo.app.SolriTroUnityPlugin) and
// its server: one static method per solritro_* call, answering from its own state and the inputs.
// Replies reach the GameObject "SolriTroUnityController" through UnityPlayer.UnitySendMessage, as
// '$' tokens: a string is "length$text$", a bool "true" or "false".
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.NetworkInformation;
using com.unity3d.player;

namespace com.quavovo.app
{
    public class SolriTroUnityPlugin
    {
        private const string RECEIVER = "SolriTroUnityController";
        private const int SUCCESS = 0;
        private const int API_COUPON_INVALID_CODE = 10010;
        private const int API_COUPON_ALREADY_USED = 10011;

        public class Coupon
        {
            public long Key;
            public int ItemIndex;
            public string Message;
            public bool Consumed;
        }

        // The player's coupons on the server, put in by the host.
        public static readonly List<Coupon> Coupons = new List<Coupon>();
        public static readonly Dictionary<int, string> LocalNotifications = new Dictionary<int, string>();
        public static readonly List<string> PushOutbox = new List<string>();
        public static readonly Dictionary<int, string> OpenDialogs = new Dictionary<int, string>();
        public static string[] Labels = new string[3];
        public static bool ProcessShown;
        public static bool UsePush = true;
        public static bool PermissionGranted = true;
        public static string Clipboard = string.Empty;
        public static bool QuitRequested;

        // The stand-in device's values, which the host may set.
        public static string PackageName = "com.quavovo.sample";
        public static string BundleVersion = "1.0.0";
        public static string ShaHash = string.Empty;
        public static string Provisioning = string.Empty;
        public static string CountryCode = "US";
        public static string LanguageCode = "en";

        private static int mLastDialogID;

        public static void AddCoupon(long nKey, int nItemIndex, string szMessage)
        {
            Coupons.Add(new Coupon { Key = nKey, ItemIndex = nItemIndex, Message = szMessage });
        }

        //----------------------------------------------------------------
        // Coupons
        //----------------------------------------------------------------
        public static void solritro_show_coupon(int nHandler, string szTitle, bool bWithConsume)
        {
            Console.WriteLine("[SolriTroUnityPlugin] coupon view: " + szTitle);
            AnswerCouponList(nHandler, Coupons, bWithConsume);
        }

        public static void solritro_get_coupon_remain_transaction(int nHandler, bool bWithConsume)
        {
            AnswerCouponList(nHandler, Coupons.FindAll(kCoupon => !kCoupon.Consumed), bWithConsume);
        }

        public static void solritro_verify_coupon(int nHandler, long nCouponKey)
        {
            Coupon kCoupon = Coupons.Find(kFound => kFound.Key == nCouponKey);
            AnswerCoupon(nHandler, kCoupon == null ? API_COUPON_INVALID_CODE : SUCCESS, nCouponKey, kCoupon);
        }

        public static void solritro_consume_coupon(int nHandler, long nCouponKey)
        {
            Coupon kCoupon = Coupons.Find(kFound => kFound.Key == nCouponKey);
            int nResult = kCoupon == null ? API_COUPON_INVALID_CODE : kCoupon.Consumed ? API_COUPON_ALREADY_USED : SUCCESS;
            if (nResult == SUCCESS)
                kCoupon.Consumed = true;
            AnswerCoupon(nHandler, nResult, nCouponKey, kCoupon);
        }

        private static void AnswerCouponList(int nHandler, List<Coupon> kCoupons, bool bWithConsume)
        {
            string szMessage = nHandler + "$" + SUCCESS + "$" + kCoupons.Count + "$";
            foreach (Coupon kCoupon in kCoupons)
            {
                szMessage += Write(kCoupon);
                kCoupon.Consumed |= bWithConsume;
            }
            Send("OnCouponList", szMessage);
        }

        private static void AnswerCoupon(int nHandler, int nResult, long nCouponKey, Coupon kCoupon)
        {
            Send("OnCoupon", nHandler + "$" + nResult + "$" + Write(kCoupon ?? new Coupon { Key = nCouponKey }));
        }

        private static string Write(Coupon kCoupon)
        {
            return kCoupon.Key + "$" + kCoupon.ItemIndex + "$" + Bool(kCoupon.Consumed) + "$" + Str(kCoupon.Message);
        }

        //----------------------------------------------------------------
        // Views: each opens, and the player closes it
        //----------------------------------------------------------------
        public static void solritro_show_notice(int nHandler, bool bIgnoreDontShowForToday, string szTitle)
        {
            ShowView(nHandler, "notice: " + szTitle);
        }

        public static void solritro_show_promotion(int nHandler, bool bIgnoreDontShowForToday)
        {
            ShowView(nHandler, "promotion");
        }

        public static void solritro_show_agreement(int nHandler, string szTitle, string szTermsURL, string szAgreementURL)
        {
            ShowView(nHandler, "agreement: " + szTitle + " " + szTermsURL + " " + szAgreementURL);
        }

        public static void solritro_show_cs_inquiry(int nHandler, string szTitle)
        {
            ShowView(nHandler, "CS inquiry: " + szTitle);
        }

        public static void solritro_show_base(int nHandler, string szTitle, string szURL, bool bUseSpinner, bool bCancelable)
        {
            ShowView(nHandler, "base: " + szTitle + " " + szURL);
        }

        private static void ShowView(int nHandler, string szView)
        {
            Console.WriteLine("[SolriTroUnityPlugin] view " + szView);
            Send("OnUIView", nHandler + "$0$");
            Send("OnUIView", nHandler + "$1$");
        }

        //----------------------------------------------------------------
        // Push
        //----------------------------------------------------------------
        public static int solritro_setLocalNotification(int nSecond, int nNotificationID, string szTitle, string szMsg, string szSnd, bool bVibrate)
        {
            LocalNotifications[nNotificationID] = szTitle + ": " + szMsg + " in " + nSecond + "s";
            return nNotificationID;
        }

        public static bool solritro_cancelLocalNotification(int nPushID)
        {
            return LocalNotifications.Remove(nPushID);
        }

        public static void solritro_sendPushNotification(int nHandler, string szPlayerID, int nType, string szTitle, string szMsg, string szSound, bool bVibrate)
        {
            PushOutbox.Add(szPlayerID + " <- " + szTitle + ": " + szMsg);
            Send("OnPushResult", nHandler + "$" + SUCCESS + "$");
        }

        public static void solritro_setUsePushNotification(int nHandler, bool bUse)
        {
            UsePush = bUse;
            Send("OnPushResult", nHandler + "$" + SUCCESS + "$");
        }

        public static void solritro_getUsePushNotification(int nHandler)
        {
            Send("OnGetUsePush", nHandler + "$" + SUCCESS + "$" + Bool(UsePush) + "$");
        }

        //----------------------------------------------------------------
        // Dialogs
        //----------------------------------------------------------------
        public static void solritro_dialog_show_process(bool bShow)
        {
            ProcessShown = bShow;
        }

        public static void solritro_dialog_set_label(string szDecide, string szCancel, string szClose)
        {
            Labels = new string[] { szDecide, szCancel, szClose };
        }

        public static int solritro_dialog_show_select_dialog(string szMessage, bool bCancelable)
        {
            return OpenDialog(szMessage + " [" + Labels[0] + "/" + Labels[1] + "]");
        }

        public static int solritro_dialog_show_select_dialog_with_title(string szTitle, string szMessage, bool bCancelable)
        {
            return OpenDialog(szTitle + ": " + szMessage + " [" + Labels[0] + "/" + Labels[1] + "]");
        }

        public static int solritro_dialog_show_close_dialog(string szTitle, string szMessage, bool bCancelable)
        {
            return OpenDialog(szTitle + ": " + szMessage + " [" + Labels[2] + "]");
        }

        public static int solritro_dialog_show_submit_dialog(string szMessage, bool bCancelable)
        {
            return OpenDialog(szMessage + " [" + Labels[0] + "]");
        }

        public static int solritro_dialog_show_submit_dialog_with_title(string szTitle, string szMessage, bool bCancelable)
        {
            return OpenDialog(szTitle + ": " + szMessage + " [" + Labels[0] + "]");
        }

        public static void solritro_dialog_dismiss_dialog(int nID)
        {
            OpenDialogs.Remove(nID);
        }

        // The host's part: the player taps a button of an open dialog (nResult: 0 positive, 1 negative, 2 none).
        public static void Press(int nID, int nResult)
        {
            if (OpenDialogs.Remove(nID))
                Send("OnDialogResult", nID + "$" + nResult + "$");
        }

        private static int OpenDialog(string szDialog)
        {
            OpenDialogs.Add(++mLastDialogID, szDialog);
            Console.WriteLine("[SolriTroUnityPlugin] dialog " + mLastDialogID + ": " + szDialog);
            return mLastDialogID;
        }

        //----------------------------------------------------------------
        // Utilities
        //----------------------------------------------------------------
        public static void solritro_permission_account(int nHandler, string szErrorToastMsg)
        {
            if (!PermissionGranted)
                solritro_show_toast_message(szErrorToastMsg, 0);
            Send("OnPermissionAccount", nHandler + "$" + Bool(PermissionGranted) + "$");
        }

        public static void solritro_show_toast_message(string szMessage, int nDuration)
        {
            Console.WriteLine("[Toast] " + szMessage);
        }

        public static void solritro_copy_to_clipboard(string szData, string szToastMessage)
        {
            Clipboard = szData;
            solritro_show_toast_message(szToastMessage, 0);
        }

        public static string solritro_get_clipboardText()
        {
            return Clipboard;
        }

        public static string solritro_get_packet_name()
        {
            return PackageName;
        }

        public static string solritro_get_bundle_version()
        {
            return BundleVersion;
        }

        public static string solritro_get_sha_hash()
        {
            return ShaHash;
        }

        public static string solritro_get_provisioning()
        {
            return Provisioning;
        }

        public static string solritro_get_country_code()
        {
            return CountryCode;
        }

        public static string solritro_get_language_code()
        {
            return LanguageCode;
        }

        // The Content-Length of a HEAD request, or -1 when it can't be had.
        public static int solritro_get_url_file_size(string szURL)
        {
            try
            {
                using (HttpClient kClient = new HttpClient())
                using (HttpResponseMessage kResponse = kClient.Send(new HttpRequestMessage(HttpMethod.Head, szURL)))
                    return (int)(kResponse.Content.Headers.ContentLength ?? -1);
            }
            catch (HttpRequestException)
            {
                return -1;
            }
        }

        public static void solritro_quit_app()
        {
            QuitRequested = true;
            Console.WriteLine("[SolriTroUnityPlugin] quit");
        }

        public static bool solritro_network_usable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        private static string Bool(bool bValue)
        {
            return bValue ? "true" : "false";
        }

        private static string Str(string szValue)
        {
            szValue = szValue ?? string.Empty;
            return szValue.Length + "$" + szValue + "$";
        }

        private static void Send(string szReceiver, string szMessage)
        {
            UnityPlayer.UnitySendMessage(RECEIVER, szReceiver, szMessage);
        }
    }
}
