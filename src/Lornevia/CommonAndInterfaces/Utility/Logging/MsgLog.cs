/*
 * Hands text to one shared status message sink, kept in a static field, so every caller in the
 * process logs to the sink given last. The warning and debug helpers name the calling assembly as
 * source and send code 0.
 */
using System;
using System.Reflection;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;

namespace Lornevia.CommonAndInterfaces.Utility.Logging
{
	/// <summary>
	/// Passes messages to the host's status message sink. Messages logged before Initialize, or
	/// with no sink, are dropped.
	/// </summary>
	public static class MsgLog
	{
		public const int msgTypeOperationalAlarm = 0x08;
		public const int msgTypeWarning = 0x10;
		public const int msgTypeDebug = 0x40;

		private static IStatusMessageSink2 sink = null;

		public static void Initialize(object statusMessageSink)
		{
			// The cast leaves the sink null for any object that is not an IStatusMessageSink2,
			// which turns logging off.
			sink = statusMessageSink as IStatusMessageSink2;
		}

		public static void LogMessage(string source, int messageType, string text, int code)
		{
			if (sink != null)
			{
				sink.PostMessage(source, messageType, text, code);
			}
		}

		public static void LogWarningMessage(string text)
		{
			// GetCallingAssembly gives the assembly whose code called this method.
			LogMessage(Assembly.GetCallingAssembly().GetName().Name, msgTypeWarning, text, 0);
		}

		public static void LogDebugMessage(string text)
		{
			LogMessage(Assembly.GetCallingAssembly().GetName().Name, msgTypeDebug, text, 0);
		}
	}
}
