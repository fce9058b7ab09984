/*
 * Binds the synchronisation port parameter "AcousticDeviceSynchroniser/SyncPort" to a combo box
 * whose choices come from the port manager's comma-separated AvailablePorts list, filtered to
 * serial ports. AcquireServices builds a ParameterProxySet, attaches the port parameter to the
 * combo, hooks the change events and then subscribes under the current server application prefix.
 * Parameter events can arrive off the UI thread, so each handler re-posts itself with BeginInvoke
 * before it touches a control. OK and Apply share one commit step, which writes the port only when
 * it has changed, while the Apply button follows the set's pending changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement;

namespace Lornevia.FormsAndControls.CommonForms
{
	/// <summary>
	/// Dialog for selecting the synchronisation serial port.
	/// </summary>
	public class SynchronizeForm : BaseForm, IDataSourceObserver
	{
		private ParameterProxySet serverParamSet;
		/// <summary>
		/// Passed to Subscribe and read nowhere else, so a source change reported after
		/// AcquireServices does not move the existing subscription.
		/// </summary>
		private string serverApplicationPrefix = "Local";
		private GUIStringParameter synchPort = new GUIStringParameter();
		private StringParameterProxy availablePorts = new StringParameterProxy();
		private string [] availablePortsList;

        private System.Windows.Forms.ComboBox comboBoxSynchronizePort;
        private System.Windows.Forms.Label labelSynchronizePort;
        
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		public SynchronizeForm()
		{
			InitializeComponent();

			HelpId = @"mbs_para_synchronize_port.html";
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SynchronizeForm));
			this.comboBoxSynchronizePort = new System.Windows.Forms.ComboBox();
			this.labelSynchronizePort = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ButtonHelp
			// 
			resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			// 
			// ButtonApply
			// 
			resources.ApplyResources(this.ButtonApply, "ButtonApply");
			this.ButtonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// ButtonOk
			// 
			resources.ApplyResources(this.ButtonOk, "ButtonOk");
			this.ButtonOk.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// comboBoxSynchronizePort
			// 
			this.comboBoxSynchronizePort.Items.AddRange(new object[] {
            resources.GetString("comboBoxSynchronizePort.Items")});
			resources.ApplyResources(this.comboBoxSynchronizePort, "comboBoxSynchronizePort");
			this.comboBoxSynchronizePort.Name = "comboBoxSynchronizePort";
			// 
			// labelSynchronizePort
			// 
			resources.ApplyResources(this.labelSynchronizePort, "labelSynchronizePort");
			this.labelSynchronizePort.Name = "labelSynchronizePort";
			// 
			// SynchronizeForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.comboBoxSynchronizePort);
			this.Controls.Add(this.labelSynchronizePort);
			this.Name = "SynchronizeForm";
			this.Controls.SetChildIndex(this.ButtonHelp, 0);
			this.Controls.SetChildIndex(this.ButtonCancel, 0);
			this.Controls.SetChildIndex(this.ButtonApply, 0);
			this.Controls.SetChildIndex(this.ButtonOk, 0);
			this.Controls.SetChildIndex(this.labelSynchronizePort, 0);
			this.Controls.SetChildIndex(this.comboBoxSynchronizePort, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region Service Section
		private void InitializeParameters(object srv)
		{
			string availablePortName = "AvailablePorts";
			string hWPortManagerPath = "SensorIOControl/HWPortManager/";
			serverParamSet = new ParameterProxySet(srv);
			serverParamSet.Add(availablePorts.Initialize(hWPortManagerPath+availablePortName));
			serverParamSet.Add(synchPort.Initialize("AcousticDeviceSynchroniser/SyncPort"));
			// Binds the combo to synchPort, so the combo's selection is the value that HasChanged
			// and AcceptChanges work on.
			synchPort.Attach(comboBoxSynchronizePort);
			synchPort.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(synchPort_ValueChangeEvent);
			availablePorts.ValueChangeEvent += new Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventHandler(availablePorts_ValueChangeEvent);
			serverParamSet.StateChanged += new ParameterProxySet.StateChangeEventHandler(serverParamSet_StateChanged);
			// Subscribing comes last so that every handler is already hooked when the first values
			// arrive.
			serverParamSet.Subscribe(serverApplicationPrefix);
		}

		/// <summary>
		/// Commits synchPort alone, and only when it differs; availablePorts, the set's other
		/// member, is never written here.
		/// </summary>
		private void UpdateChangedParameters()
		{
			if ( synchPort.HasChanged() )
			{
				synchPort.AcceptChanges();
			}
		}
		#endregion

		protected override void AcquireServices(ServiceLocator locator, object[] parameters)
		{
			InitializeParameters(ParameterServer);
			base.AcquireServices(locator, parameters);
		}


		/// <summary>
		/// Runs on the UI thread. Offers only ports whose names start with "Serial", since
		/// synchronisation uses a serial port. Entries not yet there are appended to the existing
		/// items.
		/// </summary>
		private void availablePorts_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args) 
		{
			if( InvokeRequired )
			{
				BeginInvoke(new ParameterProxy.ValueChangeEventHandler(availablePorts_ValueChangeEvent), new object [] { sender, args } );
			}
			else
			{
				// For example, "Serial1,Lan1,Serial2" appends Serial1 and Serial2 and skips Lan1;
				// a port already in the list is not added twice, and nothing is ever removed.
				availablePortsList = args.parameterValue.ToString().Split(new Char [] {','});
				if (availablePortsList != null)
				{
					foreach (string port in availablePortsList)
					{
						if (port.StartsWith("Serial") && !comboBoxSynchronizePort.Items.Contains(port))
						{
							comboBoxSynchronizePort.Items.Add(port);
						}
					}
				}
			}
		}

		private void serverParamSet_StateChanged(object sender, EventArgs args)
		{
			// Apply stays enabled exactly while the set holds changes not yet committed.
			ButtonApply.Enabled = serverParamSet.HasChanges();
		}

		private void synchPort_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args) 
		{
			if( InvokeRequired )
			{
				BeginInvoke(new ParameterProxy.ValueChangeEventHandler(synchPort_ValueChangeEvent), new object [] { sender, args } );
			}
			else
			{
				// Only poll replies refresh Apply here; other change types leave it to
				// serverParamSet_StateChanged.
				if (args.changeType == ParameterProxy.ChangeType.PollReply)
				{
					ButtonApply.Enabled = synchPort.HasChanged();
				}
			}
		}

		/// <summary>
		/// Commits the change but does not close the dialog itself.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			UpdateChangedParameters();		
		}

		private void buttonApply_Click(object sender, EventArgs e)
		{
			UpdateChangedParameters();		
		}

		#region IDataSourceObserver Members

		public void NotifyActiveSourceChanged(string bstrServerApplication)
		{
			serverApplicationPrefix = bstrServerApplication;
		}

		#endregion

	}
}
