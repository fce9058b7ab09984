using System;

namespace Lornevia.CommonAndInterfaces.Utility
{
	/// <summary>
	/// Finds the host's services. The integrator hands them out through System.IServiceProvider.
	/// </summary>
	public class ServiceLocator
	{
		private object integrator;

		public ServiceLocator(object integrator)
		{
			this.integrator = integrator;
		}

		/// <summary>
		/// Returns the service registered for serviceType, or null when the integrator has none.
		/// </summary>
		public object LocateService(Type serviceType)
		{
			IServiceProvider provider = integrator as IServiceProvider;
			if (provider == null)
			{
				return null;
			}
			return provider.GetService(serviceType);
		}
	}
}
