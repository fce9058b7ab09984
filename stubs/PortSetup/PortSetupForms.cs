// Stand-in for Lornevia.SensorIoManagement.PortSetup's serial and LAN port setup dialogs: plain
// dialogs that show the port and the data source they were opened for.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lornevia.SensorIoManagement.PortSetup
{
	public class SerialPortSetupForm : Form
	{
		public SerialPortSetupForm(string port, string dataSource, object integrator)
		{
			PortSetupLayout.Build(this, "Serial port setup", port, dataSource);
		}
	}

	public class LanPortSetupForm : Form
	{
		public LanPortSetupForm(string port, string dataSource, object integrator, bool input, bool output, object parent)
		{
			PortSetupLayout.Build(this, "LAN port setup", port, dataSource);
		}
	}

	internal static class PortSetupLayout
	{
		public static void Build(Form form, string title, string port, string dataSource)
		{
			form.Text = title;
			form.ClientSize = new Size(260, 100);
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			Label label = new Label();
			label.Name = "labelPort";
			label.Location = new Point(12, 12);
			label.Size = new Size(236, 40);
			label.Text = "Port: " + port + "\r\nData source: " + dataSource;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(173, 65);
			form.Controls.Add(label);
			form.Controls.Add(ok);
			form.AcceptButton = ok;
		}
	}
}
