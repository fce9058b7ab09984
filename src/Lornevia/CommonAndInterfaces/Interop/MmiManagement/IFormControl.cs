using System;

namespace Lornevia.CommonAndInterfaces.Interop.MmiManagement
{
	/// <summary>
	/// A dialog the host loads by type name: Initialize with the host's parameters (parameters[0]
	/// is the integrator), then Activate with a mode (0 modal).
	/// </summary>
	public interface IFormControl
	{
		void Initialize(object[] parameters);
		uint Activate(int mode);
	}
}
