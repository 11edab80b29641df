/*
 * Opens five kinds of native web-style views: notice, promotion, agreement, CS inquiry and a
 * generic URL view. Each reports back through one callback type carrying a SolriTroUIViewState.
 * Every method follows the same path: when a callback is given, a number from
 * SolriTroUnityController.IncrementHandler keys it in the shared HANDLER_DIC; the number is logged
 * and passed with the view's arguments to the matching native call.
 */
using UnityEngine;

public class SolriTroUIView : MonoBehaviour {
    /// <summary>
    /// States a view callback can receive, with their integer values fixed explicitly.
    /// </summary>
    public enum SolriTroUIViewState
    {
        OPENED = 0,
        CLOSED = 1,
        FAILED = 2,
        REWARDED = 3,
    };

    public delegate void DelegateUIView(SolriTroUIViewState eState);


    public SolriTroUIView()
	{
	}

	public static void ShowNoticeView(
		bool bIgnoreDontShowForToday,
        string szTitle,
		DelegateUIView callback)
	{
		// 0 goes to the native call when no callback is registered.
		int nHandler = 0;
		if(callback != null)
		{
			nHandler = SolriTroUnityController.IncrementHandler();
			SolriTroUnityController.HANDLER_DIC.Add(nHandler, callback);
		}	
		SolriTroLog.Log("[SolriTroSession] ShowNoticeView : " + nHandler);
        // The flag and the title are passed through unchanged, in the same order as this method's
        // parameters.
        SolriTroUnityController.solritro_show_notice(nHandler, bIgnoreDontShowForToday, szTitle);
	}

	public static void ShowPromotionView(
		bool bIgnoreDontShowForToday,		
		DelegateUIView callback)
	{
        int nHandler = 0;
		if(callback != null)
		{
			nHandler = SolriTroUnityController.IncrementHandler();
			SolriTroUnityController.HANDLER_DIC.Add(nHandler, callback);
		}	
		SolriTroLog.Log("[SolriTroSession] ShowPromotionView : " + nHandler);
		SolriTroUnityController.solritro_show_promotion(nHandler, bIgnoreDontShowForToday);
	}

    public static void ShowAgreementView (
        string szTitle,
        string szTermsURL,
        string szAgreementURL,
        DelegateUIView callback)
    {
        int nHandler = 0;
        if (callback != null)
        {
            nHandler = SolriTroUnityController.IncrementHandler();
            SolriTroUnityController.HANDLER_DIC.Add(nHandler, callback);
        }
        SolriTroLog.Log("[SolriTroSession] ShowAgreementView : " + nHandler);
        SolriTroUnityController.solritro_show_agreement(nHandler, szTitle, szTermsURL, szAgreementURL);
    }

    public static void ShowCSInquiryView(
		string szTitle,
		DelegateUIView callback)
	{
        int nHandler = 0;
		if(callback != null)
		{
			nHandler = SolriTroUnityController.IncrementHandler();
			SolriTroUnityController.HANDLER_DIC.Add(nHandler, callback);
		}	
		SolriTroLog.Log("[SolriTroSession] ShowCSInquiryView : " + nHandler);
		SolriTroUnityController.solritro_show_cs_inquiry(nHandler, szTitle);
	}

    /// <summary>
    /// The URL and the spinner and cancel flags go straight to the native call; this layer does no
    /// checking of them.
    /// </summary>
    public static void ShowBaseView(
        string szTitle,
        string szURL,
		bool bUseSpinner,
		bool bCancelable,
		DelegateUIView callback)
	{
        int nHandler = 0;
		if(callback != null)
		{
			nHandler = SolriTroUnityController.IncrementHandler();
			SolriTroUnityController.HANDLER_DIC.Add(nHandler, callback);
		}	
		SolriTroLog.Log("[SolriTroSession] ShowBaseView : " + nHandler);
        SolriTroUnityController.solritro_show_base(nHandler, szTitle, szURL, bUseSpinner, bCancelable);
	}
}
