/*
 * Drives native dialogs through SolriTroUnityController and keeps a map from each native dialog id
 * to its pending callback. Each Show method first calls Create, then asks the native side to open
 * a dialog and stores the callback only when the returned id is positive. OnDialogResult, called
 * with that id, turns the result into a bool, runs the callback and drops it, so each callback
 * fires at most once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SolriTroDialog
{
	public enum SolriTroDialogResult
	{
		Positive        = 0,
		Negative        = 1,
		None			= 2,
	};

    /// <summary>
    /// Pending callbacks keyed by native dialog id; entries leave through OnDialogResult or
    /// Destroy.
    /// </summary>
    private static Dictionary<int, Action<bool>> mDelegates = new Dictionary<int, Action<bool>>();

	/// <summary>
	/// Set by the first Create and never reset, so Create clears the map only once; later clearing
	/// happens only through Destroy.
	/// </summary>
	private static bool mIsCreated = false;
	
	public SolriTroDialog() {

	}

	public static void ShowProcess(bool bShow) {
		SolriTroUnityController.solritro_dialog_show_process(bShow);
	}
	
	private static void Create() {
		if(mIsCreated)
			return;

		mDelegates.Clear();
		mIsCreated = true;
	}
	
	public static void Destroy() {
        mDelegates.Clear();
	}

	public static void SetLabel(string szDecide, string szCancel, string szClose) {
		Create();
		SolriTroUnityController.solritro_dialog_set_label(szDecide, szCancel, szClose);
	}

	public static int ShowSelectDialog(string szMessage, bool bCancelable, Action<bool> callback) {
		Create();

        int dialogID = SolriTroUnityController.solritro_dialog_show_select_dialog(szMessage, bCancelable);
        // An id of 0 or below stores no callback, but the caller still receives it. A positive id
        // already waiting in the map makes Dictionary.Add throw ArgumentException.
        if (dialogID > 0)
            mDelegates.Add(dialogID, callback);

		return dialogID;
	}

	public static int ShowSelectDialog(string szTitle, string szMessage, bool bCancelable, Action<bool> callback) {
		Create();

        int dialogID = SolriTroUnityController.solritro_dialog_show_select_dialog_with_title (szTitle, szMessage, bCancelable);
        if (dialogID > 0)
            mDelegates.Add(dialogID, callback);

        return dialogID;
	}

	public static int ShowCloseDialog(string szTitle, string szMessage, bool bCancelable, Action<bool> callback) {
		Create();

        int dialogID = SolriTroUnityController.solritro_dialog_show_close_dialog(szTitle, szMessage, bCancelable);
        if (dialogID > 0)
            mDelegates.Add(dialogID, callback);

        return dialogID;
	}

	public static int ShowSubmitDialog(string szMessage, bool bCancelable, Action<bool> callback) {
		Create();

        int dialogID = SolriTroUnityController.solritro_dialog_show_submit_dialog(szMessage, bCancelable);
        if (dialogID > 0)
            mDelegates.Add(dialogID, callback);

        return dialogID;
	}

	public static int ShowSubmitDialog(string szTitle, string szMessage, bool bCancelable, Action<bool> callback) {
		Create();
		
        int dialogID = SolriTroUnityController.solritro_dialog_show_submit_dialog_with_title(szTitle, szMessage, bCancelable);
        if (dialogID > 0)
            mDelegates.Add(dialogID, callback);
        
        return dialogID;
	}

	public static void DismissDialog(int nID) {
		SolriTroUnityController.solritro_dialog_dismiss_dialog(nID);
	}

	public static void OnDialogResult(int nID, SolriTroDialogResult eResult) {
        // Only Positive gives true; Negative and None both give false.
        bool bResult = (eResult == SolriTroDialogResult.Positive);

        // Ids with no entry, such as a dialog that returned 0 or was already answered, are
        // ignored. Removal after the call keeps each callback to a single run.
        if (mDelegates.ContainsKey(nID))
        {
            mDelegates[nID](bResult);
            mDelegates.Remove(nID);
        }
	}
}
