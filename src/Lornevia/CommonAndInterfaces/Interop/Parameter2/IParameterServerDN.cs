using System;

namespace Lornevia.CommonAndInterfaces.Interop.Parameter2
{
	/// <summary>
	/// The parameter server as the dialogs locate it by this type.
	/// </summary>
	public interface IParameterServerDN : IParameterServer
	{
		/// <summary>
		/// Sets a value without waiting for a confirmation; subscribers are notified as by
		/// SetParameter_r.
		/// </summary>
		void SetParameterNC_r(string parameterName, object parameterValue, ref int result);
	}
}
