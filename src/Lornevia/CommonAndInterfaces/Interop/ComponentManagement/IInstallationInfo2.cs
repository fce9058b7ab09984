using System;

namespace Lornevia.CommonAndInterfaces.Interop.ComponentManagement
{
	/// <summary>
	/// Folders of the installation, implemented by the integrator.
	/// </summary>
	public interface IInstallationInfo2
	{
		string InstallationRootCatalog { get; }
		string ApplicationDataRootCatalog { get; }
	}
}
