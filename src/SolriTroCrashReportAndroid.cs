/**
  Implements an API to SolriTroCrashReport.
*/
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// Used to log crash reports.
public static class SolriTroCrashReportAndroid
{
	/// Name of the SolriTroCrashReport class in Java.
	private static readonly string CRASH_REPORT_CLASS = "com.quavovo.app.SolriTroCrashReport";

	/// <summary>
	/// Set only at the end of Init. A failed class lookup leaves Init callable again, with no
	/// handlers hooked.
	/// </summary>
	private static bool mIsInitialized;
	/// <summary>
	/// Read from the exception and log callbacks, which may run on a thread other than the one that
	/// sets it.
	/// </summary>
	private static volatile bool mLogUnhandledExceptionAsCrash; 

	/// Java plugin class.
	private static AndroidJavaClass mCrashReportPlugin;

	/// Initialize the crash reporting.
	public static void Init(string szGameCode) {
		if (mIsInitialized) {
			Debug.Log("SolriTroCrashReportAndroid is already initialized.");
			return;
		}
		
		Debug.Log("Initializing SolriTroCrashReportAndroid with GameCode => " + szGameCode);
		
		mCrashReportPlugin = new AndroidJavaClass(CRASH_REPORT_CLASS);
		if(mCrashReportPlugin == null) {
			Debug.Log("SolriTroCrashReportAndroid failed to initialize.  Unable to find class " + CRASH_REPORT_CLASS);
			return;
		}

		// get application context
		using(AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// The Java side receives the current activity and the game code.
				PluginCallStatic("Initialize", activity, szGameCode);
			}
		}
		
		// Hooked only after the Java side is initialized, so no report is sent before Initialize.
		AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
		Application.RegisterLogCallback(OnLogMessageReceived);
		
		mIsInitialized = true;
	}

	public static void SetLogUnhandledExceptionAsCrash(bool value)
	{
		mLogUnhandledExceptionAsCrash = value;
	}

	public static bool GetLogUnhandledExceptionAsCrash()
	{
		return mLogUnhandledExceptionAsCrash;
	}
	
	/// <summary>
	/// Forwards only exception-level logs on Android. The log text is sent as both name and reason.
	/// </summary>
	private static void OnLogMessageReceived(string name, string stack, LogType type)
	{
		if (type != LogType.Exception)
			return;
			
		if (!mIsInitialized)
			return;
			
		// Unity logs all native and managed exceptions using this callback function.
		// Watch out for duplicate exception reports.  It's possible that this handler will
		// get called multiple times for a given exception.  Try to guard against this
		// by checking for unhandled or unity exceptions.
		if (type == LogType.Exception && Application.platform == RuntimePlatform.Android)
		{
			// Unity provides stack lines in csharp format, Java expects them in java format.
			// This is a brute force translation of the stack lines so that our crash reporting
			// system will parse them correctly.
			if (mLogUnhandledExceptionAsCrash) {
				PluginCallStatic("LogCrashException", name, name, stack);
			} else {
				// Every CRLF becomes a newline plus "\tat". For example, "A\r\nB" becomes
				// "A\n\tatB".
				stack = new Regex("\r\n").Replace(stack, "\n\tat");
				PluginCallStatic("LogHandledException", name, name, stack);
			}
		}
	}

	/// <summary>
	/// Builds one text block with a "FullName : Message" header per level. Inner exceptions are
	/// prepended, so the innermost comes first. level_list stops a chain that loops back on itself.
	/// If the outer exception has no stack trace, the result is empty and inner exceptions are
	/// ignored.
	/// </summary>
	private static string StackTrace(Exception e) {
		string s = e.StackTrace;
		List<Exception> level_list = new List<Exception>();

		// note the primary exception in the stack
		level_list.Add(e);

		if (s != null) {
			// prepend the exception class name and message to the stack trace.  This
			// makes it easier to find the class of the exception in the server.
			s = e.GetType().FullName + " : " + e.Message + "\r\n" + s;

			// handle nested exceptions
			for (Exception e_inner = e.InnerException; e_inner != null && level_list.IndexOf(e_inner) < 0; e_inner = e_inner.InnerException) {
				level_list.Add(e_inner);
				s = e_inner.GetType().FullName + " : " + e_inner.Message + "\r\n" + e_inner.StackTrace + "\r\n" + s;
			}
		}
		else {
			s = String.Empty;
		}

		return s;
	}
	
	/// This reports handled exceptions.  The last exception handled will appear in the crash report.
	public static void LogHandledException(Exception e)
	{
		string name    = e.GetType().FullName;
		string reason  = e.Message;
		string stack = StackTrace(e);
		PluginCallStatic("LogHandledException", name, reason, stack);		
	}

	private static void LogUnhandledException(Exception e)
	{
		string name = e.GetType().FullName;
		string reason = e.Message;
		string stack = StackTrace(e);
		if (mLogUnhandledExceptionAsCrash)
			PluginCallStatic("LogCrashException", name, reason, stack);
		else
			PluginCallStatic("LogHandledException", name, reason, stack);
	}

	private static void OnUnhandledException(System.Object sender, UnhandledExceptionEventArgs args)
	{
		if (!mIsInitialized)
			return;

		// Null args, a null object or a non-Exception object are dropped without a report.
		if (args == null)
			return;
		
		if (args.ExceptionObject == null)
			return;

		Exception e = args.ExceptionObject as Exception;
		if (e != null)
			LogUnhandledException(e);
	}
	
	// Helper functions to call into Java plug-in.
	private static void PluginCallStatic(string methodName, params object[] args) {
		// mCrashReportPlugin is unset until Init creates it, so LogHandledException must only run
		// after Init.
		mCrashReportPlugin.CallStatic(methodName, args);
	}
	
	private static RetType PluginCallStatic<RetType>(string methodName, params object[] args) {
		return mCrashReportPlugin.CallStatic<RetType>(methodName, args);
	}
}
