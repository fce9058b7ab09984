// Stand-in for the host program: makes the integrator and its services, and opens dialogs by type
// name from bin/CommonForms.dll through IFormControl.Initialize + Activate.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Logging;

namespace HostStandIn
{
	public class Host
	{
		public readonly string Root;
		public readonly Integrator Integrator;
		public readonly ParameterServer ParameterServer = new ParameterServer();
		public readonly StatusMessageLogger StatusMessageLogger = new StatusMessageLogger();

		/// <summary>
		/// root is the installation folder: bin/ below it holds the dialogs and parameters.txt.
		/// Each service is registered under the interface types the dialogs locate it by.
		/// </summary>
		public Host(string root)
		{
			Root = root;
			Integrator = new Integrator(root);
			ParameterServer.Load(Path.Combine(Path.Combine(root, "bin"), "parameters.txt"));
			Integrator.Register(typeof(IParameterServer), ParameterServer);
			Integrator.Register(typeof(IParameterServerDN), ParameterServer);
			Integrator.Register(typeof(IStatusMessageSink2), StatusMessageLogger);
			Integrator.Register(typeof(IStatusMessageLogger), StatusMessageLogger);
			Integrator.Register(typeof(Lornevia.CommonAndInterfaces.Interop.StateManager.IStateFileManager), new StateFileManager(ParameterServer, Integrator));
			Integrator.Register(typeof(Lornevia.CommonAndInterfaces.Interop.OwnShip.IOwnShipSubscription), new OwnShip(ParameterServer));
			Integrator.Register(typeof(Lornevia.CommonAndInterfaces.Interop.OwnShip.IEnvironmentCalculations), new EnvironmentCalculations());
			MsgLog.Initialize(StatusMessageLogger);
		}

		/// <summary>
		/// Creates the dialog, initializes it with { integrator, a StateStorage key named after the
		/// type, extra } and activates it with mode. A dialog still shown after Activate (modeless)
		/// runs until it is closed.
		/// </summary>
		public uint Open(string typeName, object extra, int mode)
		{
			Assembly assembly = Assembly.LoadFrom(Path.Combine(Path.Combine(Root, "bin"), "CommonForms.dll"));
			IFormControl dialog = (IFormControl)assembly.CreateInstance(typeName);
			StatusMessageLogger.PostMessage("HostStandIn", 0x20, "Opening " + typeName, 0);
			dialog.Initialize(new object[] { Integrator, new StateStorage(typeName.Substring(typeName.LastIndexOf('.') + 1)), extra });
			uint result = dialog.Activate(mode);
			Form form = dialog as Form;
			if (form != null && form.Visible)
			{
				Application.Run(form);
			}
			return result;
		}
	}
}
