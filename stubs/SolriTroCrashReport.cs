// Stand-in for the Java class com.quavovo.app.SolriTroCrashReport, the crash service: it keeps and
// prints what it receives.
using System;
using System.Collections.Generic;

namespace com.quavovo.app
{
    public class SolriTroCrashReport
    {
        public class Report
        {
            public bool IsCrash;
            public string Name;
            public string Reason;
            public string Stack;
        }

        public static object Activity;
        public static string GameCode;
        public static readonly List<Report> Reports = new List<Report>();

        public static void Initialize(object kActivity, string szGameCode)
        {
            Activity = kActivity;
            GameCode = szGameCode;
            Console.WriteLine("[SolriTroCrashReport] initialized for " + szGameCode);
        }

        public static void LogHandledException(string szName, string szReason, string szStack)
        {
            Keep(false, szName, szReason, szStack);
        }

        public static void LogCrashException(string szName, string szReason, string szStack)
        {
            Keep(true, szName, szReason, szStack);
        }

        private static void Keep(bool bIsCrash, string szName, string szReason, string szStack)
        {
            Reports.Add(new Report { IsCrash = bIsCrash, Name = szName, Reason = szReason, Stack = szStack });
            Console.WriteLine("[SolriTroCrashReport] " + (bIsCrash ? "crash " : "handled ") + szName + ": " + szReason);
        }
    }
}
