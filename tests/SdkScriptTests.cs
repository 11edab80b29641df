/*
 * Checks the SDK's helper scripts one at a time: two JSON builders, the HTTP request helper
 * against a local HttpListener, the dollar-separated parameter parser, language codes, the config
 * asset loader, DataTable, the Base64 helpers and the Tapjoy scene hook. Several helpers read
 * static state, such as the system language, the cached config and Tapjoy's install count, so
 * tests reset what they change. Culture-dependent steps run under fa-IR or de-DE to show that
 * numbers and dates are written and read in invariant form.
 */
using System;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using TapjoyUnity;
using TapjoyUnity.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SdkScriptTests
{
    [Fact]
    public void JsonWrapperBuildsFlatObject()
    {
        SolriTroJsonWrapper kJson = new SolriTroJsonWrapper();
        kJson.Add("n", 5);
        kJson.Add("ok", true);
        kJson.Add("name", "abc");
        kJson.Add("at", new DateTime(2020, 1, 2, 15, 4, 5, 678));
        // Keys and values are joined with " : " and entries with a bare comma. A DateTime becomes
        // {$date:"..."} in ISO form with milliseconds and a trailing Z.
        Assert.Equal("{\"n\" : 5,\"ok\" : true,\"name\" : \"abc\",\"at\" : {$date:\"2020-01-02T15:04:05.678Z\"}}", kJson.ToString());

        SolriTroJsonWrapper kEscaped = new SolriTroJsonWrapper();
        // Under fa-IR, whose number and date formats differ from the invariant ones, the output
        // still reads 1.5 and 2020-01-02.
        Host.InCulture("fa-IR", () =>
        {
            kEscaped.Add("rate", 1.5);
            kEscaped.Add("at", new DateTime(2020, 1, 2));
        });
        kEscaped.Add("say", "a \"b\" c:\\");
        // Quotes and backslashes inside strings are escaped with a backslash.
        Assert.Equal("{\"rate\" : 1.5,\"at\" : {$date:\"2020-01-02T00:00:00.000Z\"},\"say\" : \"a \\\"b\\\" c:\\\\\"}", kEscaped.ToString());

        kJson.PrettyPrint = true;
        kJson.Add("off", false);
        // With pretty printing, each entry goes on its own tab-indented line. Carriage returns are
        // removed so either line ending passes.
        Assert.EndsWith(",\n\t\"off\" : false\n}", kJson.ToString().Replace("\r", ""));
    }

    [Fact]
    public void LitJsonWrapperBuildsObjectOfStrings()
    {
        Assert.Equal("{}", new SolriTroLitJsonWrapper().ToString());

        SolriTroLitJsonWrapper kJson = new SolriTroLitJsonWrapper();
        kJson.Add("n", 5);
        Host.InCulture("fa-IR", () =>
        {
            kJson.Add("rate", 1.5);
            kJson.Add("at", new DateTime(2020, 1, 2, 15, 4, 5, 678));
        });
        // Every value, number or date, is stored as a JSON string; the date becomes ISODate("...")
        // text with its inner quotes escaped.
        Assert.Equal("{\"n\":\"5\",\"rate\":\"1.5\",\"at\":\"ISODate(\\\"2020-01-02T15:04:05.678Z\\\")\"}", kJson.ToString());
    }

    private static Tuple<SolriTroResult, string> Request(string szUrl, params string[] szParams)
    {
        TaskCompletionSource<Tuple<SolriTroResult, string>> kReply = new TaskCompletionSource<Tuple<SolriTroResult, string>>();
        // DoRequest answers through a callback, so a TaskCompletionSource turns the answer into a
        // task the test can wait on for up to 20 seconds. TrySetResult ignores any second answer.
        SolriTroHttpUtl.DoRequest(szUrl, szParams, (eResult, szResult) => kReply.TrySetResult(Tuple.Create(eResult, szResult)));
        Assert.True(kReply.Task.Wait(TimeSpan.FromSeconds(20)));
        return kReply.Task.Result;
    }

    [Fact]
    public void HttpUtlPostsParamsAndAnswersResult()
    {
        string szUrl = Host.FreeUrl();
        string szSeen = null;
        using (HttpListener kServer = Host.Serve(szUrl, kContext =>
        {
            szSeen = kContext.Request.HttpMethod + " " + kContext.Request.ContentType + " " + kContext.Request.Url.Query;
            string szBody = kContext.Request.Url.Query.Contains("json=no") ? "<html>" : "{\"Result\":10010,\"Msg\":\"bad\"}";
            byte[] kBytes = Encoding.UTF8.GetBytes(szBody);
            kContext.Response.OutputStream.Write(kBytes, 0, kBytes.Length);
        }))
        {
            // Each parameter is written "name&value" and becomes one query pair; the request is a
            // POST with a JSON content type.
            Tuple<SolriTroResult, string> kReply = Request(szUrl + "coupon", "code&AB12", "player&7");
            Assert.Equal("POST application/json; charset=UTF-8 ?code=AB12&player=7", szSeen);
            // Result 10010 in the body maps to API_COUPON_INVALID_CODE, and the raw body is handed
            // back as the string.
            Assert.Equal(SolriTroResult.API_COUPON_INVALID_CODE, kReply.Item1);
            Assert.Equal("{\"Result\":10010,\"Msg\":\"bad\"}", kReply.Item2);

            // A body that is not JSON gives JSON_PARSING_FAIL.
            Assert.Equal(SolriTroResult.JSON_PARSING_FAIL, Request(szUrl, "json&no").Item1);
        }
        // A free port with no listener behind it fails to connect, which gives UNKNOWN.
        Assert.Equal(SolriTroResult.UNKNOWN, Request(Host.FreeUrl(), "a&1").Item1);
    }

    [Fact]
    public void ParamParserReadsTokensInOrder()
    {
        // Each token ends in '$'. The string token is length-prefixed: after the bool, 5 says the
        // next five characters, "he$lo", are the value, so the value can contain a '$'. 10011 is a
        // result code.
        string szSource = "5$1234567890123$1.5$2.25$true$5$he$lo$10011$";
        int nInt = 0;
        long nLong = 0;
        float fFloat = 0;
        double dDouble = 0;
        bool bBool = false;
        string szString = null;

        // Each call reads the first token and removes it from szSource through the ref.
        Assert.True(SolriTroParamParser.GetIntValue(ref szSource, ref nInt));
        Assert.True(SolriTroParamParser.GetLongValue(ref szSource, ref nLong));
        // German uses a decimal comma, so passing here shows that 1.5 and 2.25 are parsed
        // invariantly.
        Host.InCulture("de-DE", () =>
        {
            Assert.True(SolriTroParamParser.GetFloatValue(ref szSource, ref fFloat));
            Assert.True(SolriTroParamParser.GetDoubleValue(ref szSource, ref dDouble));
        });
        Assert.True(SolriTroParamParser.GetBoolValue(ref szSource, ref bBool));
        Assert.True(SolriTroParamParser.GetStringValue(ref szSource, ref szString));
        Assert.Equal(SolriTroResult.API_COUPON_ALREADY_USED, SolriTroParamParser.GetResultValue(ref szSource));
        Assert.Equal(new object[] { 5, 1234567890123L, 1.5f, 2.25, true, "he$lo" }, new object[] { nInt, nLong, fFloat, dDouble, bBool, szString });

        // Once the source is used up, reading an int fails and reading a result gives SUCCESS.
        Assert.False(SolriTroParamParser.GetIntValue(ref szSource, ref nInt));
        Assert.Equal(SolriTroResult.SUCCESS, SolriTroParamParser.GetResultValue(ref szSource));
    }

    [Fact]
    public void LanguageHelperGivesTwoLetterCode()
    {
        Application.systemLanguage = SystemLanguage.Korean;
        // The flag chooses upper or lower case.
        Assert.Equal("KO", SolriTroLanguageHelper.Get2LetterISOCodeFromSystemLanguage(true));
        Assert.Equal("ko", SolriTroLanguageHelper.Get2LetterISOCodeFromSystemLanguage(false));

        Application.systemLanguage = SystemLanguage.ChineseTraditional;
        // ChineseTraditional gives ZH, and Unknown falls back to EN.
        Assert.Equal("ZH", SolriTroLanguageHelper.Get2LetterISOCodeFromSystemLanguage(true));

        Application.systemLanguage = SystemLanguage.Unknown;
        Assert.Equal("EN", SolriTroLanguageHelper.Get2LetterISOCodeFromSystemLanguage(true));
        // Restored because systemLanguage is static.
        Application.systemLanguage = SystemLanguage.English;
    }

    [Fact]
    public void ConfigSettingLoadsAssetElseDefaults()
    {
        // The private static cache is cleared through reflection so that Instance loads again.
        FieldInfo kCached = typeof(SolriTroConfigSetting).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
        SolriTroConfigSetting kAsset = ScriptableObject.CreateInstance<SolriTroConfigSetting>();
        kAsset.GameCode = "G-100";
        Resources.Put("SDKConfiguration", kAsset);
        kCached.SetValue(null, null);
        Assert.Same(kAsset, SolriTroConfigSetting.Instance);

        // With no asset, Instance makes a default object with HttpTimeOutSec 15 and caches it.
        Resources.Put("SDKConfiguration", null);
        kCached.SetValue(null, null);
        SolriTroConfigSetting kFresh = SolriTroConfigSetting.Instance;
        Assert.NotSame(kAsset, kFresh);
        Assert.Equal(15, kFresh.HttpTimeOutSec);
        Assert.Same(kFresh, SolriTroConfigSetting.Instance);

        // IAPPubKey is kept per store. Switching Store shows that store's key, which is empty when
        // none was set, and switching back brings the earlier key back.
        kFresh.Store = SolriTroIAP.StoreType.GooglePlay;
        kFresh.IAPPubKey = "google-key";
        kFresh.Store = SolriTroIAP.StoreType.CafeBazaar;
        Assert.Equal(string.Empty, kFresh.IAPPubKey);
        kFresh.IAPPubKey = "bazaar-key";
        Assert.Equal("bazaar-key", kFresh.IAPPubKey);
        kFresh.Store = SolriTroIAP.StoreType.GooglePlay;
        Assert.Equal("google-key", kFresh.IAPPubKey);
    }

    [Fact]
    public void DataTableMapsValuesByPosition()
    {
        DataTable kTable = new DataTable();
        kTable.Columns.Add("id");
        kTable.Columns.Add("name");
        kTable.AddRow(new object[] { 1, "sword" });

        // Values map to columns by position; a column that does not exist gives null.
        Assert.Equal("sword", kTable[0]["name"]);
        Assert.Null(kTable[0]["price"]);
        // A row with fewer values than columns throws and is not added.
        Assert.Throws<IndexOutOfRangeException>(() => kTable.AddRow(new object[] { 2 }));
        Assert.Single(kTable.Rows);
    }

    [Fact]
    public void Base64RoundTrips()
    {
        // The default encoding is UTF-8, so the result equals Convert over UTF-8 bytes; the
        // overload that takes an Encoding must decode with the same encoding.
        string szEncoded = SolriTroUtils.Base64Encoding("쿠폰 coupon");
        Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("쿠폰 coupon")), szEncoded);
        Assert.Equal("쿠폰 coupon", SolriTroUtils.Base64Decoding(szEncoded));
        Assert.Equal("abc", SolriTroUtils.Base64Decoding(SolriTroUtils.Base64Encoding("abc", Encoding.Unicode), Encoding.Unicode));
    }

    [Fact]
    public void TapjoyInitForwardsSceneEventsOnce()
    {
        // Two objects each add the init script, yet the Android binding installs only once. The
        // count is static, so this assumes no earlier test installed it.
        new GameObject("Tapjoy").AddComponent<TapjoyUnityInit>();
        new GameObject("Tapjoy").AddComponent<TapjoyUnityInit>();
        Assert.Equal(1, ApiBindingAndroid.InstallCount);

        string szLog = Host.Output(() =>
        {
            // Loading Lobby after Title unloads Title, so the hook logs the load, the active-scene
            // change and the unload, and one scene remains.
            SceneManager.LoadScene("Title");
            SceneManager.LoadScene("Lobby");
        });
        Assert.Contains("scene loaded: Lobby", szLog);
        Assert.Contains("active scene changed: Title -> Lobby", szLog);
        Assert.Contains("scene unloaded: Title", szLog);
        Assert.Equal("Lobby", UnityDependency.ActiveScene.name);
        // The UnityDependency delegates are callable here and report the scene manager's current
        // state.
        Assert.Equal("Lobby", UnityDependency.GetActiveScene().name);
        Assert.Equal(1, UnityDependency.sceneCount());
        Assert.Equal("Lobby", UnityDependency.GetSceneAt(0).name);
        // The sample callbacks return an empty user id.
        Assert.Equal("", new TapjoyCallbacksSample().GetFyberUserId());
    }
}
