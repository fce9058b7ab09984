using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement;

namespace Lornevia.FormsAndControls.CommonForms
{
	/// <summary>
	/// Dialog for selecting the port of the sound velocity sensor.
	/// </summary>
	public class SoundVelocityPort : BaseForm, IDataSourceObserver
	{
		private ParameterProxySet serverParamSet;
		private string serverApplicationPrefix = "Local";
		private GUIStringParameter soundVelocityPort = new GUIStringParameter();
		private StringParameterProxy availablePorts = new StringParameterProxy();
		private StringParameterProxy availableSensors = new StringParameterProxy();
		private StringParameterProxy portProtocol = new StringParameterProxy();
		private string [] availablePortsList;
		private ParameterProxySet paramSetSensorPorts;
        private class SensorPortParameter : StringParameterProxy
        {
			public string sensor;
		}

        private System.Windows.Forms.ComboBox comboBoxSoundVelocityPort;
        private System.Windows.Forms.Label labelSoundVelocityPort;
        private Button buttonPortSetup;
        
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		public SoundVelocityPort()
		{
			InitializeComponent();

			HelpId = @"mbs_para_sound_velocity_port.html";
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundVelocityPort));
			this.comboBoxSoundVelocityPort = new System.Windows.Forms.ComboBox();
			this.labelSoundVelocityPort = new System.Windows.Forms.Label();
			this.buttonPortSetup = new System.Windows.Forms.Button();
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
			// 
			// ButtonOk
			// 
			resources.ApplyResources(this.ButtonOk, "ButtonOk");
			// 
			// comboBoxSoundVelocityPort
			// 
			this.comboBoxSoundVelocityPort.Items.AddRange(new object[] {
            resources.GetString("comboBoxSoundVelocityPort.Items")});
			resources.ApplyResources(this.comboBoxSoundVelocityPort, "comboBoxSoundVelocityPort");
			this.comboBoxSoundVelocityPort.Name = "comboBoxSoundVelocityPort";
			// 
			// labelSoundVelocityPort
			// 
			resources.ApplyResources(this.labelSoundVelocityPort, "labelSoundVelocityPort");
			this.labelSoundVelocityPort.Name = "labelSoundVelocityPort";
			// 
			// buttonPortSetup
			// 
			resources.ApplyResources(this.buttonPortSetup, "buttonPortSetup");
			this.buttonPortSetup.Name = "buttonPortSetup";
			this.buttonPortSetup.Click += new System.EventHandler(this.buttonPortSetup_Click);
			// 
			// SoundVelocityPort
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonPortSetup);
			this.Controls.Add(this.comboBoxSoundVelocityPort);
			this.Controls.Add(this.labelSoundVelocityPort);
			this.Name = "SoundVelocityPort";
			this.Controls.SetChildIndex(this.ButtonHelp, 0);
			this.Controls.SetChildIndex(this.ButtonCancel, 0);
			this.Controls.SetChildIndex(this.ButtonApply, 0);
			this.Controls.SetChildIndex(this.ButtonOk, 0);
			this.Controls.SetChildIndex(this.labelSoundVelocityPort, 0);
			this.Controls.SetChildIndex(this.comboBoxSoundVelocityPort, 0);
			this.Controls.SetChildIndex(this.buttonPortSetup, 0);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Picks the setup dialog from the port name prefix: "Serial" opens the serial dialog and
		/// "Lan" the network one. Any other text, including an empty combo, only shows a message.
		/// </summary>
		private void PortSetupForm(string sPort)
		{
			if( sPort.StartsWith("Serial") )
			{
				Lornevia.SensorIoManagement.PortSetup.SerialPortSetupForm f = new Lornevia.SensorIoManagement.PortSetup.SerialPortSetupForm(sPort, serverApplicationPrefix, Integrator);
				f.ShowDialog();
				f.Dispose();
			}
			else if( sPort.StartsWith("Lan") )
			{
				Lornevia.SensorIoManagement.PortSetup.LanPortSetupForm f = new Lornevia.SensorIoManagement.PortSetup.LanPortSetupForm(sPort, serverApplicationPrefix, Integrator, true, false, null);
				f.ShowDialog();
				f.Dispose();
			}	
			else
				MessageBox.Show("Invalid Port",sPort);

		}

		#region Service Section
		/// <summary>
		/// Attaches the handlers before Subscribe, so values delivered by the subscription reach
		/// them. The subscription uses the server application prefix that is current at this point.
		/// </summary>
		private void InitializeParameters(object srv)
		{
			string availablePortName = "AvailablePorts";
			string hWPortManagerPath = "SensorIOControl/HWPortManager/";
			serverParamSet = new ParameterProxySet(srv);
			serverParamSet.Add(availablePorts.Initialize(hWPortManagerPath+availablePortName));
			serverParamSet.Add(availableSensors.Initialize("SensorIOControl/AvailableSensors"));
			serverParamSet.Add(soundVelocityPort.Initialize("SensorIOControl/Sensors/AML/PortNo"));
			soundVelocityPort.Attach(comboBoxSoundVelocityPort);
			soundVelocityPort.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(soundVelocityPort_ValueChangeEvent);
			availablePorts.ValueChangeEvent += new Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventHandler(availablePorts_ValueChangeEvent);
			availableSensors.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(AvailableSensorsChanged);
			serverParamSet.StateChanged += new ParameterProxySet.StateChangeEventHandler(serverParamSet_StateChanged);
			serverParamSet.Subscribe(serverApplicationPrefix);
		}

		/// <summary>
		/// On a poll reply, clears the cached protocol and, unless the port is "None", polls the
		/// protocol of the shown port. isPortChangeOK polls it again for the chosen port.
		/// </summary>
		private void soundVelocityPort_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args) 
		{
			if( args.changeType == ParameterProxy.ChangeType.PollReply )
			{
				portProtocol.SetValue(@"");
				if( soundVelocityPort.GetValue() != @"None" )
				{
					portProtocol.Server = soundVelocityPort.Server;
					portProtocol.DataSource = soundVelocityPort.DataSource;
					portProtocol.Path = @"SensorIOControl/HWPortManager/" + soundVelocityPort.GetValue() + @"/Protocol";
					portProtocol.PollValue();
				}
			}
		}


		/// <summary>
		/// Writes one value under the selected port's HWPortManager node, using the same server and
		/// data source as the port parameter. Does nothing when the port is "None".
		/// </summary>
		private void SetPortValue(string valueName, string val)
		{
			string port = soundVelocityPort.GetValue();
			if( port != @"None" )
			{
				StringParameterProxy parPort = new StringParameterProxy(@"SensorIOControl/HWPortManager/" + port + @"/" + valueName );
				parPort.DataSource = soundVelocityPort.DataSource;
				parPort.Server = soundVelocityPort.Server;
				parPort.SetValue(val);
				parPort.AcceptChanges();
			}
		}

		/// <summary>
		/// Returns true when the port already has the protocol or its protocol is "None", or when
		/// no listed sensor uses the port (none is listed before the sensor list arrives).
		/// Otherwise the operator decides. On OK every conflicting sensor's PortNo is set to
		/// "None"; on Cancel it returns false.
		/// </summary>
		private bool isPortChangeOK(string port, string protocol)
		{
			//check protocol of the chosen port
			portProtocol.Server = soundVelocityPort.Server;
			portProtocol.DataSource = soundVelocityPort.DataSource;
			portProtocol.Path = @"SensorIOControl/HWPortManager/" + port + @"/Protocol";
			portProtocol.SetValue(@"");
			portProtocol.PollValue();
			string oldProt = portProtocol.GetValue();
			if( oldProt == protocol ||  oldProt == "None")
				return true;

			//check port protocol
			string sSensor = null;
            // Builds a comma-joined list of the sensors using this port. For example, sensors X
            // and Y give "X,Y", which is split again below.
            if( paramSetSensorPorts != null )
            foreach (SensorPortParameter srcPort in paramSetSensorPorts.Parameters)
			{
				if( srcPort.GetValue() ==  port )
				{
					if( sSensor == null )
						sSensor = srcPort.sensor; 
					else
					{
						sSensor += ",";
						sSensor += srcPort.sensor;
					}
				}
			}

			if( sSensor == null )
				return true;

			string sMsg =  port + " is already used by the following sensor(s):\r\n\r\n"  + sSensor + "\r\n\r\n";
			sMsg += "Continue will release the port from the conflicting sensors(s)";

			//We have conflict. Ask if we want to give the port to us..
			if( DialogResult.OK == MessageBox.Show(this, sMsg, "Port protocol conflict",  MessageBoxButtons.OKCancel, MessageBoxIcon.Warning ))
			{
				// Relies on sensor names containing no comma. These writes are held in
				// serverParamSet and sent by its AcceptChanges call in AcceptChanges.
				string [] confSensors =  sSensor.Split(new Char [] {','});
				foreach(string sens in confSensors)
				{
					string path = "SensorIOControl/Sensors/" + sens + "/PortNo";
					serverParamSet.SetStr(path, "None");
				}
				return true; //Lets give the port to ME70.
			}
			else
				return false;
		}

		/// <summary>
		/// Runs on the UI thread and rebuilds the per-sensor PortNo set from the comma-separated
		/// list. The old set is terminated first so its proxies stop. Split never returns null, and
		/// an empty value yields one empty sensor name. No value (no list yet) changes nothing.
		/// </summary>
		public void AvailableSensorsChanged(object sender, ParameterProxy.ValueChangeEventArgs args) 
		{
			if( InvokeRequired )
			{
				BeginInvoke(new ParameterProxy.ValueChangeEventHandler(AvailableSensorsChanged), new object [] { sender, args } );
			}
			else if( args.parameterValue != null )
			{
				string [] sensors = args.parameterValue.ToString().Split(new Char [] {','});
				if( sensors != null && sensors.Length > 0 )
				{
					if(paramSetSensorPorts != null)
					{
						paramSetSensorPorts.Terminate();
						paramSetSensorPorts = null;
					}
					paramSetSensorPorts = new ParameterProxySet(ParameterServer);
					foreach( string sensor in sensors )
					{
						SensorPortParameter sensPar = new SensorPortParameter();
						sensPar.sensor = sensor;
						paramSetSensorPorts.Add(sensPar.Initialize(@"SensorIOControl/Sensors/" + sensor + @"/PortNo"));
					}
					paramSetSensorPorts.PollValues(serverApplicationPrefix);//Poll when we know all sensors
				}
			}
		}
		#endregion

		protected override void AcquireServices(ServiceLocator locator, object[] parameters)
		{
			InitializeParameters(ParameterServer);
			base.AcquireServices(locator, parameters);
		}

		/// <summary>
		/// The sensor set exists only if a sensor list has arrived.
		/// </summary>
		protected override void ReleaseServices()
		{
			availablePorts.ValueChangeEvent -= new Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventHandler(availablePorts_ValueChangeEvent);
			availableSensors.ValueChangeEvent -= new ParameterProxy.ValueChangeEventHandler(AvailableSensorsChanged);
			
			serverParamSet.Unsubscribe();
			serverParamSet.Terminate();

			if( paramSetSensorPorts != null)
				paramSetSensorPorts.Terminate();
			
		}

		/// <summary>
		/// Acts only when the port changed. For a real port it settles protocol conflicts and sets
		/// the port protocol to Ascii. On Cancel it reverts the GUI value and polls the server
		/// value again. The whole set is then sent, including any sensors released in
		/// isPortChangeOK.
		/// </summary>
		protected override bool AcceptChanges()
		{
			if( soundVelocityPort.HasChanged() )
			{
				if( @"None" != soundVelocityPort.GetValue() )
				{
					if( isPortChangeOK(soundVelocityPort.GetValue(), @"Ascii") )
					{
						//If ok set protocol to ascii
						SetPortValue(@"Protocol", @"Ascii");
					}
					else
					{ //Restore in GUI..
						soundVelocityPort.RejectChanges();
						soundVelocityPort.PollValue();
					}
				} 
				
				serverParamSet.AcceptChanges();
			}
			return false;
		}


		/// <summary>
		/// Runs on the UI thread. Appends each advertised port not yet in the combo; entries already
		/// there, including the designer item, stay.
		/// </summary>
		private void availablePorts_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args) 
		{
			if( InvokeRequired )
			{
				BeginInvoke(new ParameterProxy.ValueChangeEventHandler(availablePorts_ValueChangeEvent), new object [] { sender, args } );
			}
			else
			{
				availablePortsList = args.parameterValue.ToString().Split(new Char [] {','});
				if (availablePortsList != null)
				{
					foreach (string port in availablePortsList)
					{
						if (!comboBoxSoundVelocityPort.Items.Contains(port))
							comboBoxSoundVelocityPort.Items.Add(port);
					}
				}
			}
		}

		/// <summary>
		/// Apply is enabled only while the set holds unsent changes.
		/// </summary>
		private void serverParamSet_StateChanged(object sender, EventArgs args)
		{
			ButtonApply.Enabled = serverParamSet.HasChanges();
		}

		#region IDataSourceObserver Members

		/// <summary>
		/// Only stores the prefix. It takes effect where the prefix is next read: port setup
		/// dialogs and the sensor poll.
		/// </summary>
		public void NotifyActiveSourceChanged(string bstrServerApplication)
		{
			serverApplicationPrefix = bstrServerApplication;
		}

		#endregion

		/// <summary>
		/// Uses the combo text, so setup opens for the shown port even before it is applied.
		/// </summary>
		private void buttonPortSetup_Click(object sender, EventArgs e)
		{
			PortSetupForm(comboBoxSoundVelocityPort.Text);
		}
	}
}
