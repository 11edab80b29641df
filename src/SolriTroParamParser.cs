/*
 * Reads values one at a time from a '$'-separated string, consuming each token from the front of
 * the ref source so that successive calls walk through a record. Each Get method finds the first
 * '$', parses the text before it, removes that text and the '$', and returns true. With no '$' it
 * returns false and leaves both the source and the result untouched. Text that doesn't parse makes
 * the Parse call throw.
 */
using System.Globalization;
using UnityEngine;

public class SolriTroParamParser : MonoBehaviour
{
    /// <summary>
    /// For example, source "12$7$" sets resInt to 12 and leaves "7$".
    /// </summary>
    public static bool GetIntValue(ref string source, ref int resInt)
    {
        int nCount = source.IndexOf("$");

        if (nCount == -1)
            return false;

        resInt = int.Parse(source.Substring(0, nCount));
        source = source.Remove(0, nCount + 1);

        return true;
    }

    public static bool GetInt64Value(ref string source, ref long resInt64)
    {
        int nCount = source.IndexOf("$");

        if (nCount == -1)
            return false;

        resInt64 = long.Parse(source.Substring(0, nCount));
        source = source.Remove(0, nCount + 1);

        return true;
    }

    public static bool GetLongValue(ref string source, ref long resLong)
    {
        int nCount = source.IndexOf("$");

        if (nCount == -1)
            return false;

        resLong = long.Parse(source.Substring(0, nCount));
        source = source.Remove(0, nCount + 1);

        return true;
    }

    /// <summary>
    /// Invariant culture means the token must use '.' as the decimal separator, as in "1.5$".
    /// </summary>
    public static bool GetFloatValue(ref string source, ref float resFloat)
    {
        int nCount = source.IndexOf("$");

        if (nCount == -1)
            return false;

        resFloat = float.Parse(source.Substring(0, nCount), CultureInfo.InvariantCulture);
        source = source.Remove(0, nCount + 1);

        return true;
    }

    public static bool GetDoubleValue(ref string source, ref double resDouble)
    {
        int nCount = source.IndexOf("$");

        if (nCount == -1)
            return false;

        resDouble = double.Parse(source.Substring(0, nCount), CultureInfo.InvariantCulture);
        source = source.Remove(0, nCount + 1);

        return true;
    }

    public static bool GetBoolValue(ref string source, ref bool resBool)
    {
        int nCount = source.IndexOf("$");

        if (nCount == -1)
            return false;

        // Only the exact text "true" gives true; "True" and "1" both give false.
        resBool = (source.Substring(0, nCount) == "true");
        source = source.Remove(0, nCount + 1);

        return true;
    }

    /// <summary>
    /// Strings are length-prefixed, so they may contain '$'. For example, "3$a$b$rest" gives "a$b"
    /// and leaves "rest", with the second Remove dropping the '$' after the text. An empty string,
    /// written as "0$$", comes back as null.
    /// </summary>
    public static bool GetStringValue(ref string source, ref string resString)
    {
        int nCount = source.IndexOf("$");

        if (nCount == -1)
            return false;

        int nStrLength = int.Parse(source.Substring(0, nCount));
        source = source.Remove(0, nCount + 1);
        
        resString = source.Substring(0, nStrLength);
        source = source.Remove(0, nStrLength + 1);

        if(resString.Length == 0)
            resString = null;

        return true;
    }

    /// <summary>
    /// The bool result is ignored, so a source with no '$' gives 0 cast to SolriTroResult.
    /// </summary>
    public static SolriTroResult GetResultValue(ref string source)
    {
        int nResultValue = 0;
        GetIntValue(ref source, ref nResultValue);
        return (SolriTroResult)nResultValue;
    }
}
