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

		public void SetValue(double value)
		{
			SetLocalValue(value);
		}
	}
}
