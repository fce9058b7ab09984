// Stand-in for the host's integrator: the installation folders (IInstallationInfo2) and the service
// lookup ServiceLocator uses (IServiceProvider). Each service is registered under the interface type
// the dialogs ask for.
using System;
using System.Collections.Generic;
using System.IO;
using Lornevia.CommonAndInterfaces.Interop.ComponentManagement;

namespace HostStandIn
{
	public class Integrator : IServiceProvider, IInstallationInfo2
	{
		private Dictionary<Type, object> services = new Dictionary<Type, object>();
		private string root;

		/// <summary>
		/// root is the installation folder (the folder above bin); application data lives in root/data.
		/// </summary>
		public Integrator(string root)
		{
			this.root = root;
		}

		public void Register(Type serviceType, object service)
		{
			services[serviceType] = service;
		}

		public object GetService(Type serviceType)
		{
			object service;
			return services.TryGetValue(serviceType, out service) ? service : null;
		}

		public string InstallationRootCatalog
		{
			get { return root; }
		}

		public string ApplicationDataRootCatalog
		{
			get { return Path.Combine(root, "data"); }
		}
	}
}
