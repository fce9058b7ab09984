// Stand-in for the host's status message manager: the sink MsgLog posts to (IStatusMessageSink2) and
// the logger the message viewers read (IStatusMessageLogger).
using System;
using System.Collections.Generic;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;

namespace HostStandIn
{
	public class StatusMessageLogger : IStatusMessageSink2, IStatusMessageLogger
	{
		private List<KeyValuePair<int, string[]>> messages = new List<KeyValuePair<int, string[]>>();

		public void PostMessage(string source, int messageType, string text, int code)
		{
			lock (messages)
			{
				messages.Add(new KeyValuePair<int, string[]>(messageType,
					new string[] { DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), source, code.ToString(), text }));
			}
		}

		/// <summary>
		/// The kept messages whose type bit is in the messageTypes mask, oldest first.
		/// </summary>
		public string[][] GetMessages(int messageTypes)
		{
			List<string[]> result = new List<string[]>();
			lock (messages)
			{
				foreach (KeyValuePair<int, string[]> message in messages)
				{
					if ((message.Key & messageTypes) != 0)
					{
						result.Add(message.Value);
					}
				}
			}
			return result.ToArray();
		}
	}
}
