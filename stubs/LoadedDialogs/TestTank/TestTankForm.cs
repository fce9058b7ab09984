// Stand-in for Lornevia.TestComponents.TestTank.TestTankForm in the host's TestTank.dll (test tank dialog): a plain window that names itself.
using System;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;

namespace Lornevia.TestComponents.TestTank
{
	public class TestTankForm : Form, IFormControl
	{
		public TestTankForm()
		{
			Text = "TestTankForm";
			Label label = new Label();
			label.Text = "Lornevia.TestComponents.TestTank.TestTankForm (test tank, stand-in)";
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
