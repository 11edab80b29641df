/*
 * Builds a JSON object through a LitJson JsonWriter that writes into an internal StringBuilder.
 * Every overload except DateTime turns its value into text and routes it through the string Add.
 * As a result, numbers and bools come out as JSON strings: 5 becomes "5" and true becomes "True".
 * mState tracks progress: 0 before anything is written, 1 once the first Add opens the object, and
 * 2 after ToString closes it.
 */
using System;
using System.Text;
using System.Globalization;
using LitJson;

using UnityEngine;

public class SolriTroLitJsonWrapper
{
    JsonWriter              mJson;
    byte                    mState = 0;
    System.Text.StringBuilder     mBuilder = new System.Text.StringBuilder();

    public SolriTroLitJsonWrapper()
    {
        mJson = new JsonWriter(mBuilder);
    }

    public void Add(string szKey, int iValue)
    {
        Add(szKey, iValue.ToString());
    }

    public void Add(string szKey, long lValue)
    {
        Add(szKey, lValue.ToString());
    }

    public void Add(string szKey, ulong ulValue)
    {
        Add(szKey, ulValue.ToString());
    }

    public void Add(string szKey, bool bValue)
    {
        Add(szKey, bValue.ToString());
    }

    public void Add(string szKey, decimal Value)
    {
        Add(szKey, Value.ToString(CultureInfo.InvariantCulture));
    }

    public void Add(string szKey, double dValue)
    {
        Add(szKey, dValue.ToString(CultureInfo.InvariantCulture));
    }

    public void Add(string szKey, float fValue)
    {
        Add(szKey, fValue.ToString(CultureInfo.InvariantCulture));
    }

    public void Add(string szKey, DateTime kTime)
    {
        if (mState == 0)
        {
            mJson.WriteObjectStart();
            mState = 1;
        }

        mJson.WritePropertyName(szKey);

        string kTimeString = kTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
        string kDateString = "ISODate(\"" + kTimeString + "\")";

        // The ISODate(...) text is written as one JSON string, so the writer escapes its inner
        // quotes.
        mJson.Write(kDateString);
    }

    public void Add(string szKey, string szValue)
    {
        if (mState == 0)
        {
            mJson.WriteObjectStart();
            mState = 1;
        }

        mJson.WritePropertyName(szKey);
        mJson.Write(szValue);
    }

    /// <summary>
    /// With nothing added, an empty object is written.
    /// </summary>
    public override string ToString()
    {
        if (mState == 0)
            mJson.WriteObjectStart();

        // After the first call the state is 2, so later calls skip the close and return the same
        // text.
        if (mState != 2)
        {
            mJson.WriteObjectEnd();
            mState = 2;
        }

        return mBuilder.ToString();
    }
}
