using System;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
	public class DoubleParameterProxy : ParameterProxy
	{
		/// <summary>
		/// The value as a double; 0 while no value is known.
		/// </summary>
		public double GetValue()
		{
			return Value == null ? 0.0 : Convert.ToDouble(Value);
		}

		/// <summary>
		/// A local change that is also reported (LocalChange). String proxies stay silent: dialogs
		/// set them from their controls' change handlers, which their value handlers set again.
		/// </summary>
		public void SetValue(double value)
		{
			SetLocalValueAndReport(value);
		}
	}
}
