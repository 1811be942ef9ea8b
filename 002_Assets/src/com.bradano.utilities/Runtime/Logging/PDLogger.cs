using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BradaNo.Tools.Logging
{
	/// <summary>
	/// The project's logger. Warnings, errors and LogAlways always reach the Unity log;
	/// Log, LogFormat and Trace are verbose messages, left out when logMode is default_only.
	/// </summary>
	public static class PDLogger
	{
		public enum LogMode
		{
			all,
			default_only
		}

		public static LogMode logMode = LogMode.all;

		private static bool IsVerbose
		{
			get { return logMode != LogMode.default_only; }
		}

		public static void Log(object message)
		{
			if (IsVerbose)
				Debug.Log(message);
		}

		public static void Log(Object context, object message)
		{
			if (IsVerbose)
				Debug.Log(message, context);
		}

		public static void LogFormat(string format, params object[] args)
		{
			if (IsVerbose)
				Debug.LogFormat(format, args);
		}

		public static void LogFormat(Object context, string format, params object[] args)
		{
			if (IsVerbose)
				Debug.LogFormat(context, format, args);
		}

		public static void Trace(object message)
		{
			if (IsVerbose)
				Debug.Log(message);
		}

		public static void LogAlways(object message)
		{
			Debug.Log(message);
		}

		public static void LogAlways(Object context, object message)
		{
			Debug.Log(message, context);
		}

		public static void LogWarning(object message)
		{
			Debug.LogWarning(message);
		}

		public static void LogWarning(Object context, object message)
		{
			Debug.LogWarning(message, context);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Debug.LogWarningFormat(format, args);
		}

		public static void LogWarningFormat(Object context, string format, params object[] args)
		{
			Debug.LogWarningFormat(context, format, args);
		}

		public static void LogError(object message)
		{
			Debug.LogError(message);
		}

		public static void LogError(Object context, object message)
		{
			Debug.LogError(message, context);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Debug.LogErrorFormat(format, args);
		}

		public static void LogErrorFormat(Object context, string format, params object[] args)
		{
			Debug.LogErrorFormat(context, format, args);
		}

		public static void LogException(Exception exception)
		{
			Debug.LogException(exception);
		}
	}
}
