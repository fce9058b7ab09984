using System;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
	/// <summary>
	/// A parameter whose value is a double[].
	/// </summary>
	public class DoubleArrayParameterProxy : ParameterProxy
	{
	}
}
