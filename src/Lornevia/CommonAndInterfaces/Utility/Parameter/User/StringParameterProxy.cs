using System;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
	public class StringParameterProxy : ParameterProxy
	{
		public StringParameterProxy()
		{
		}

		public StringParameterProxy(string path) : base(path)
		{
		}

		/// <summary>
		/// The value as text; null while no value is known.
		/// </summary>
		public string GetValue()
		{
			return Value == null ? null : Value.ToString();
		}

		public void SetValue(string value)
		{
			SetLocalValue(value);
		}
	}
}
