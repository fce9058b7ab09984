using System;
using System.Drawing;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;

namespace Lornevia.CommonAndInterfaces.Utility
{
	/// <summary>
	/// Base of the host's dialogs: OK, Cancel, Apply and Help buttons, and the IFormControl steps.
	/// Initialize finds the services and calls AcquireServices; Activate calls NotifyActivating and
	/// then DisplayForm. OK commits (AcceptChanges) and closes with DialogResult.OK, Apply commits
	/// and stays, greyed until the dialog enables it again, Cancel closes without committing.
	/// ReleaseServices runs once the dialog has closed.
	/// </summary>
	public class BaseForm : Form, IFormControl
	{
		protected System.Windows.Forms.Button ButtonOk;
		protected System.Windows.Forms.Button ButtonCancel;
		protected System.Windows.Forms.Button ButtonApply;
		protected System.Windows.Forms.Button ButtonHelp;

		private string helpId = "";
		private IParameterServer parameterServer = null;
		private object integrator = null;
		private StateStorage stateStorage;
		private bool servicesAcquired = false;

		public BaseForm()
		{
			ButtonOk = CreateButton("ButtonOk", "OK", 4);
			ButtonCancel = CreateButton("ButtonCancel", "Cancel", 3);
			ButtonApply = CreateButton("ButtonApply", "Apply", 2);
			ButtonHelp = CreateButton("ButtonHelp", "Help", 1);
			// Apply is enabled by the dialogs once there is something to apply.
			ButtonApply.Enabled = false;

			ButtonOk.Click += new EventHandler(ButtonOk_Click);
			ButtonCancel.Click += new EventHandler(ButtonCancel_Click);
			ButtonApply.Click += new EventHandler(ButtonApply_Click);

			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			stateStorage = new StateStorage(GetType().Name);
		}

		/// <summary>
		/// Name of the dialog's help page.
		/// </summary>
		public string HelpId
		{
			get { return helpId; }
			set { helpId = value; }
		}

		protected IParameterServer ParameterServer
		{
			get { return parameterServer; }
			set { parameterServer = value; }
		}

		/// <summary>
		/// The host's integrator, parameters[0] of Initialize.
		/// </summary>
		protected object Integrator
		{
			get { return integrator; }
		}

		/// <summary>
		/// The dialog's storage key: parameters[1] of Initialize when that is a StateStorage, else a
		/// key named after the dialog's type.
		/// </summary>
		protected StateStorage StateStorage
		{
			get { return stateStorage; }
		}

		#region IFormControl Members

		public void Initialize(object[] parameters)
		{
			integrator = parameters[0];
			if (parameters.Length > 1 && parameters[1] is StateStorage)
			{
				stateStorage = (StateStorage)parameters[1];
			}
			ServiceLocator locator = new ServiceLocator(integrator);
			parameterServer = locator.LocateService(typeof(IParameterServer)) as IParameterServer;
			servicesAcquired = true;
			AcquireServices(locator, parameters);
		}

		public uint Activate(int mode)
		{
			if (!NotifyActivating(mode))
			{
				return 0;
			}
			return DisplayForm();
		}

		#endregion

		protected virtual void AcquireServices(ServiceLocator locator, object[] parameters)
		{
		}

		protected virtual void ReleaseServices()
		{
		}

		/// <summary>
		/// Commits the dialog's changes; called by OK and Apply.
		/// </summary>
		protected virtual bool AcceptChanges()
		{
			return true;
		}

		/// <summary>
		/// Returns false to keep the dialog from being displayed.
		/// </summary>
		protected virtual bool NotifyActivating(int mode)
		{
			return true;
		}

		/// <summary>
		/// Shows the dialog modally and returns its DialogResult.
		/// </summary>
		protected virtual uint DisplayForm()
		{
			return (uint)ShowDialog();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (servicesAcquired)
			{
				servicesAcquired = false;
				ReleaseServices();
			}
			base.OnFormClosed(e);
		}

		private Button CreateButton(string name, string text, int fromRight)
		{
			Button button = new Button();
			button.Name = name;
			button.Text = text;
			button.Size = new Size(75, 23);
			button.Location = new Point(ClientSize.Width - fromRight * 81, ClientSize.Height - 31);
			button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.Add(button);
			return button;
		}

		private void ButtonOk_Click(object sender, EventArgs e)
		{
			AcceptChanges();
			DialogResult = DialogResult.OK;
			// A modal dialog closes when the click is over; a modeless one is closed after the
			// dialog's own OK handlers have run.
			if (!Modal)
			{
				BeginInvoke(new MethodInvoker(Close));
			}
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			if (!Modal)
			{
				Close();
			}
		}

		private void ButtonApply_Click(object sender, EventArgs e)
		{
			AcceptChanges();
			ButtonApply.Enabled = false;
		}
	}
}
