// Stand-in for Lornevia.EchoSounderViews.Annotation.AnnotationForm in the host's Annotation.dll (annotation dialog): a plain window that names itself.
using System;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;

namespace Lornevia.EchoSounderViews.Annotation
{
	public class AnnotationForm : Form, IFormControl
	{
		public AnnotationForm()
		{
			Text = "AnnotationForm";
			Label label = new Label();
			label.Text = "Lornevia.EchoSounderViews.Annotation.AnnotationForm (annotation, stand-in)";
			label.Dock = DockStyle.Fill;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			Button close = new Button();
			close.Text = "Close";
			close.DialogResult = DialogResult.OK;
			close.Dock = DockStyle.Bottom;
			Controls.Add(label);
			Controls.Add(close);
			CancelButton = close;
			ClientSize = new System.Drawing.Size(420, 100);
		}

		public void Initialize(object[] parameters)
		{
		}

		public uint Activate(int mode)
		{
			return (uint)ShowDialog();
		}
	}
}
