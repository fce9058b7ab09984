/*
 * Lets the user pick the language parameter "LanguageTexts/Language" from a combo box.
 * AcquireServices locates the parameter server, registers the language proxy in a proxy set,
 * subscribes to its value changes and polls the "Local" values. Each change event refills the list
 * from the parameter's ValueList attribute and selects the current value. Choosing an item writes
 * it to the proxy, and Apply or OK commits the set only when it has pending changes.
 */
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lornevia.FormsAndControls.CommonForms
{
	/// <summary>
	/// Summary description for SelectLanguageForm.
	/// </summary>
	public class SelectLanguageForm : Lornevia.CommonAndInterfaces.Utility.BaseForm
	{
		private Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxySet paramSet = null;

		private System.Windows.Forms.ComboBox comboBoxLanguage;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		public SelectLanguageForm()
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectLanguageForm));
			this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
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
			// comboBoxLanguage
			// 
			resources.ApplyResources(this.comboBoxLanguage, "comboBoxLanguage");
			this.comboBoxLanguage.Name = "comboBoxLanguage";
			this.comboBoxLanguage.SelectedIndexChanged += new System.EventHandler(this.comboBoxLanguage_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// SelectLanguageForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBoxLanguage);
			this.Name = "SelectLanguageForm";
			this.Controls.SetChildIndex(this.comboBoxLanguage, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.ButtonHelp, 0);
			this.Controls.SetChildIndex(this.ButtonCancel, 0);
			this.Controls.SetChildIndex(this.ButtonApply, 0);
			this.Controls.SetChildIndex(this.ButtonOk, 0);
			this.ResumeLayout(false);

		}
		#endregion


		StringParameterProxy languageParameter = new StringParameterProxy();

		#region Overrides

		protected override void AcquireServices(ServiceLocator locator, object[] parameters)
		{
			ParameterServer = locator.LocateService(typeof (Lornevia.CommonAndInterfaces.Interop.Parameter2.IParameterServer)) as Lornevia.CommonAndInterfaces.Interop.Parameter2.IParameterServer;
			paramSet = new ParameterProxySet(ParameterServer);

			// Initialize returns the proxy itself, which is then added to the set.
			paramSet.Add(languageParameter.Initialize("LanguageTexts/Language"));
			// The handler is attached before PollValues, so any change event raised by the poll
			// reaches it.
			languageParameter.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(languageParameter_ValueChangeEvent);
			paramSet.PollValues("Local");

			// Apply stays disabled until the handler sees a RemoteAccept change.
			ButtonApply.Enabled = false;

			base.AcquireServices (locator, parameters);
		}


		#endregion Overrides


		private void languageParameter_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
		{
			// A null value is ignored entirely: the list is not rebuilt and Apply is not enabled.
			if (args.parameterValue == null) {return;}
			if (args.changeType == ParameterProxy.ChangeType.RemoteAccept) 
			{
				ButtonApply.Enabled = true;
			}
			// A ValueList of "English;German" yields two items. When an event carries no such
			// attribute, the existing items are kept.
			ParameterAttribute listAtt = args.Attributes["ValueList"];
			if (listAtt != null) 
			{
				comboBoxLanguage.Items.Clear();
				string [] list = listAtt.Value.ToString().Split(';');
				foreach (string s in list)
				{
					comboBoxLanguage.Items.Add( s);
				}
			}
			// If the value is in the list, this changes the selection and raises
			// SelectedIndexChanged, which writes the same value back to the proxy.
			comboBoxLanguage.SelectedItem = args.parameterValue.ToString();
		}

		private void comboBoxLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try 
			{
				// With nothing selected the index is -1, so the lookup throws and the catch
				// ignores it.
				string item = comboBoxLanguage.Items[comboBoxLanguage.SelectedIndex].ToString();
				languageParameter.SetValue(item);
			}
			catch (Exception) {}
		}
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			// Commits only pending proxy changes; with none, clicking does nothing.
			if (paramSet.HasChanges()) 
			{
				paramSet.AcceptChanges();
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (paramSet.HasChanges()) 
			{
				paramSet.AcceptChanges();
			}
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
		
		}

	}

}
