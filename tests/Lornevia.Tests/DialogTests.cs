/*
 * Opens each common dialog through Host.Open and checks how it reads and writes parameters. A
 * modal Open blocks, so Open starts a WinForms timer first. The timer ticks inside the dialog's
 * message loop, finds the form by full type name, and runs the drive action on it. Any failure is
 * rethrown after the dialog returns. Opened uses the same timer to note and close each modal
 * window that a button opens, and Get and Set work under the Local prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using HostStandIn;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using Xunit;

namespace Lornevia.Tests
{
	/// <summary>
	/// L6, L7, L10-L13 opened by the host stand-in's own Open (Initialize + Activate) over bin/parameters.txt;
	/// a timer drives each dialog once it shows.
	/// </summary>
	public class DialogTests
	{
		/// <summary>
		/// The namespace prefix is joined to each dialog's type name, both for Host.Open and for
		/// matching open forms.
		/// </summary>
		private const string Ns = "Lornevia.FormsAndControls.CommonForms.";
		private Host host = new Host(ApplicationProperties.ApplicationRootPath);

		private object Get(string name)
		{
			object value; int result;
			host.ParameterServer.GetParameter_r("Local/" + name, out value, out result);
			return value;
		}

		private void Set(string name, object value) { int result; host.ParameterServer.SetParameter_r("Local/" + name, value, out result); }

		/// <summary>
		/// The search includes nested controls, takes the first match, and throws if none is found.
		/// </summary>
		private static T Find<T>(Form form, string name) where T : Control { return (T)form.Controls.Find(name, true)[0]; }

		private static void Click(Form form, string name) { Find<Button>(form, name).PerformClick(); Application.DoEvents(); }

		/// <summary>
		/// Opens the dialog through the host; once it shows, drive runs on it (its failure closes the dialog and is rethrown).
		/// </summary>
		private uint Open(string type, object extra, int mode, Action<Form> drive)
		{
			// ExceptionDispatchInfo keeps the original stack trace when the error is rethrown on
			// the test thread.
			ExceptionDispatchInfo error = null;
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				// Until the dialog is visible the tick returns at once and retries 50 ms later.
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName == Ns + type && f.Visible);
				if (form == null) return;
				// Stopping before drive keeps nested message loops run by drive from re-entering
				// this handler.
				timer.Stop();
				// Closing the form on failure ends host.Open, so the captured error can be
				// rethrown.
				try { drive(form); }
				catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); form.Close(); }
			};
			timer.Start();
			uint result = host.Open(Ns + type, extra, mode);
			// Stopping here also covers a dialog that was never found.
			timer.Stop();
			if (error != null) error.Throw();
			return result;
		}

		/// <summary>
		/// Clicks each button and notes (and closes) the window each one opens.
		/// </summary>
		private static string[] Opened(Form form, params string[] buttons)
		{
			List<string> seen = new List<string>();
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				// ToList copies the list because Close changes OpenForms; the dialog itself and
				// modeless windows are skipped.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible && f.Modal).ToList())
				{
					seen.Add(f.GetType().FullName);
					f.Close();
				}
			};
			timer.Start();
			// Each click blocks while its modal child runs, and the timer closes that child so the
			// next button can be clicked.
			foreach (string button in buttons) Click(form, button);
			timer.Stop();
			return seen.ToArray();
		}

		[Fact]
		public void L6_OffersSerialPortsOnly_FollowsServer_OkSendsChangedSyncPort()
		{
			string[] items = null; string followed = null; bool apply = false;
			uint result = Open("SynchronizeForm", null, 0, form =>
			{
				ComboBox combo = Find<ComboBox>(form, "comboBoxSynchronizePort");
				// Sending the port list again makes the form update, after which the combo holds
				// None and the serial ports only.
				Set("SensorIOControl/HWPortManager/AvailablePorts", Get("SensorIOControl/HWPortManager/AvailablePorts"));
				Application.DoEvents();
				items = combo.Items.Cast<string>().ToArray();
				// Changing SyncPort on the server moves the combo to Serial3.
				Set("AcousticDeviceSynchroniser/SyncPort", "Serial3");
				Application.DoEvents();
				followed = combo.Text;
				combo.SelectedItem = "Serial2";
				// Choosing Serial2 enables Apply, and OK then writes Serial2 to the server.
				apply = Find<Button>(form, "ButtonApply").Enabled;
				Click(form, "ButtonOk");
			});
			Assert.Equal((uint)DialogResult.OK, result);
			Assert.Equal(new[] { "None", "Serial1", "Serial2", "Serial3" }, items);
			Assert.Equal("Serial3", followed);
			Assert.True(apply);
			Assert.Equal("Serial2", Get("AcousticDeviceSynchroniser/SyncPort"));
		}

		[Fact]
		public void L7_LanguagesFromValueList_CurrentSelected_OkCommitsChange_CancelDoesNot()
		{
			string[] items = null; string current = null;
			Open("SelectLanguageForm", null, 0, form =>
			{
				ComboBox combo = Find<ComboBox>(form, "comboBoxLanguage");
				items = combo.Items.Cast<string>().ToArray();
				current = combo.Text;
				combo.SelectedItem = "Deutsch";
				// Cancel leaves the language at English, as the assertions after this call show.
				Click(form, "ButtonCancel");
			});
			Assert.Equal(new[] { "English", "Norsk", "Deutsch", "Francais", "Espanol" }, items);
			Assert.Equal("English", current);
			Assert.Equal("English", Get("LanguageTexts/Language"));
			Open("SelectLanguageForm", null, 0, form =>
			{
				Find<ComboBox>(form, "comboBoxLanguage").SelectedItem = "Norsk";
				Click(form, "ButtonOk");
			});
			Assert.Equal("Norsk", Get("LanguageTexts/Language"));
		}

		[Fact]
		public void L10_ExtraPicksTab_EachViewerListsItsType_NonzeroModeIsModeless()
		{
			// Both messages are posted before the form opens, so it must list messages that
			// already exist.
			host.StatusMessageLogger.PostMessage("Sensors", MsgLog.msgTypeWarning, "low battery", 0);
			host.StatusMessageLogger.PostMessage("Environment", MsgLog.msgTypeOperationalAlarm, "bad profile", 0);
			string tab = null; bool modal = true; string[] warnings = null, alarms = null;
			// Extra 16 selects the warnings tab, and mode 1 opens the form modeless, so Open
			// returns 0.
			uint result = Open("MessageLogForm", 16, 1, form =>
			{
				Application.DoEvents();
				modal = form.Modal;
				TabControl tabs = Find<TabControl>(form, "tabControl");
				tab = tabs.SelectedTab.Name;
				Func<string, string[]> texts = page =>
				{
					tabs.SelectedTab = Find<TabPage>(form, page);
					Application.DoEvents();
					// The first control of each tab page holds the ListView, and each row is the
					// joined text of its subitems.
					return tabs.SelectedTab.Controls[0].Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
						.Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text))).ToArray();
				};
				warnings = texts("tabPageWarnings");
				alarms = texts("tabPageOperationalAlarms");
				// A modeless form is not closed by a button result, so the test closes it.
				form.Close();
			});
			Assert.Equal(0u, result);
			Assert.False(modal);
			Assert.Equal("tabPageWarnings", tab);
			Assert.True(warnings.Length == 1 && warnings[0].Contains("low battery"));
			Assert.True(alarms.Length == 1 && alarms[0].Contains("bad profile"));
		}

		[Fact]
		public void L11_MotionFormShowsItsPage()
		{
			string text = null;
			uint result = Open("MotionForm", null, 0, form => { text = Find<GroupBox>(form, "groupBox1").Text; Click(form, "ButtonOk"); });
			Assert.Equal((uint)DialogResult.OK, result);
			Assert.False(string.IsNullOrEmpty(text));
		}

		[Fact]
		public void L12_ButtonsOpenDialogsFromBin()
		{
			string[] opened = null;
			Open("TemporaryFormME70", null, 0, form =>
			{
				// Each of the three buttons opens one modal dialog, noted by its full type name.
				opened = Opened(form, "buttonDataSource", "buttonTestTank", "buttonAnnotation");
				Click(form, "ButtonOk");
			});
			Assert.Equal(new[] { "Lornevia.RemotingServices.RemoteClientMMI.DataSourcesForm", "Lornevia.TestComponents.TestTank.TestTankForm",
				"Lornevia.EchoSounderViews.Annotation.AnnotationForm" }, opened);
		}

		[Fact]
		public void L13_SectorOnOk_OpenSendsChosenChannelWindow_ButtonsOpenDialogs()
		{
			string[] windows = null, opened = null; bool openEnabled = true;
			Open("TemporaryFormMS70", null, 0, form =>
			{
				ListBox list = Find<ListBox>(form, "listBoxChannelWindow");
				// With the sector box checked and Channel 3 chosen, Open Window sends the channel
				// and greys itself, and OK commits Sector as 1.
				Find<CheckBox>(form, "checkBoxSectorView").Checked = true;
				list.SelectedItem = "Channel 3";
				Click(form, "buttonOpenWindow");
				windows = list.Items.Cast<string>().ToArray();
				openEnabled = Find<Button>(form, "buttonOpenWindow").Enabled;
				opened = Opened(form, "buttonDataSource", "buttonTestTank", "buttonAnnotation", "buttonEthernetOutput");
				Click(form, "ButtonOk");
			});
			Assert.Equal(new[] { "Channel 1", "Channel 2", "Channel 3", "Channel 4" }, windows);
			Assert.Equal("Channel 3", Get("ScreenManager/ChannelWindow"));
			Assert.False(openEnabled);
			Assert.Equal(1, Convert.ToInt32(Get("ScreenManager/Sector")));
			Assert.Equal(new[] { "Lornevia.RemotingServices.RemoteClientMMI.DataSourcesForm", "Lornevia.TestComponents.TestTank.TestTankForm",
				"Lornevia.EchoSounderViews.Annotation.AnnotationForm", "Lornevia.DataOutputManagement.Output.EthernetOutputForm" }, opened);
		}
	}
}
