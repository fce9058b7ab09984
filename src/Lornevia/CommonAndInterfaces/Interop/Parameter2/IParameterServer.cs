using System;

namespace Lornevia.CommonAndInterfaces.Interop.Parameter2
{
	/// <summary>
	/// The host's parameter server. Parameters are named by paths such as
	/// "Local/OwnShip/EnvironmentData/SoundVelocity"; result is 0 (eReturnCodes.OK) on success and
	/// negative on failure.
	/// </summary>
	public interface IParameterServer
	{
		void GetParameter_r(string parameterName, out object parameterValue, out int result);

		/// <summary>
		/// Stores the value and notifies every subscriber of the parameter.
		/// </summary>
		void SetParameter_r(string parameterName, object parameterValue, out int result);

		/// <summary>
		/// Gives an attribute of the parameter, e.g. "ValueList"; a negative result when the
		/// parameter has no such attribute.
		/// </summary>
		void GetParameterAttribute_r(string parameterName, string attributeName, out object attribute, out int result);

		/// <summary>
		/// Subscribes notificationCallback (an IParameterSubscriber2) to the parameter and hands back
		/// its current value. Each later change is passed to NotifyValueChanged with the cookie, each
		/// attribute change to NotifyAttributeChanged.
		/// </summary>
		void SubscribeEx1_r(string parameterName, object notificationCallback, out int cookie, out object parameterValue, out int result);

		void CloseSubscriptionEx_r(string parameterName, int cookie, out int result);
	}
}
