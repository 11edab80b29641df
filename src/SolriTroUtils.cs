/*
 * Wraps calls into SolriTroUnityController's native helpers for permissions, toasts, the
 * clipboard, app and device info, and network state. Most wrappers first check
 * SolriTroUnity.Instance.Controller. When it is null they return a fallback and skip the call: an
 * empty string, "US", "en", true for network use, or Application.Quit for quitting. The Base64
 * helpers at the end are purely managed conversions.
 */
using System;
using System.Text;

using UnityEngine;

public class SolriTroUtils
{
    public delegate void DelegatePermissionAccount(bool bGranted);

    /// <summary>
    /// A non-null callback is stored in HANDLER_DIC under a fresh ID from IncrementHandler, and
    /// that ID is passed to the native call. With no callback the ID stays 0 and nothing is stored.
    /// This method and GetURLFileSize call through without the Controller null check.
    /// </summary>
    public static void RequestPermissionGetAccount(string szErrorToastMsg, DelegatePermissionAccount callback)
    {
        int nID = 0;

        if (callback != null)
        {
            nID = SolriTroUnityController.IncrementHandler();
            SolriTroUnityController.HANDLER_DIC.Add(nID, callback);
        }
        SolriTroUnityController.solritro_permission_account(nID, szErrorToastMsg);
    }

    public static void ShowToastMessage(string szMessage, int nDuration)
    {
        if (SolriTroUnity.Instance.Controller == null)
            return;

        SolriTroUnityController.solritro_show_toast_message(szMessage, nDuration);
    }

    public static void CopyToClipBoard(string szData, string szToastMessage)
    {
        if (SolriTroUnity.Instance.Controller == null)
            return;

        SolriTroUnityController.solritro_copy_to_clipboard(szData, szToastMessage);
    }

    public static string GetClipboardString()
    {
        if (SolriTroUnity.Instance.Controller == null)
            return string.Empty;

        return SolriTroUnityController.solritro_get_clipboardText();
    }

    public static string GetPackageName()
    {
        if (SolriTroUnity.Instance.Controller == null)
            return string.Empty;

        return SolriTroUnityController.solritro_get_packet_name();
    }

    public static string GetBundlerVersion()
    {
        if (SolriTroUnity.Instance.Controller == null)
            return string.Empty;

        return SolriTroUnityController.solritro_get_bundle_version();
    }

    public static string GetShaHash()
    {
        if (SolriTroUnity.Instance.Controller == null)
            return string.Empty;

        return SolriTroUnityController.solritro_get_sha_hash();
    }

    public static string GetProvisioning()
    {
        if (SolriTroUnity.Instance.Controller == null)
            return string.Empty;

        return SolriTroUnityController.solritro_get_provisioning();
    }

    /// <summary>
    /// The fallback is "US" rather than an empty string, so callers still get a code when there is
    /// no controller.
    /// </summary>
    public static string GetCountryCode()
    {
        if (SolriTroUnity.Instance.Controller == null)
            return "US";

        return SolriTroUnityController.solritro_get_country_code();
    }

    public static string GetLanguageCode()
    {
        if (SolriTroUnity.Instance.Controller == null)
            return "en";

        return SolriTroUnityController.solritro_get_language_code();
    }

    public static int GetURLFileSize(string szURL)
    {
        return SolriTroUnityController.solritro_get_url_file_size(szURL);
    }

    public static void QuitApp()
    {
        if (SolriTroUnity.Instance.Controller == null)
        {
            Application.Quit();
            return;
        }

        SolriTroUnityController.solritro_quit_app();
    }

    /// <summary>
    /// Reports true when no controller exists, so code gated on this check keeps running in that
    /// case.
    /// </summary>
    public static bool IsNetworkUsable()
    {
        if (SolriTroUnity.Instance.Controller == null)
            return true;

        return SolriTroUnityController.solritro_network_usable();
    }

    #region ETC
    /// <summary>
    /// UTF-8 is used unless another Encoding is passed, so "hi" encodes to "aGk=". Decoding must
    /// use the same Encoding to get the original text back.
    /// </summary>
    public static string Base64Encoding(string EncodingText, Encoding oEncoding = null)
    {
        if (oEncoding == null)
            oEncoding = Encoding.UTF8;

        byte[] btEncoding = oEncoding.GetBytes(EncodingText);
        return Convert.ToBase64String(btEncoding);
    }

    public static string Base64Decoding(string DecodingText, Encoding oEncoding = null)
    {
        if (oEncoding == null)
            oEncoding = Encoding.UTF8;

        // Input that isn't valid Base64 makes FromBase64String throw FormatException.
        byte[] btDecodingText = Convert.FromBase64String(DecodingText);
        return oEncoding.GetString(btDecodingText);
    }

    #endregion
}
