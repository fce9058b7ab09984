using System;

namespace Lornevia.CommonAndInterfaces.Interop.StateManager
{
	/// <summary>
	/// Saves and activates the host's state (setting) files.
	/// </summary>
	public interface IStateFileManager
	{
		/// <summary>
		/// Hands out a System.Runtime.InteropServices.ComTypes.IEnumString over the file names of
		/// the user states.
		/// </summary>
		void EnumListOfUserStates(ref object enumerator);

		/// <summary>
		/// As EnumListOfUserStates, for the factory default states.
		/// </summary>
		void EnumListOfDefaultStates(ref object enumerator);

		void ActivateState(string stateFileName, bool save, object parameters, bool notify);

		/// <summary>
		/// changeType is an IStateFileManager2.StateChangeType.
		/// </summary>
		void SaveCurrentStateAs(string stateFileName, int changeType);
	}
}
