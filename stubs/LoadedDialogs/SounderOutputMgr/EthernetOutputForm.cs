// Stand-in for Lornevia.DataOutputManagement.Output.EthernetOutputForm in the host's SounderOutputMgr.dll (Ethernet output dialog): a plain window that names itself.
using System;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;

namespace Lornevia.DataOutputManagement.Output
{
	public class EthernetOutputForm : Form, IFormControl
	{
		public EthernetOutputForm()
		{
			Text = "EthernetOutputForm";
			Label label = new Label();
			label.Text = "Lornevia.DataOutputManagement.Output.EthernetOutputForm (Ethernet output, stand-in)";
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
