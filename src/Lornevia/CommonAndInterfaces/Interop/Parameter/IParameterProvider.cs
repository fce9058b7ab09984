using System;

namespace Lornevia.CommonAndInterfaces.Interop.Parameter
{
	/// <summary>
	/// A service that gives and takes its own named values, e.g. the own-ship offsets.
	/// </summary>
	public interface IParameterProvider
	{
		object GetParameter(string name);
		void SetParameter(string name, object value);
	}
}
