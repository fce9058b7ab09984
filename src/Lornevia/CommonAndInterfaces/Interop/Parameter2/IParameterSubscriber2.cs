using System;

namespace Lornevia.CommonAndInterfaces.Interop.Parameter2
{
	/// <summary>
	/// Receives the notifications of a subscription made with IParameterServer.SubscribeEx1_r.
	/// A null vPar tells that the parameter was removed.
	/// </summary>
	public interface IParameterSubscriber2
	{
		void NotifyAttributeChanged(int lCookie, string bstrAttribName, object vAttribValue, object pIUnkParam);
		void NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam);
	}
}
