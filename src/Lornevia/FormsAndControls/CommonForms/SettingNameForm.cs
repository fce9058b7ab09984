/*
 * Asks for a setting name in a single text box, exposed as SettingName for reading and presetting.
 * The constructor clears the box after InitializeComponent, so any resource text is dropped. OK is
 * the form's AcceptButton, so pressing Enter in the box triggers OK. OnLoad gives the text box
 * focus, so the user can type at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lornevia.FormsAndControls.CommonForms
{
	/// <summary>
	/// Summary description for SettingNameForm.
	/// </summary>
	public class SettingNameForm : Lornevia.CommonAndInterfaces.Utility.BaseForm
	{
		private System.Windows.Forms.GroupBox groupBoxSettingName;
		private System.Windows.Forms.TextBox textBoxSettingName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;



		public SettingNameForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			textBoxSettingName.Text = "";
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingNameForm));
			this.groupBoxSettingName = new System.Windows.Forms.GroupBox();
			this.textBoxSettingName = new System.Windows.Forms.TextBox();
			this.groupBoxSettingName.SuspendLayout();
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
			// groupBoxSettingName
			// 
			this.groupBoxSettingName.Controls.Add(this.textBoxSettingName);
			resources.ApplyResources(this.groupBoxSettingName, "groupBoxSettingName");
			this.groupBoxSettingName.Name = "groupBoxSettingName";
			this.groupBoxSettingName.TabStop = false;
			// 
			// textBoxSettingName
			// 
			resources.ApplyResources(this.textBoxSettingName, "textBoxSettingName");
			this.textBoxSettingName.Name = "textBoxSettingName";
			this.textBoxSettingName.TextChanged += new System.EventHandler(this.textBoxSettingName_TextChanged);
			// 
			// SettingNameForm
			// 
			this.AcceptButton = this.ButtonOk;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.groupBoxSettingName);
			this.Name = "SettingNameForm";
			this.Controls.SetChildIndex(this.groupBoxSettingName, 0);
			this.Controls.SetChildIndex(this.ButtonApply, 0);
			this.Controls.SetChildIndex(this.ButtonHelp, 0);
			this.Controls.SetChildIndex(this.ButtonCancel, 0);
			this.Controls.SetChildIndex(this.ButtonOk, 0);
			this.groupBoxSettingName.ResumeLayout(false);
			this.groupBoxSettingName.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Reads and writes the text box directly, so the value is always whatever the box
		/// currently shows.
		/// </summary>
		public string SettingName
		{
			get
			{
				return textBoxSettingName.Text;
			}
			set
			{
				textBoxSettingName.Text = value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// Set before base.OnLoad, so focus is on the box when the form first appears.
			ActiveControl = textBoxSettingName;
			base.OnLoad (e);
		}

		private void textBoxSettingName_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
