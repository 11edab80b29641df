/*
 * Collects key/value pairs as preformatted JSON fragments and joins them into one object on
 * demand. Each Add overload formats its value and appends one fragment to mElements. Numbers and
 * bools go in unquoted and strings go in quoted. ToString wraps the list in braces with commas
 * between the entries. Entries keep insertion order, and every duplicate key is emitted.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;


/// <summary>
/// Builds a flat JSON object by string concatenation. Quotes and backslashes are escaped in string
/// values, not in keys.
/// </summary>
public class SolriTroJsonWrapper
{
    /// <summary>
    /// Set this before the Add calls it should affect. The tab indent is baked into each fragment
    /// when it is added, while ToString reads this flag again only for the line breaks.
    /// </summary>
    public bool PrettyPrint = false;

    /// <summary>
    /// Every ToString call reuses this builder and clears it first, so calling ToString twice
    /// returns the same text.
    /// </summary>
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
        // Written lowercase on purpose, since bool.ToString gives "True" and "False".
        Add(szKey, bValue ? "true" : "false", false);
    }

    public void Add(string szKey, decimal Value)
    {
        // Invariant culture keeps '.' as the decimal separator, so 1.5 stays "1.5" and doesn't
        // become "1,5" under a comma locale.
        Add(szKey, Value.ToString(CultureInfo.InvariantCulture), false);
    }

    public void Add(string szKey, double dValue)
    {
        Add(szKey, dValue.ToString(CultureInfo.InvariantCulture), false);
    }

    public void Add(string szKey, float fValue)
    {
        Add(szKey, fValue.ToString(CultureInfo.InvariantCulture), false);
    }

    /// <summary>
    /// The output is a Mongo-style {$date:...} form whose $date key is unquoted.
    /// </summary>
    public void Add(string szKey, DateTime kTime)
    {
        // The time is formatted as given, to the millisecond, and the T and Z are literal
        // characters. This fragment never gets the PrettyPrint tab.
        string kTimeString = kTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
        mElements.Add("\"" + szKey + "\" : {$date:\"" + kTimeString + "\"}");
    }

    public void Add(string szKey, string szValue, bool bIsStringType = true)
    {
        if (bIsStringType)
        {
            // Backslashes are doubled before quotes are escaped; in the reverse order, the
            // backslash added for each quote would be doubled too. So a"b becomes a\"b, and null
            // becomes an empty string.
            szValue = (szValue ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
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

    public override string ToString()
    {
        mBuilder.Remove(0, mBuilder.Length);
        mBuilder.Append("{");

        if (PrettyPrint)
            mBuilder.AppendLine();

        // With two entries, a=1 and b="x", and no PrettyPrint, the result is {"a" : 1,"b" : "x"}.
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
