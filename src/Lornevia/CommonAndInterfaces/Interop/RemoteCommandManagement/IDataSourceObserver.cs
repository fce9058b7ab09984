using System;

namespace Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement
{
	/// <summary>
	/// Told when the active data source (the parameter path prefix, e.g. "Local") changes.
	/// </summary>
	public interface IDataSourceObserver
	{
		void NotifyActiveSourceChanged(string bstrServerApplication);
	}
}
