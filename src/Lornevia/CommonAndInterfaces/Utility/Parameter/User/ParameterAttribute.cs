/*
 * Holds one attribute value, set at construction and only read afterwards.
 */
using System;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
	public class ParameterAttribute
	{
		private object value;

		public ParameterAttribute(object value)
		{
			this.value = value;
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
