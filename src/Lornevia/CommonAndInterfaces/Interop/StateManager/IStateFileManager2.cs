using System;

namespace Lornevia.CommonAndInterfaces.Interop.StateManager
{
	public interface IStateFileManager2 : IStateFileManager
	{
		/// <summary>
		/// Which kind of state a save makes.
		/// </summary>
		enum StateChangeType
		{
			UserState = 1
		}
	}
}
