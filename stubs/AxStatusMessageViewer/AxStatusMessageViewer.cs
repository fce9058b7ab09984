// Stand-in for AxSTATUSMSGVIEWERLib.AxStatusMessageViewer, the ActiveX status message viewer:
// a list of the logger's messages of the viewer's MessageTypes. The logger is read by reflection
// (its GetMessages(int messageTypes) returns rows { time, source, code, text }), since this
// assembly cannot reference the one that declares the logger's interface.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace AxSTATUSMSGVIEWERLib
{
	public class AxStatusMessageViewer : Control
	{
		private static readonly string[] columnNames = { "Time", "Source", "Code", "Message" };

		private ListView listView = new ListView();
		private Timer timer = new Timer();
		private object messageLogger;
		private int messageTypes;
		private int columns = 0x0F;

		public AxStatusMessageViewer()
		{
			listView.View = View.Details;
			listView.FullRowSelect = true;
			listView.Dock = DockStyle.Fill;
			Controls.Add(listView);
			timer.Interval = 1000;
			timer.Tick += new EventHandler(timer_Tick);
		}

		/// <summary>
		/// Kept only: the stand-in lists messages and has no acknowledging.
		/// </summary>
		public int ShowAcknowledgeButton { get; set; }

		/// <summary>
		/// Mask of the message types listed (0x02 error ... 0x20 information).
		/// </summary>
		public int MessageTypes
		{
			get { return messageTypes; }
			set { messageTypes = value; Fill(); }
		}

		/// <summary>
		/// Mask of the columns shown: 0x01 time, 0x02 source, 0x04 code, 0x08 message.
		/// </summary>
		public void SetColumns(int columnMask)
		{
			columns = columnMask;
			Fill();
		}

		public void SetMessageLogger(object logger)
		{
			messageLogger = logger;
			Fill();
			timer.Enabled = (logger != null);
		}

		private string[][] ReadMessages()
		{
			if (messageLogger == null)
			{
				return new string[0][];
			}
			MethodInfo method = messageLogger.GetType().GetMethod("GetMessages", new Type[] { typeof(int) });
			return (string[][])method.Invoke(messageLogger, new object[] { messageTypes });
		}

		private void Fill()
		{
			string[][] messages = ReadMessages();
			listView.BeginUpdate();
			listView.Columns.Clear();
			listView.Items.Clear();
			for (int c = 0; c < columnNames.Length; c++)
			{
				if ((columns & (1 << c)) != 0)
				{
					listView.Columns.Add(columnNames[c], c == 3 ? 400 : 120);
				}
			}
			for (int i = 0; i < messages.Length; i++)
			{
				ListViewItem item = null;
				for (int c = 0; c < columnNames.Length; c++)
				{
					if ((columns & (1 << c)) == 0)
					{
						continue;
					}
					if (item == null)
					{
						item = new ListViewItem(messages[i][c]);
					}
					else
					{
						item.SubItems.Add(messages[i][c]);
					}
				}
				if (item != null)
				{
					listView.Items.Add(item);
				}
			}
			listView.EndUpdate();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			if (ReadMessages().Length != listView.Items.Count)
			{
				Fill();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				timer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
