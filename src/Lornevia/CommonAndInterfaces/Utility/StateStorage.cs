using System;

namespace Lornevia.CommonAndInterfaces.Utility
{
	/// <summary>
	/// A named key in the dialogs' state storage; sub-keys are named "Parent\Child".
	/// </summary>
	public class StateStorage
	{
		private string name;

		public StateStorage(string name)
		{
			this.name = name;
		}

		public StateStorage OpenKey(string keyName)
		{
			return new StateStorage(name + "\\" + keyName);
		}
	}
}
