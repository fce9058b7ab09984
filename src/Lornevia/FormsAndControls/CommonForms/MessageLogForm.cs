/*
 * Shows logged status messages in five tabs, one per message category, with each tab holding an
 * ActiveX status message viewer limited to its own category. The constructor builds one
 * MessageView per tab page; each view records itself in a table keyed by category, docks a new
 * viewer in its page, and defers configuring that viewer until the viewer's window handle is
 * created. AcquireServices locates the status message logger, gives it to every view, and selects
 * the tab named by the caller's parameters. The handle-created step reads the logger at that
 * moment, so a view only passes a logger on if it was set before then. NotifyActivating records
 * whether the form is modeless, and DisplayForm then either shows it without blocking or defers to
 * the base display.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;
using Lornevia.CommonAndInterfaces.Utility;

namespace Lornevia.FormsAndControls.CommonForms
{
	/// <summary>
	/// Summary description for MessageLogForm.
	/// </summary>
	public class MessageLogForm : Lornevia.CommonAndInterfaces.Utility.BaseForm
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageErrors;
		private System.Windows.Forms.TabPage tabPageSystemAlarms;
		private System.Windows.Forms.TabPage tabPageOperationalAlarms;
		private System.Windows.Forms.TabPage tabPageWarnings;
		private System.Windows.Forms.TabPage tabPageInformation;

		/// <summary>
		/// Each category is a distinct single bit (2, 4, 8, 16, 32). The bit doubles as the key
		/// into viewTable and as the filter value given to its viewer.
		/// </summary>
		private enum MessageType
		{
			Error = 0x02,
			SystemAlarm = 0x04,
			OperationalAlarm = 0x08,
			Warning = 0x10,
			Information = 0x20
	
		}
  
		/// <summary>
		/// Ties one tab page to the viewer docked in it and to the single category that viewer
		/// shows.
		/// </summary>
		class MessageView
		{
			AxSTATUSMSGVIEWERLib.AxStatusMessageViewer messageViewer;
			System.Windows.Forms.TabPage tabPage;
			MessageLogForm.MessageType messageType;
			Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement.IStatusMessageLogger statusMessageLogger;

			public MessageView(Hashtable viewTable, System.Windows.Forms.TabPage tabPage, MessageLogForm.MessageType messageType)
			{
				// Hashtable.Add throws on a duplicate key, so each category can be registered only
				// once in a given table.
				viewTable.Add(messageType, this);

				this.tabPage = tabPage;
				this.messageType = messageType;

				this.messageViewer = new AxSTATUSMSGVIEWERLib.AxStatusMessageViewer();
				this.messageViewer.Dock = DockStyle.Fill;

				tabPage.Controls.Add(this.messageViewer);

				// Configuration waits for HandleCreated and is not done here.
				this.messageViewer.HandleCreated += new EventHandler(messageViewer_HandleCreated);
			}


			public TabPage TabPage
			{
				get
				{
					return this.tabPage;
				}
			}

			public Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement.IStatusMessageLogger StatusMessageLogger
			{
				get
				{
					return this.statusMessageLogger;
				}
				set
				{
					this.statusMessageLogger = value;
				}
			}

			/// <summary>
			/// Turns on the acknowledge button, sets 10 columns, limits the viewer to this view's
			/// category and attaches whatever logger the view holds at this moment, which may be
			/// null.
			/// </summary>
			private void messageViewer_HandleCreated(object sender, EventArgs e)
			{
				this.messageViewer.ShowAcknowledgeButton = 1;
				this.messageViewer.SetColumns(10);     
				this.messageViewer.MessageTypes = (int)this.messageType;
				this.messageViewer.SetMessageLogger(this.statusMessageLogger);
			}
		}


		/// <summary>
		/// Maps each MessageType to its MessageView. The capacity of 5 matches the five categories
		/// registered in the constructor.
		/// </summary>
		private Hashtable viewTable = new Hashtable(5);
		private MessageView[] messageViews;

		/// <summary>
		/// Written by NotifyActivating and read by DisplayForm.
		/// </summary>
		private bool isModeless = false;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;		

		public MessageLogForm() 		
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Needs the tab pages, so it must run after InitializeComponent.
			messageViews = new MessageView[]
				{
					new MessageView(viewTable, tabPageErrors, MessageType.Error),
					new MessageView(viewTable, tabPageSystemAlarms, MessageType.SystemAlarm),
					new MessageView(viewTable, tabPageOperationalAlarms, MessageType.OperationalAlarm),
					new MessageView(viewTable, tabPageWarnings, MessageType.Warning),
					new MessageView(viewTable, tabPageInformation, MessageType.Information)
				};
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageLogForm));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageErrors = new System.Windows.Forms.TabPage();
			this.tabPageSystemAlarms = new System.Windows.Forms.TabPage();
			this.tabPageOperationalAlarms = new System.Windows.Forms.TabPage();
			this.tabPageWarnings = new System.Windows.Forms.TabPage();
			this.tabPageInformation = new System.Windows.Forms.TabPage();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.tabControl.SuspendLayout();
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
			// tabControl
			// 
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Controls.Add(this.tabPageErrors);
			this.tabControl.Controls.Add(this.tabPageSystemAlarms);
			this.tabControl.Controls.Add(this.tabPageOperationalAlarms);
			this.tabControl.Controls.Add(this.tabPageWarnings);
			this.tabControl.Controls.Add(this.tabPageInformation);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			// 
			// tabPageErrors
			// 
			resources.ApplyResources(this.tabPageErrors, "tabPageErrors");
			this.tabPageErrors.Name = "tabPageErrors";
			// 
			// tabPageSystemAlarms
			// 
			resources.ApplyResources(this.tabPageSystemAlarms, "tabPageSystemAlarms");
			this.tabPageSystemAlarms.Name = "tabPageSystemAlarms";
			// 
			// tabPageOperationalAlarms
			// 
			resources.ApplyResources(this.tabPageOperationalAlarms, "tabPageOperationalAlarms");
			this.tabPageOperationalAlarms.Name = "tabPageOperationalAlarms";
			// 
			// tabPageWarnings
			// 
			resources.ApplyResources(this.tabPageWarnings, "tabPageWarnings");
			this.tabPageWarnings.Name = "tabPageWarnings";
			// 
			// tabPageInformation
			// 
			resources.ApplyResources(this.tabPageInformation, "tabPageInformation");
			this.tabPageInformation.Name = "tabPageInformation";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// MessageLogForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "MessageLogForm";
			this.Controls.SetChildIndex(this.tabControl, 0);
			this.Controls.SetChildIndex(this.ButtonHelp, 0);
			this.Controls.SetChildIndex(this.ButtonCancel, 0);
			this.Controls.SetChildIndex(this.ButtonApply, 0);
			this.Controls.SetChildIndex(this.ButtonOk, 0);
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		protected override void AcquireServices(Lornevia.CommonAndInterfaces.Utility.ServiceLocator locator, object[] parameters)
		{
			// Any exception in this block is swallowed and the remaining steps are skipped. For
			// example, a failure in base.AcquireServices leaves the help id set but the tab
			// selection unchanged.
			try
			{
				Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement.IStatusMessageLogger statusMessageLogger = locator.LocateService(typeof(Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement.IStatusMessageLogger)) as Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement.IStatusMessageLogger;
				// The `as` cast yields null if the located service is not this interface. That
				// null is still handed to every view.
				foreach (MessageView messageView in this.messageViews)
				{
					messageView.StatusMessageLogger = statusMessageLogger;
				}

                HelpId = "ek6_para_messages.html";

				base.AcquireServices (locator, parameters);

				// parameters[2] must hold one of the five MessageType values (a boxed int also
				// unboxes). Any other value throws, and the catch then leaves the first tab shown.
				this.tabControl.SelectedTab = ((MessageView)viewTable[(MessageType)parameters[2]]).TabPage;
			}
			catch(Exception)
			{
			}
		}


		protected override bool NotifyActivating(int mode)
		{
			// Any nonzero mode counts as modeless.
			this.isModeless = (mode != 0);
			return base.NotifyActivating (mode);
		}


		protected override uint DisplayForm()
		{
			if (this.isModeless == true)
			{
				// Show returns at once, so 0 is returned without waiting for the user. The modal
				// path returns whatever the base display returns.
				this.Show();
				return 0;
			}
			else
			{
				return base.DisplayForm ();
			}
		}
	
	}
}
