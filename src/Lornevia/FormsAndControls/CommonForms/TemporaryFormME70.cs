/*
 * Shows three buttons, each of which loads a form type from an assembly under the application root
 * at run time and opens it through IFormControl. AcquireServices keeps the parameter array it is
 * given, and OpenDialog hands its first element to every form it loads. The buttons therefore
 * depend on services having been acquired first.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;


namespace Lornevia.FormsAndControls.CommonForms
{
	/// <summary>
	/// Summary description for TemporaryFormME70.
	/// </summary>
	public class TemporaryFormME70 : BaseForm
	{
        private Button buttonDataSource;
        private object[] parameters;
        private Button buttonTestTank;
        private Button buttonAnnotation;
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		public TemporaryFormME70()
		{
			InitializeComponent();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemporaryFormME70));
			this.buttonDataSource = new System.Windows.Forms.Button();
			this.buttonTestTank = new System.Windows.Forms.Button();
			this.buttonAnnotation = new System.Windows.Forms.Button();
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
			// buttonDataSource
			// 
			resources.ApplyResources(this.buttonDataSource, "buttonDataSource");
			this.buttonDataSource.Name = "buttonDataSource";
			this.buttonDataSource.Click += new System.EventHandler(this.buttonDataSource_Click);
			// 
			// buttonTestTank
			// 
			resources.ApplyResources(this.buttonTestTank, "buttonTestTank");
			this.buttonTestTank.Name = "buttonTestTank";
			this.buttonTestTank.Click += new System.EventHandler(this.buttonTestTank_Click);
			// 
			// buttonAnnotation
			// 
			resources.ApplyResources(this.buttonAnnotation, "buttonAnnotation");
			this.buttonAnnotation.Name = "buttonAnnotation";
			this.buttonAnnotation.Click += new System.EventHandler(this.buttonAnnotation_Click);
			// 
			// TemporaryFormME70
			// 
			this.AcceptButton = this.ButtonOk;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonAnnotation);
			this.Controls.Add(this.buttonTestTank);
			this.Controls.Add(this.buttonDataSource);
			this.Name = "TemporaryFormME70";
			this.Load += new System.EventHandler(this.TemporaryFormME70_Load);
			this.Controls.SetChildIndex(this.ButtonHelp, 0);
			this.Controls.SetChildIndex(this.ButtonCancel, 0);
			this.Controls.SetChildIndex(this.ButtonApply, 0);
			this.Controls.SetChildIndex(this.ButtonOk, 0);
			this.Controls.SetChildIndex(this.buttonDataSource, 0);
			this.Controls.SetChildIndex(this.buttonTestTank, 0);
			this.Controls.SetChildIndex(this.buttonAnnotation, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void TemporaryFormME70_Load(object sender, EventArgs e)
		{
		}

        protected override void AcquireServices(ServiceLocator locator, object[] parameters)
        {
            // OpenDialog reads parameters[0], so this array must hold at least one element.
            this.parameters = parameters;
            base.AcquireServices(locator, parameters);
        }
        #region Private methods
        private void OpenDialog(string assembly, string typeName)
		{
			// The assembly names start with a backslash, so a root R gives R\bin\TestTank.dll.
			string sAsm = ApplicationProperties.ApplicationRootPath + assembly;
			Assembly a = Assembly.LoadFrom(sAsm);
			// A type that is missing or not an IFormControl gives null, and then nothing is shown.
			IFormControl fc = a.CreateInstance(typeName) as IFormControl;
			
			if (fc != null)
			{	
				// Only the first stored parameter is forwarded, wrapped in a new one-element
				// array.
				fc.Initialize(new object [] { parameters[0] });
				fc.Activate(0);
			}
		}

		#endregion

        private void buttonDataSource_Click(object sender, EventArgs e)
        {
            OpenDialog(@"\bin\RemoteClientMMI.dll", "Lornevia.RemotingServices.RemoteClientMMI.DataSourcesForm");
        }

        private void buttonTestTank_Click(object sender, EventArgs e)
        {
			OpenDialog(@"\bin\TestTank.dll", "Lornevia.TestComponents.TestTank.TestTankForm");
        }

        private void buttonAnnotation_Click(object sender, EventArgs e)
        {
            OpenDialog(@"\bin\Annotation.dll", "Lornevia.EchoSounderViews.Annotation.AnnotationForm");
        }

	}
}
