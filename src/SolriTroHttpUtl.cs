/*
 * Sends a POST request whose parameters travel in the URL query string and reports the outcome
 * through one callback. DoRequest creates a short-lived instance that holds the URL and callback.
 * Execute joins the parameters and starts the asynchronous chain, GetRequestStreamCallback
 * completes an empty body, and GetResponseCallback reads the reply and maps its JSON "Result" to a
 * SolriTroResult. Network failures map to TIMEOUT, SERVER_ERROR or UNKNOWN and pass an empty
 * string. A null callback only suppresses reporting.
 */
using System;
using System.Net;
using System.IO;
using LitJson;

using UnityEngine;

public class SolriTroHttpUtl
{
    public delegate void DelegateHttpResult(SolriTroResult eResult, string szResult);

    string                      mURL = string.Empty;
    DelegateHttpResult          mCallback = null;

    private SolriTroHttpUtl(string szURL, DelegateHttpResult callback)
    {
        mURL = szURL;
        mCallback = callback;
    }

    public static void DoRequest(string szURL, string[] szParams, DelegateHttpResult callback)
    {
        new SolriTroHttpUtl(szURL, callback).Execute(szParams);
    }

    /// <summary>
    /// Each entry is a key and a value separated by '&amp;', so {"id&amp;7", "name"} becomes
    /// "id=7&amp;name=". Anything after a second '&amp;' is dropped, so "a&amp;b&amp;c" gives
    /// "a=b".
    /// </summary>
    public void Execute(string[] szParams)
    {
        string szQuery = string.Empty;
        for (int i = 0; i < szParams.Length; ++i)
        {
            string[] szPair = szParams[i].Split('&');
            string key = szPair[0];
            string value = string.Empty;
            if (szPair.Length >= 2)
                value = szPair[1];

            szQuery += key + "=" + value;

            // The separator goes only between pairs, never after the last one.
            if (i + 1 < szParams.Length)
                szQuery += "&";
        }

        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(mURL + "?" + szQuery);

        // The body is never written, so all the data rides in the query string.
        req.ContentType = "application/json; charset=UTF-8";
        req.Method = "POST";
        req.BeginGetRequestStream(new AsyncCallback(GetRequestStreamCallback), req);
    }

    void GetRequestStreamCallback(IAsyncResult kResult)
    {
        try
        {
            HttpWebRequest TempReq = (HttpWebRequest)kResult.AsyncState;
            // The stream is closed without any write, which completes an empty body before the
            // response is requested.
            Stream TempReqStream = TempReq.GetRequestStream();
            TempReqStream.Close();
            TempReq.BeginGetResponse(new AsyncCallback(GetResponseCallback), TempReq);
        }
        catch (WebException e)
        {
            Debug.Log("WebException => " + e.Message);

            // Only WebException is caught here, and its Status decides the reported result.
            if (e.Status == WebExceptionStatus.Timeout)
            {
                if (mCallback != null)
                    mCallback(SolriTroResult.TIMEOUT, string.Empty);
            }
            else if (e.Status == WebExceptionStatus.NameResolutionFailure)
            {
                if (mCallback != null)
                    mCallback(SolriTroResult.SERVER_ERROR, string.Empty);
            }
            else
            {
                if (mCallback != null)
                    mCallback(SolriTroResult.UNKNOWN, string.Empty);
            }
        }
    }

    void GetResponseCallback(IAsyncResult kResult)
    {
        try
        {
            HttpWebRequest TempReq = (HttpWebRequest)kResult.AsyncState;
            HttpWebResponse TempRes = (HttpWebResponse)TempReq.EndGetResponse(kResult);

            Stream TempResStream = TempRes.GetResponseStream();
            StreamReader TempStreamReader = new StreamReader(TempResStream);

            // The whole body is read as text before parsing. On success the same text is passed
            // unchanged to the callback.
            string kResponseString = TempStreamReader.ReadToEnd();

            TempResStream.Close();
            TempStreamReader.Close();
            TempRes.Close();

            // The reply must be a JSON object with a "Result" member; its integer is cast straight
            // to SolriTroResult, so an undefined number yields an unnamed enum value.
            JsonData kJson = JsonMapper.ToObject(kResponseString);

            // Going through ToString accepts Result as either a JSON number or a numeric string:
            // both 3 and "3" give 3.
            int nResult = Convert.ToInt32(kJson["Result"].ToString());
            SolriTroResult eResult = (SolriTroResult) nResult;

            if (mCallback != null)
                mCallback(eResult, kResponseString);
        }
        catch (JsonException)
        {
            // A body that is not valid JSON reports JSON_PARSING_FAIL with an empty string instead
            // of the raw text.
            if (mCallback != null)
                mCallback(SolriTroResult.JSON_PARSING_FAIL, string.Empty);
        }
        catch (WebException e)
        {
            Debug.Log("WebException => " + e.Message);

            if (e.Status == WebExceptionStatus.Timeout)
            {
                if (mCallback != null)
                    mCallback(SolriTroResult.TIMEOUT, string.Empty);
            }
            else if (e.Status == WebExceptionStatus.NameResolutionFailure)
            {
                if (mCallback != null)
                    mCallback(SolriTroResult.SERVER_ERROR, string.Empty);
            }
            else
            {
                if (mCallback != null)
                    mCallback(SolriTroResult.UNKNOWN, string.Empty);
            }
        }
    }
}
