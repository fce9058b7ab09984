using System;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter
{
	/// <summary>
	/// The attributes of one server parameter, read from the server when asked for by name.
	/// </summary>
	public class ParameterAttributeCollection
	{
		private IParameterServer server;
		private string parameterName;

		public ParameterAttributeCollection(IParameterServer server, string parameterName)
		{
			this.server = server;
			this.parameterName = parameterName;
		}

		/// <summary>
		/// The attribute, or null when the parameter has none of that name.
		/// </summary>
		public ParameterAttribute this[string attributeName]
		{
			get
			{
				if (server == null)
				{
					return null;
				}
				object value;
				int result;
				server.GetParameterAttribute_r(parameterName, attributeName, out value, out result);
				if (result < 0)
				{
					return null;
				}
				return new ParameterAttribute(value);
			}
		}
	}
}
