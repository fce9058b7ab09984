// Stand-in for the dialogs the temporary forms load by path from <root>\bin (RemoteClientMMI.dll, TestTank.dll,
// Annotation.dll, SounderOutputMgr.dll): a plain window that names itself. Each of those projects compiles this file
// and derives its dialog type from it.
using System;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;

namespace LoadedDialogs
{
	public class PlainDialog : Form, IFormControl
	{
		public PlainDialog()
		{
			Text = GetType().Name;
			Label label = new Label();
			label.Text = GetType().FullName + " (stand-in)";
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
