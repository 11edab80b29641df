/*
 * Checks how crash reports are built once SolriTroCrashReportAndroid is initialized, for three
 * kinds of exception: ones passed in directly, ones the engine logs, and ones that reach the
 * unhandled-exception handler. Every report is added to the static SolriTroCrashReport.Reports
 * list, which grows across tests, so each test looks only at the newest entry. The crash flag is
 * static too, so any test that turns it on turns it off again.
 */
using System;
using System.Reflection;
using com.quavovo.app;
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class CrashReportTests
{
    /// <summary>
    /// Has a fixed stack with CRLF line breaks, so a test can see whether a report keeps the stack
    /// unchanged or rewrites it.
    /// </summary>
    private class CrlfException : Exception
    {
        public CrlfException() : base("boom")
        {
        }

        public override string StackTrace
        {
            get { return "at A()\r\nat B()"; }
        }
    }

    private class ThrowingScript : MonoBehaviour
    {
        void OnReply(string szMessage)
        {
            throw new InvalidOperationException("bad reply " + szMessage);
        }
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so Init runs before every test. Only the first
    /// call takes effect; later calls just log that it is already initialized, as
    /// InitInitializesOnce checks.
    /// </summary>
    public CrashReportTests()
    {
        Application.platform = RuntimePlatform.Android;
        SolriTroCrashReportAndroid.Init("GAME-1");
    }

    /// <summary>
    /// Throws if no report has been recorded yet.
    /// </summary>
    private static SolriTroCrashReport.Report Last()
    {
        return SolriTroCrashReport.Reports[SolriTroCrashReport.Reports.Count - 1];
    }

    [Fact]
    public void InitInitializesOnce()
    {
        Assert.Same(UnityPlayer.currentActivity, SolriTroCrashReport.Activity);
        Assert.Contains("already initialized", Host.Output(() => SolriTroCrashReportAndroid.Init("GAME-2")));
        Assert.Equal("GAME-1", SolriTroCrashReport.GameCode);
    }

    [Fact]
    public void HandledExceptionSendsInnerFirst()
    {
        Exception kCaught = null;
        try
        {
            try
            {
                throw new ArgumentException("inner");
            }
            catch (Exception e)
            {
                throw new ApplicationException("outer", e);
            }
        }
        catch (Exception e)
        {
            kCaught = e;
        }

        SolriTroCrashReportAndroid.LogHandledException(kCaught);
        SolriTroCrashReport.Report kReport = Last();
        Assert.False(kReport.IsCrash);
        Assert.Equal("System.ApplicationException", kReport.Name);
        Assert.Equal("outer", kReport.Reason);
        // The stack starts with the innermost exception. Each exception is written as its full
        // type name, " : ", its message and a CRLF.
        Assert.StartsWith("System.ArgumentException : inner\r\n", kReport.Stack);
        Assert.Contains("\r\nSystem.ApplicationException : outer\r\n", kReport.Stack);
    }

    [Fact]
    public void EngineLoggedExceptionIsSent()
    {
        // The exception reaches the reporter through the log callback. The report name is the
        // logged condition, not the full type name, and without the crash flag the stack is stored
        // in the rewritten form shown.
        Debug.LogException(new CrlfException());
        Assert.False(Last().IsCrash);
        Assert.Equal("CrlfException: boom", Last().Name);
        Assert.Equal("at A()\n\tatat B()", Last().Stack);

        GameObject kObject = new GameObject("Receiver");
        kObject.AddComponent<ThrowingScript>();
        // The engine catches what OnReply throws and logs the inner exception, so this also
        // arrives as an engine-logged report.
        kObject.SendMessage("OnReply", "x");
        Assert.Equal("InvalidOperationException: bad reply x", Last().Reason);

        int nCount = SolriTroCrashReport.Reports.Count;
        // Only exception log entries produce reports; an error log leaves the count unchanged.
        Debug.LogError("not an exception");
        Assert.Equal(nCount, SolriTroCrashReport.Reports.Count);

        SolriTroCrashReportAndroid.SetLogUnhandledExceptionAsCrash(true);
        Debug.LogException(new CrlfException());
        SolriTroCrashReportAndroid.SetLogUnhandledExceptionAsCrash(false);
        Assert.True(Last().IsCrash);
        Assert.Equal("at A()\r\nat B()", Last().Stack);
    }

    [Fact]
    public void UnhandledExceptionFollowsCrashFlag()
    {
        // The private handler is called directly with the arguments the AppDomain event would
        // pass, because a real unhandled exception would end the test process.
        MethodInfo kHandler = typeof(SolriTroCrashReportAndroid).GetMethod("OnUnhandledException", BindingFlags.NonPublic | BindingFlags.Static);
        UnhandledExceptionEventArgs kArgs = new UnhandledExceptionEventArgs(new CrlfException(), true);
        SolriTroCrashReportAndroid.SetLogUnhandledExceptionAsCrash(true);
        kHandler.Invoke(null, new object[] { AppDomain.CurrentDomain, kArgs });
        SolriTroCrashReportAndroid.SetLogUnhandledExceptionAsCrash(false);
        Assert.True(Last().IsCrash);
        Assert.Equal(typeof(CrlfException).FullName, Last().Name);
        Assert.Equal("boom", Last().Reason);

        // The same arguments with the flag off give a report that is not a crash.
        kHandler.Invoke(null, new object[] { AppDomain.CurrentDomain, kArgs });
        Assert.False(Last().IsCrash);
    }
}
