using System;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
	public class ParameterAttribute
	{
		private string name;
		private object value;

		public ParameterAttribute(string name, object value)
		{
			this.name = name;
			this.value = value;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public object Value
		{
			get
			{
				return value;
			}
		}
	}
}
