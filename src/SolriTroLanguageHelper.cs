/*
 * Maps the device language that Unity reports to a two-letter code, returned in upper or lower
 * case as asked. The method reads Application.systemLanguage on every call and picks a code in a
 * switch. Any language the switch doesn't list falls back to "EN". Codes are stored in upper case
 * and lowered only when requested. The class holds no state, and its constructor does nothing.
 */
using UnityEngine;

public class SolriTroLanguageHelper
{
    public SolriTroLanguageHelper() { }

    /// <summary>
    /// Pass true to get codes such as "KO", or false to get "ko".
    /// </summary>
    public static string Get2LetterISOCodeFromSystemLanguage(bool bToUpper)
    {
        SystemLanguage kLanguage = Application.systemLanguage;
        // This is the default result, kept for every SystemLanguage value that has no case below.
        string kResultLanguageString = "EN";
        
        switch(kLanguage)
        {
            case SystemLanguage.Afrikaans:
                kResultLanguageString = "AF"; // Afrikaner
                break;
            case SystemLanguage.Arabic:
                kResultLanguageString = "AR";
                break;
            case SystemLanguage.Basque:
                kResultLanguageString = "EU"; //바스크어
                break;
            case SystemLanguage.Belarusian:
                kResultLanguageString = "BY"; // 벨라루스
                break;
            case SystemLanguage.Bulgarian:
                kResultLanguageString = "BG";
                break;
            case SystemLanguage.Catalan:
                kResultLanguageString = "CA"; // 카탈란
                break;
            // All three Chinese variants collapse to one code, so the result can't tell simplified
            // from traditional.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                kResultLanguageString = "ZH";
                break;
            case SystemLanguage.Czech:
                kResultLanguageString = "CS";
                break;
            case SystemLanguage.Danish:
                kResultLanguageString = "DA";
                break;
            case SystemLanguage.Dutch:
                kResultLanguageString = "NL";
                break;
            case SystemLanguage.English:
                kResultLanguageString = "EN";
                break;
            case SystemLanguage.Estonian:
                kResultLanguageString = "ET";
                break;
            case SystemLanguage.Faroese:
                kResultLanguageString = "FO";
                break;
            case SystemLanguage.Finnish:
                kResultLanguageString = "FI";
                break;
            case SystemLanguage.French:
                kResultLanguageString = "FR";
                break;
            case SystemLanguage.German:
                kResultLanguageString = "DE";
                break;
            // Greek uses EL, its ISO 639-1 language code, not the country code GR.
            case SystemLanguage.Greek:
                kResultLanguageString = "EL";
                break;
            // IW is the older ISO 639 code for Hebrew, not the current HE.
            case SystemLanguage.Hebrew:
                kResultLanguageString = "IW";
                break;
            case SystemLanguage.Hungarian:
                kResultLanguageString = "HU";
                break;
            case SystemLanguage.Icelandic:
                kResultLanguageString = "IS";
                break;
            // IN is likewise the older code for Indonesian, where ISO 639-1 now has ID.
            case SystemLanguage.Indonesian:
                kResultLanguageString = "IN";
                break;
            case SystemLanguage.Italian:
                kResultLanguageString = "IT";
                break;
            // Japanese maps to the language code JA, not the country code JP.
            case SystemLanguage.Japanese:
                kResultLanguageString = "JA";
                break;
            case SystemLanguage.Korean:
                kResultLanguageString = "KO";
                break;
            case SystemLanguage.Latvian:
                kResultLanguageString = "LV";
                break;
            case SystemLanguage.Lithuanian:
                kResultLanguageString = "LT";
                break;
            case SystemLanguage.Norwegian:
                kResultLanguageString = "NO";
                break;
            case SystemLanguage.Polish:
                kResultLanguageString = "PL";
                break;
            case SystemLanguage.Portuguese:
                kResultLanguageString = "PT";
                break;
            case SystemLanguage.Romanian:
                kResultLanguageString = "RO";
                break;
            case SystemLanguage.Russian:
                kResultLanguageString = "RU";
                break;
            // SH is the code once assigned to Serbo-Croatian in ISO 639-1.
            case SystemLanguage.SerboCroatian:
                kResultLanguageString = "SH";
                break;
            case SystemLanguage.Slovak:
                kResultLanguageString = "SK";
                break;
            case SystemLanguage.Slovenian:
                kResultLanguageString = "SL";
                break;
            case SystemLanguage.Spanish:
                kResultLanguageString = "ES";
                break;
            case SystemLanguage.Swedish:
                kResultLanguageString = "SV";
                break;
            case SystemLanguage.Thai:
                kResultLanguageString = "TH";
                break;
            case SystemLanguage.Turkish:
                kResultLanguageString = "TR";
                break;
            // UK here is the ISO 639-1 code for Ukrainian, not a country.
            case SystemLanguage.Ukrainian:
                kResultLanguageString = "UK";
                break;
            // Unknown is mapped explicitly to the same EN as the default.
            case SystemLanguage.Unknown:
                kResultLanguageString = "EN";
                break;
            case SystemLanguage.Vietnamese:
                kResultLanguageString = "VI";
                break;
        }

        // The stored codes are already upper case, so only the lower-case path converts, as when
        // "KO" becomes "ko".
        if (bToUpper)
            return kResultLanguageString;
        else
            return kResultLanguageString.ToLower();
    }
}
