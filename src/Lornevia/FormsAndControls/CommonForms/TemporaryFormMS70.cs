/*
 * Hosts a small set of shortcuts: four buttons load a dialog class from an assembly under the
 * application root by reflection, and the rest of the form talks to the parameter server.
 * AcquireServices stores the module parameters and binds two parameter proxies,
 * "ScreenManager/Sector" to the check box and "ScreenManager/ChannelWindow" to the list box,
 * inside one set subscribed as "Local". Value changes on the channel-window parameter refill the
 * list box from its "ValueList" attribute. Picking an entry and pressing Open writes that name
 * back and commits it at once, while the sector setting is committed only by Apply or OK.
 * AcquireServices must run before any dialog button is pressed, because OpenDialog reads the
 * stored parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using Lornevia.CommonAndInterfaces.Utility.Parameter;

namespace Lornevia.FormsAndControls.CommonForms
{
	/// <summary>
	/// Summary description for a temporary form.
	/// </summary>
	public class TemporaryFormMS70 : BaseForm
	{
		private Button      buttonDataSource;
        /// <summary>
        /// Module parameters kept by AcquireServices; OpenDialog hands only the first element to
        /// each controller it creates.
        /// </summary>
        private Object[]    parameters;
		private CheckBox    checkBoxSectorView;
        /// <summary>
        /// Built in InitializeParameters around the server object; both proxies are added to it so
        /// one Subscribe call covers them.
        /// </summary>
        private ParameterProxySet serverParamSet;
		/// <summary>
		/// Attached to checkBoxSectorView, so the check box edits this proxy and
		/// UpdateChangedParameters commits it.
		/// </summary>
		private GUIIntParameter sectorViewParameter = new GUIIntParameter();
        private Button buttonTestTank;
        private ListBox listBoxChannelWindow;
        private Button buttonOpenWindow;
        /// <summary>
        /// Written by OpenWindow; its "ValueList" attribute supplies the entries of
        /// listBoxChannelWindow.
        /// </summary>
        private StringParameterProxy channelWindowsParameter = new StringParameterProxy();
        private Button buttonAnnotation;
        private Button buttonEthernetOutput;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public TemporaryFormMS70() 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Open stays disabled until an entry is selected and is disabled again after each
            // OpenWindow.
            buttonOpenWindow.Enabled = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemporaryFormMS70));
            this.buttonDataSource = new System.Windows.Forms.Button();
            this.checkBoxSectorView = new System.Windows.Forms.CheckBox();
            this.buttonTestTank = new System.Windows.Forms.Button();
            this.listBoxChannelWindow = new System.Windows.Forms.ListBox();
            this.buttonOpenWindow = new System.Windows.Forms.Button();
            this.buttonAnnotation = new System.Windows.Forms.Button();
            this.buttonEthernetOutput = new System.Windows.Forms.Button();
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
            // buttonDataSource
            // 
            resources.ApplyResources(this.buttonDataSource, "buttonDataSource");
            this.buttonDataSource.Name = "buttonDataSource";
            this.buttonDataSource.Click += new System.EventHandler(this.buttonDataSource_Click);
            // 
            // checkBoxSectorView
            // 
            resources.ApplyResources(this.checkBoxSectorView, "checkBoxSectorView");
            this.checkBoxSectorView.Name = "checkBoxSectorView";
            this.checkBoxSectorView.CheckedChanged += new System.EventHandler(this.checkBoxSectorView_CheckedChanged);
            // 
            // buttonTestTank
            // 
            resources.ApplyResources(this.buttonTestTank, "buttonTestTank");
            this.buttonTestTank.Name = "buttonTestTank";
            this.buttonTestTank.Click += new System.EventHandler(this.buttonTestTank_Click);
            // 
            // listBoxChannelWindow
            // 
            resources.ApplyResources(this.listBoxChannelWindow, "listBoxChannelWindow");
            this.listBoxChannelWindow.Name = "listBoxChannelWindow";
            this.listBoxChannelWindow.SelectedIndexChanged += new System.EventHandler(this.listBoxChannelWindow_SelectedIndexChanged);
            // 
            // buttonOpenWindow
            // 
            resources.ApplyResources(this.buttonOpenWindow, "buttonOpenWindow");
            this.buttonOpenWindow.Name = "buttonOpenWindow";
            this.buttonOpenWindow.Click += new System.EventHandler(this.buttonOpenWindow_Click);
            // 
            // buttonAnnotation
            // 
            resources.ApplyResources(this.buttonAnnotation, "buttonAnnotation");
            this.buttonAnnotation.Name = "buttonAnnotation";
            this.buttonAnnotation.Click += new System.EventHandler(this.buttonAnnotation_Click);
            // 
            // buttonEthernetOutput
            // 
            resources.ApplyResources(this.buttonEthernetOutput, "buttonEthernetOutput");
            this.buttonEthernetOutput.Name = "buttonEthernetOutput";
            this.buttonEthernetOutput.Click += new System.EventHandler(this.buttonEthernetOutput_Click);
            // 
            // TemporaryFormMS70
            // 
            this.AcceptButton = this.ButtonOk;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonEthernetOutput);
            this.Controls.Add(this.buttonAnnotation);
            this.Controls.Add(this.buttonOpenWindow);
            this.Controls.Add(this.listBoxChannelWindow);
            this.Controls.Add(this.buttonTestTank);
            this.Controls.Add(this.checkBoxSectorView);
            this.Controls.Add(this.buttonDataSource);
            this.Name = "TemporaryFormMS70";
            this.Load += new EventHandler(TemporaryFormMS70_Load); 

            this.Controls.SetChildIndex(this.buttonDataSource, 0);
            this.Controls.SetChildIndex(this.checkBoxSectorView, 0);
            this.Controls.SetChildIndex(this.ButtonHelp, 0);
            this.Controls.SetChildIndex(this.ButtonCancel, 0);
            this.Controls.SetChildIndex(this.ButtonApply, 0);
            this.Controls.SetChildIndex(this.ButtonOk, 0);
            this.Controls.SetChildIndex(this.buttonTestTank, 0);
            this.Controls.SetChildIndex(this.listBoxChannelWindow, 0);
            this.Controls.SetChildIndex(this.buttonOpenWindow, 0);
            this.Controls.SetChildIndex(this.buttonAnnotation, 0);
            this.Controls.SetChildIndex(this.buttonEthernetOutput, 0);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Empty; all setup happens in AcquireServices, not on load.
        /// </summary>
        private void TemporaryFormMS70_Load(object sender, EventArgs e)
        {

        }

		/// <summary>
		/// Both proxies are added and the list handlers attached before Subscribe is called, so the
		/// handlers are in place when the set subscribes.
		/// </summary>
		private void InitializeParameters(Object srv)
		{
		    serverParamSet = new ParameterProxySet(srv);

            serverParamSet.Add(sectorViewParameter.Initialize("ScreenManager/Sector"));
            serverParamSet.Add(channelWindowsParameter.Initialize("ScreenManager/ChannelWindow"));
            channelWindowsParameter.AttributeChangeEvent += new ParameterProxy.AttributeChangeEventHandler(channelWindowsParameter_AttributeChangeEvent);
            channelWindowsParameter.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(channelWindowsParameter_ValueChangeEvent);
		    // The check box's CheckedChanged handler only enables Apply; the value is committed
		    // later in UpdateChangedParameters.
		    sectorViewParameter.Attach(checkBoxSectorView);
            serverParamSet.Subscribe("Local");
		}


		/// <summary>
		/// Only the sector proxy is committed here, and only when HasChanged reports a change; the
		/// channel-window proxy is committed directly in OpenWindow.
		/// </summary>
		private void UpdateChangedParameters()
		{
			if (sectorViewParameter.HasChanged())
			{
				sectorViewParameter.AcceptChanges();
			}

		}

        private void OpenWindow()
        {
            // SelectedIndex is -1 when nothing is selected, and the click then does nothing.
            if (listBoxChannelWindow.SelectedIndex >= 0)
            {
                channelWindowsParameter.SetValue(listBoxChannelWindow.SelectedItem.ToString());
                // Committing right after SetValue sends the window name immediately instead of
                // waiting for Apply or OK.
                channelWindowsParameter.AcceptChanges();
                buttonOpenWindow.Enabled = false;
                TopMost = true; // keep this window topmost
            }
        }


        /// <summary>
        /// The assembly argument starts with a backslash and is appended to the root path, e.g.
        /// root + "\\bin\\TestTank.dll". If the type is missing, or does not implement
        /// IFormControl, the result is null and no dialog opens.
        /// </summary>
        private void OpenDialog(String assembly, String typeName)
        {
            String assemblyPath = ApplicationProperties.ApplicationRootPath + assembly;
            Assembly a = System.Reflection.Assembly.LoadFrom(assemblyPath);
            IFormControl controller = a.CreateInstance(typeName) as IFormControl;
            if (controller != null)
            {
                controller.Initialize(new object[]{parameters[0]});
                controller.Activate(0);
            }
        }

		/// <summary>
		/// Handle injection of services
		/// </summary>
		/// <param name="locator">Service locator to check required services from</param>
		/// <param name="parameters">All parameters given as input when MMI module was loaded</param>
		protected override void AcquireServices(ServiceLocator locator, object[] parameters)
		{
			// Stored before the base call and before any dialog can be opened, since OpenDialog
			// indexes it.
			this.parameters = parameters;

            
            // Parameter proxies are bound before the base class handles its own services.
            InitializeParameters(ParameterServer);
			base.AcquireServices(locator, parameters);
		}

        private void buttonDataSource_Click(object sender, EventArgs e)
        {
            OpenDialog("\\bin\\RemoteClientMMI.dll", "Lornevia.RemotingServices.RemoteClientMMI.DataSourcesForm");
        }

        private void buttonTestTank_Click(object sender, EventArgs e)
        {
            OpenDialog("\\bin\\TestTank.dll", "Lornevia.TestComponents.TestTank.TestTankForm");
        }

        private void checkBoxSectorView_CheckedChanged(object sender, EventArgs e)
        {
            // Only enables Apply; nothing is sent until Apply or OK runs UpdateChangedParameters.
            ButtonApply.Enabled = true;
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            UpdateChangedParameters();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            UpdateChangedParameters();
        }

        private void channelWindowsParameter_ValueChangeEvent(object sender,
                ParameterProxy.ValueChangeEventArgs args)
        {
            // Removals and null values leave the current list unchanged.
            if (ParameterProxy.ChangeType.REMOVE == args.changeType)
                return;
            if (args.parameterValue == null)
                return;

            // ValueList holds the window names separated by ';', so "A;B" gives two entries; each
            // change refills the list.
            ParameterAttribute valueListAttribute = args.Attributes["ValueList"];
	        String valueList = valueListAttribute.Value as String;
            listBoxChannelWindow.Items.Clear();
            listBoxChannelWindow.Items.AddRange(valueList.Split(';'));

        }

        /// <summary>
        /// Subscribed but empty; attribute changes have no effect on the form.
        /// </summary>
        private void channelWindowsParameter_AttributeChangeEvent(object sender,
                ParameterProxy.AttributeChangeEventArgs args)
        {

        }

        /// <summary>
        /// Any selection change enables both Apply and Open, even when the same entry is chosen
        /// again.
        /// </summary>
        private void listBoxChannelWindow_SelectedIndexChanged(object sender, EventArgs e)
        {
            ButtonApply.Enabled = true;
            buttonOpenWindow.Enabled = true;
        }


        private void buttonOpenWindow_Click(object sender, EventArgs e)
        {
            OpenWindow();  
        }

        private void buttonAnnotation_Click(object sender, EventArgs e)
        {
            OpenDialog("\\bin\\Annotation.dll", "Lornevia.EchoSounderViews.Annotation.AnnotationForm");
        }

        private void buttonEthernetOutput_Click(object sender, EventArgs e)
        {
            OpenDialog("\\bin\\SounderOutputMgr.dll", "Lornevia.DataOutputManagement.Output.EthernetOutputForm");
        }
	}
}
