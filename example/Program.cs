// The start: a console program that plays the host (Unity) on the stand-in device and calls the
// SDK's entry points once each area, printing what comes back.
using System;
using com.quavovo.app;
using GalbeTix;
using TapjoyUnity.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs each SDK area once, in order, against the plugin state set up at the start.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The host's part: an Android device, the settings asset, the SDK's scripts, a scene, a coupon.
        Application.platform = RuntimePlatform.Android;
        Application.systemLanguage = SystemLanguage.Korean;
        SolriTroConfigSetting kSettings = ScriptableObject.CreateInstance<SolriTroConfigSetting>();
        kSettings.GameCode = "SAMPLE-01";
        Resources.Put("SDKConfiguration", kSettings);
        new GameObject("SolriTroUnity").AddComponent<SolriTroUnity>();
        new GameObject("TapjoyUnityInit").AddComponent<TapjoyUnityInit>();
        SceneManager.LoadScene("Main");
        // Puts coupon 1001 (item index 7, unconsumed) in the plugin's coupon list; the coupon
        // calls below find it by that key.
        SolriTroUnityPlugin.AddCoupon(1001, 7, "Gold x100");

        SolriTroCrashReportAndroid.Init(SolriTroConfigSetting.Instance.GameCode);

        // If the consume flag reaches the plugin, its remaining-list answer marks every listed
        // coupon consumed, so the next call finds coupon 1001 already used and answers 10011
        // (API_COUPON_ALREADY_USED).
        SolriTroCoupon.GetRemainTransaction(true, (eResult, kCoupons) =>
            Console.WriteLine("Coupons: " + eResult + " " + string.Join(" ", kCoupons)));
        SolriTroCoupon.ConsumeCoupon(1001, (eResult, kCoupon) => Console.WriteLine("Consume again: " + eResult));
        // The plugin answers a view with two OnUIView messages, state 0 then state 1, so this
        // callback can print more than once.
        SolriTroUIView.ShowNoticeView(false, "Notice", eState => Console.WriteLine("Notice view: " + eState));
        SolriTroPush.SendPushNotification("player-1", "Hello", "Energy is full", "default", true,
            eResult => Console.WriteLine("Push: " + eResult));

        // The plugin builds each dialog's button text from the last labels it got when the dialog
        // opens, so they are set first; labels never set are null and add nothing to the text.
        SolriTroDialog.SetLabel("OK", "Cancel", "Close");
        int nDialog = SolriTroDialog.ShowSelectDialog("Buy the package?", true, bYes => Console.WriteLine("Dialog answer: " + bYes));
        // Presses the positive button of the dialog just opened; the plugin sends a result only
        // while that id is still open, so a second press of the same id does nothing.
        SolriTroUnityPlugin.Press(nDialog, (int)SolriTroDialog.SolriTroDialogResult.Positive);

        SolriTroUtils.CopyToClipBoard("COUPON-1001", "Copied");
        Console.WriteLine("Device: " + SolriTroUtils.GetPackageName() + " " + SolriTroUtils.GetBundlerVersion() +
            ", clipboard " + SolriTroUtils.GetClipboardString() + ", language " +
            SolriTroLanguageHelper.Get2LetterISOCodeFromSystemLanguage(true));

        GalbeTix_Int kGold = new GalbeTix_Int(100);
        kGold.Add(50);
        Console.WriteLine("Secure gold: " + kGold);

        SolriTroJsonWrapper kJson = new SolriTroJsonWrapper();
        kJson.Add("gameCode", SolriTroConfigSetting.Instance.GameCode);
        kJson.Add("gold", (int)kGold);
        Console.WriteLine("JSON: " + kJson);

        SolriTroCrashReportAndroid.LogHandledException(new InvalidOperationException("sample handled exception"));
    }
}
