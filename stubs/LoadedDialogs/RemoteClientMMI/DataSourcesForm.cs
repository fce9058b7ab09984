// Stand-in for Lornevia.RemotingServices.RemoteClientMMI.DataSourcesForm in the host's RemoteClientMMI.dll (data sources dialog): a plain window that names itself.
using System;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;

namespace Lornevia.RemotingServices.RemoteClientMMI
{
	public class DataSourcesForm : Form, IFormControl
	{
		public DataSourcesForm()
		{
			Text = "DataSourcesForm";
			Label label = new Label();
			label.Text = "Lornevia.RemotingServices.RemoteClientMMI.DataSourcesForm (data sources, stand-in)";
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
