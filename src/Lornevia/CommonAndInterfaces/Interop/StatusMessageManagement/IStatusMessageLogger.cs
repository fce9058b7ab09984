using System;

namespace Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement
{
	/// <summary>
	/// Keeps the posted status messages for the viewers.
	/// </summary>
	public interface IStatusMessageLogger
	{
		/// <summary>
		/// The kept messages whose type is in the messageTypes mask, oldest first, each as
		/// { time, source, code, text }.
		/// </summary>
		string[][] GetMessages(int messageTypes);
	}
}
