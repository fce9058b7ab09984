using System;

namespace Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement
{
	/// <summary>
	/// Takes status messages. messageType is one bit: 0x02 error, 0x04 system alarm,
	/// 0x08 operational alarm, 0x10 warning, 0x20 information, 0x40 debug.
	/// </summary>
	public interface IStatusMessageSink2
	{
		void PostMessage(string source, int messageType, string text, int code);
	}
}
