using System;
using System.Text;
using System.Collections.Generic;


/// <summary>
/// Builds a flat JSON object by string concatenation. Keys and string values are not escaped, so
/// quotes or backslashes in them produce invalid JSON.
/// </summary>
public class SolriTroJsonWrapper
{
    public bool PrettyPrint = false;

    System.Text.StringBuilder           mBuilder = new System.Text.StringBuilder();
    List<string>                        mElements = new List<string>();

    public SolriTroJsonWrapper() { }

    public void Add(string szKey, int iValue)
    {
        Add(szKey, iValue.ToString(), false);
    }

    public void Add(string szKey, long lValue)
    {
        Add(szKey, lValue.ToString(), false);
    }

    public void Add(string szKey, ulong ulValue)
    {
        Add(szKey, ulValue.ToString(), false);
    }

    public void Add(string szKey, bool bValue)
    {
        Add(szKey, bValue ? "true" : "false", false);
    }

    public void Add(string szKey, decimal Value)
    {
        Add(szKey, Value.ToString(), false);
    }

    /// <summary>
    /// Numbers use the current culture, so a comma decimal separator can appear and break the JSON.
    /// </summary>
    public void Add(string szKey, double dValue)
    {
        Add(szKey, dValue.ToString(), false);
    }

    public void Add(string szKey, float fValue)
    {
        Add(szKey, fValue.ToString(), false);
    }

    /// <summary>
    /// The output is a Mongo-style {$date:...} form whose $date key is unquoted.
    /// </summary>
    public void Add(string szKey, DateTime kTime)
    {
        string kTimeString = kTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
        mElements.Add("\"" + szKey + "\" : {$date:\"" + kTimeString + "\"}");
    }

    public void Add(string szKey, string szValue, bool bIsStringType = true)
    {
        if (bIsStringType)
        {
            if (PrettyPrint)
                mElements.Add("\t\"" + szKey + "\" : \"" + szValue + "\"");
            else
                mElements.Add("\"" + szKey + "\" : \"" + szValue + "\"");
        }
        else
        {
            if (PrettyPrint)
                mElements.Add("\t\"" + szKey + "\" : " + szValue);
            else
                mElements.Add("\"" + szKey + "\" : " + szValue);
        }
    }

    /// <summary>
    /// Rebuilds the text from the stored elements on every call, so the result can be read
    /// repeatedly and more elements can be added between calls.
    /// </summary>
    public override string ToString()
    {
        mBuilder.Remove(0, mBuilder.Length);
        mBuilder.Append("{");

        if (PrettyPrint)
            mBuilder.AppendLine();

        for (int i = 0; i < mElements.Count; ++i)
        {
            mBuilder.Append(mElements[i]);

            if (i + 1 < mElements.Count)
                mBuilder.Append(",");

            if (PrettyPrint)
                mBuilder.AppendLine();
        }

        mBuilder.Append("}");

        return mBuilder.ToString();
    }
}
