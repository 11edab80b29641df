/*
 * Drives the SDK's Android-facing calls against SolriTroUnityPlugin. The tests set its static
 * fields to shape what the device answers and read them to see what it was asked. Every callback
 * runs before the call returns, so results are asserted straight after each call. Pending
 * callbacks sit in SolriTroUnityController.HANDLER_DIC, and several tests check that its count
 * returns to its earlier value, so answered calls and calls without a callback leave no entry
 * behind.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using com.quavovo.app;
using UnityEngine;
using Xunit;

public class NativeLayerTests
{
    /// <summary>
    /// Runs before each test and puts the host in Android mode; the fallback test switches the
    /// platform for itself.
    /// </summary>
    public NativeLayerTests()
    {
        Host.Start(RuntimePlatform.Android);
    }

    [Fact]
    public void CouponsAreListedVerifiedAndConsumed()
    {
        // Coupons are static and other tests add to them, so the list is emptied first to make
        // keys 11 and 12 the only entries.
        SolriTroUnityPlugin.Coupons.Clear();
        SolriTroUnityPlugin.AddCoupon(11, 3, "Gold x10");
        SolriTroUnityPlugin.AddCoupon(12, 4, "Gem");
        List<SolriTroCouponInfo> kList = null;
        SolriTroResult eResult = SolriTroResult.UNKNOWN;
        SolriTroCouponInfo kCoupon = null;

        SolriTroCoupon.ShowCouponView("Coupons", false, (eListResult, kCoupons) => kList = kCoupons);
        Assert.Equal("[SolriTroCouponInfo] Key(11), Item(3), IsConsumed(False), Msg(Gold x10)", kList[0].ToString());
        Assert.Equal(12, kList[1].GetKey());

        // With true both unused coupons come back; with false none do, as the assertions pin.
        SolriTroCoupon.GetRemainTransaction(true, (eListResult, kCoupons) => kList = kCoupons);
        Assert.Equal(2, kList.Count);
        SolriTroCoupon.GetRemainTransaction(false, (eListResult, kCoupons) => kList = kCoupons);
        Assert.Empty(kList);

        SolriTroUnityPlugin.AddCoupon(13, 5, "Key");
        // Coupon 13 is added after the listing; verifying it reports its message without consuming
        // it.
        SolriTroCoupon.VerifyCoupon(13, (eOne, kOne) => { eResult = eOne; kCoupon = kOne; });
        Assert.Equal(SolriTroResult.SUCCESS, eResult);
        Assert.Equal("Key", kCoupon.GetRewardItemMsg());
        Assert.False(kCoupon.IsConsumed());
        SolriTroCoupon.VerifyCoupon(99, (eOne, kOne) => eResult = eOne);
        Assert.Equal(SolriTroResult.API_COUPON_INVALID_CODE, eResult);

        // Consuming marks the coupon as used, and a second consume of the same key answers
        // API_COUPON_ALREADY_USED.
        SolriTroCoupon.ConsumeCoupon(13, (eOne, kOne) => { eResult = eOne; kCoupon = kOne; });
        Assert.Equal(SolriTroResult.SUCCESS, eResult);
        Assert.True(kCoupon.IsConsumed());
        SolriTroCoupon.ConsumeCoupon(13, (eOne, kOne) => eResult = eOne);
        Assert.Equal(SolriTroResult.API_COUPON_ALREADY_USED, eResult);
    }

    [Fact]
    public void ViewsReportOpenedThenClosed()
    {
        List<SolriTroUIView.SolriTroUIViewState> kStates = new List<SolriTroUIView.SolriTroUIViewState>();
        // Read first so the final check only counts the handlers these calls added.
        int nPending = SolriTroUnityController.HANDLER_DIC.Count;

        SolriTroUIView.ShowNoticeView(true, "Notice", kStates.Add);
        SolriTroUIView.ShowPromotionView(false, kStates.Add);
        SolriTroUIView.ShowAgreementView("Terms", "http://localhost/terms", "http://localhost/agree", kStates.Add);
        SolriTroUIView.ShowCSInquiryView("Help", kStates.Add);
        SolriTroUIView.ShowBaseView("Base", "http://localhost/", true, false, kStates.Add);

        // Five views, each reporting OPENED then CLOSED, give ten states that alternate in that
        // order.
        Assert.Equal(10, kStates.Count);
        for (int i = 0; i < kStates.Count; ++i)
            Assert.Equal(i % 2 == 0 ? SolriTroUIView.SolriTroUIViewState.OPENED : SolriTroUIView.SolriTroUIViewState.CLOSED, kStates[i]);
        Assert.Equal(nPending, SolriTroUnityController.HANDLER_DIC.Count);
    }

    [Fact]
    public void PushNotificationsAreKeptAndAnswered()
    {
        // The id passed in is returned. Cancelling it works once; a second cancel finds nothing.
        Assert.Equal(7, SolriTroPush.SetLocalNotification(60, 7, "Energy", "Full", "ding", true));
        Assert.True(SolriTroPush.CancelLocalNotification(7));
        Assert.False(SolriTroPush.CancelLocalNotification(7));

        SolriTroResult eResult = SolriTroResult.UNKNOWN;
        SolriTroPush.SendPushNotification("player-1", "Hi", "Come back", "ding", false, eSent => eResult = eSent);
        Assert.Equal(SolriTroResult.SUCCESS, eResult);

        bool bUse = true;
        // A null callback is accepted, and the setting still changes, as the next read shows.
        SolriTroPush.SetUsePushNotification(false, null);
        SolriTroPush.GetUsePushNotification(true, (eGot, bGot) => bUse = bGot);
        Assert.False(bUse);
        eResult = SolriTroResult.UNKNOWN;
        SolriTroPush.SetUsePushNotification(true, eSet => eResult = eSet);
        // The first argument does not change what is read; both reads return the last value set.
        SolriTroPush.GetUsePushNotification(false, (eGot, bGot) => bUse = bGot);
        Assert.Equal(SolriTroResult.SUCCESS, eResult);
        Assert.True(bUse);
    }

    [Fact]
    public void DialogsAnswerThePlayersTapOnce()
    {
        List<string> kAnswers = new List<string>();
        SolriTroDialog.SetLabel("OK", "Cancel", "Close");
        int[] nIDs =
        {
            SolriTroDialog.ShowSelectDialog("Buy?", true, bYes => kAnswers.Add("select " + bYes)),
            SolriTroDialog.ShowSelectDialog("Shop", "Buy?", true, bYes => kAnswers.Add("titled select " + bYes)),
            SolriTroDialog.ShowCloseDialog("Info", "Done", false, bYes => kAnswers.Add("close " + bYes)),
            SolriTroDialog.ShowSubmitDialog("Send?", true, bYes => kAnswers.Add("submit " + bYes)),
            SolriTroDialog.ShowSubmitDialog("Mail", "Send?", true, bYes => kAnswers.Add("titled submit " + bYes)),
        };
        // Each dialog gets its own positive id, which Press uses to answer that dialog.
        Assert.Equal(5, new HashSet<int>(nIDs).Count);
        Assert.All(nIDs, nID => Assert.True(nID > 0));

        SolriTroUnityPlugin.Press(nIDs[0], (int)SolriTroDialog.SolriTroDialogResult.Positive);
        // A second press on a dialog that was already answered adds nothing.
        SolriTroUnityPlugin.Press(nIDs[0], (int)SolriTroDialog.SolriTroDialogResult.Positive);
        SolriTroUnityPlugin.Press(nIDs[1], (int)SolriTroDialog.SolriTroDialogResult.Negative);
        // Negative and None both answer false; only Positive answers true.
        SolriTroUnityPlugin.Press(nIDs[2], (int)SolriTroDialog.SolriTroDialogResult.None);
        // A dismissed dialog gets no answer, and the later press on it is ignored.
        SolriTroDialog.DismissDialog(nIDs[3]);
        SolriTroUnityPlugin.Press(nIDs[3], (int)SolriTroDialog.SolriTroDialogResult.Positive);
        SolriTroUnityPlugin.Press(nIDs[4], (int)SolriTroDialog.SolriTroDialogResult.Positive);
        Assert.Equal(new[] { "select True", "titled select False", "close False", "titled submit True" }, kAnswers);

        SolriTroDialog.ShowProcess(true);
        Assert.True(SolriTroUnityPlugin.ProcessShown);
        // Turned off again so the flag does not carry into other tests.
        SolriTroDialog.ShowProcess(false);
    }

    [Fact]
    public void UtilitiesReachTheDevice()
    {
        bool bGranted = false;
        SolriTroUtils.RequestPermissionGetAccount("No access", bAnswer => bGranted = bAnswer);
        Assert.True(bGranted);
        // With permission refused, the callback gets false and the message is printed as a toast.
        // The flag is restored right after.
        SolriTroUnityPlugin.PermissionGranted = false;
        string szToast = Host.Output(() => SolriTroUtils.RequestPermissionGetAccount("No access", bAnswer => bGranted = bAnswer));
        SolriTroUnityPlugin.PermissionGranted = true;
        Assert.False(bGranted);
        Assert.Contains("No access", szToast);

        Assert.Contains("Hello toast", Host.Output(() => SolriTroUtils.ShowToastMessage("Hello toast", 1)));
        SolriTroUtils.CopyToClipBoard("code-123", "Copied");
        Assert.Equal("code-123", SolriTroUtils.GetClipboardString());

        SolriTroUnityPlugin.PackageName = "com.quavovo.game";
        SolriTroUnityPlugin.BundleVersion = "2.3.4";
        SolriTroUnityPlugin.ShaHash = "ab:cd";
        SolriTroUnityPlugin.Provisioning = "release";
        SolriTroUnityPlugin.CountryCode = "KR";
        SolriTroUnityPlugin.LanguageCode = "ko";
        Assert.Equal(new[] { "com.quavovo.game", "2.3.4", "ab:cd", "release", "KR", "ko" }, new[]
        {
            SolriTroUtils.GetPackageName(), SolriTroUtils.GetBundlerVersion(), SolriTroUtils.GetShaHash(),
            SolriTroUtils.GetProvisioning(), SolriTroUtils.GetCountryCode(), SolriTroUtils.GetLanguageCode(),
        });
        // On Android the answer matches .NET's own network check.
        Assert.Equal(NetworkInterface.GetIsNetworkAvailable(), SolriTroUtils.IsNetworkUsable());

        string szUrl = Host.FreeUrl();
        // A local listener answers with Content-Length 1234, which GetURLFileSize reports for a
        // path under it.
        using (HttpListener kServer = Host.Serve(szUrl, kContext => kContext.Response.ContentLength64 = 1234))
            Assert.Equal(1234, SolriTroUtils.GetURLFileSize(szUrl + "patch.zip"));

        SolriTroUnityPlugin.QuitRequested = false;
        // On Android, quitting goes through the plugin, which only records the request.
        SolriTroUtils.QuitApp();
        Assert.True(SolriTroUnityPlugin.QuitRequested);
    }

    [Fact]
    public void UtilitiesFallBackOffAndroid()
    {
        // Off Android there is no controller, so the calls never reach the plugin. The clipboard
        // text set here is not read back, and fixed defaults are returned instead.
        Host.Start(RuntimePlatform.LinuxEditor);
        SolriTroUnityPlugin.Clipboard = "kept";
        SolriTroUnityPlugin.QuitRequested = false;

        Assert.Null(SolriTroUnity.Instance.Controller);
        Assert.Equal("", SolriTroUtils.GetClipboardString());
        Assert.Equal("", SolriTroUtils.GetPackageName());
        Assert.Equal("US", SolriTroUtils.GetCountryCode());
        Assert.Equal("en", SolriTroUtils.GetLanguageCode());
        Assert.True(SolriTroUtils.IsNetworkUsable());
        // Quitting falls back to Application.Quit, which the engine prints, and the plugin's flag
        // stays false.
        Assert.Contains("Application.Quit", Host.Output(SolriTroUtils.QuitApp));
        Assert.False(SolriTroUnityPlugin.QuitRequested);
    }

    [Fact]
    public void CallWithoutCallbackRegistersNothing()
    {
        SolriTroUnityPlugin.AddCoupon(31, 1, "Unused");
        int nPending = SolriTroUnityController.HANDLER_DIC.Count;

        // Null callbacks must register no handler.
        SolriTroCoupon.VerifyCoupon(31, null);
        SolriTroUIView.ShowPromotionView(false, null);
        SolriTroUtils.RequestPermissionGetAccount("No access", null);

        Assert.Equal(nPending, SolriTroUnityController.HANDLER_DIC.Count);
        // Key 0 is never used for a handler, which fits the dialog ids all being above zero.
        Assert.False(SolriTroUnityController.HANDLER_DIC.ContainsKey(0));
    }
}
