// Stand-in for the host's own-ship service (IOwnShipSubscription): the installation offsets and angles
// (TransducerOffsetX ... MRUAlphaZ, doubles), kept on the parameter server under
// Local/OwnShip/Installation/<name>, so setting files save and activate them with the other values.
using System;
using Lornevia.CommonAndInterfaces.Interop.OwnShip;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;

namespace HostStandIn
{
	public class OwnShip : IOwnShipSubscription
	{
		public const string Prefix = "Local/OwnShip/Installation/";

		private IParameterServer server;

		public OwnShip(IParameterServer server)
		{
			this.server = server;
		}

		/// <summary>
		/// The value (a boxed double), or null for a name the server does not hold.
		/// </summary>
		public object GetParameter(string name)
		{
			object value;
			int result;
			server.GetParameter_r(Prefix + name, out value, out result);
			return value;
		}

		public void SetParameter(string name, object value)
		{
			int result;
			server.SetParameter_r(Prefix + name, value, out result);
		}
	}
}
