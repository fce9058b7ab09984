/*
 * Drives UserSettingForm and InstrumentPositionForm against a Host built over a temporary copy of
 * bin/parameters.txt and the data folder, so each test writes into its own directory and deletes
 * it when it ends. Private controls are reached through Field, which uses reflection. Click
 * presses a button and pumps messages. Answer must be armed before the click that opens a modal
 * window, because it polls with a timer and replies to the first new modal form it sees. Counter
 * counts value notifications, which tells the tests how many parameters a dialog wrote.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HostStandIn;
using Lornevia.CommonAndInterfaces.Interop.OwnShip;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.FormsAndControls.CommonForms;
using Xunit;

namespace Lornevia.Tests
{
	/// <summary>
	/// L8 and L9 through the dialogs as the host stand-in joins them, in a copy of the host's data.
	/// </summary>
	public class SettingsTests
	{
		/// <summary>
		/// Counts NotifyValueChanged calls and ignores attribute changes, so one count is one value
		/// written to a subscribed parameter.
		/// </summary>
		private class Counter : IParameterSubscriber2
		{
			public int Notifications = 0;
			public void NotifyAttributeChanged(int lCookie, string bstrAttribName, object vAttribValue, object pIUnkParam) { }
			public void NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam) { Notifications++; }
		}

		private static Host NewHost()
		{
			string repo = ApplicationProperties.ApplicationRootPath;
			// A fresh GUID in "N" form (32 hex digits, no hyphens) keeps repeated or parallel runs
			// from sharing a folder.
			string root = Path.Combine(Path.GetTempPath(), "h8-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "bin"));
			File.Copy(Path.Combine(repo, "bin", "parameters.txt"), Path.Combine(root, "bin", "parameters.txt"));
			string data = Path.Combine(repo, "stubs", "HostStandIn", "data");
			foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
			{
				// Substring(data.Length + 1) drops the data folder and its separator, so
				// data/sub/file.txt is copied to root/data/sub/file.txt with its subfolders.
				string target = Path.Combine(root, "data", file.Substring(data.Length + 1));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
			return new Host(root);
		}

		private static IOwnShipSubscription OwnShipOf(Host host) { return (IOwnShipSubscription)host.Integrator.GetService(typeof(IOwnShipSubscription)); }

		/// <summary>
		/// Walks up the base types because GetField with NonPublic and Instance does not return
		/// private fields declared on a base class. It returns default(T), which is null for
		/// controls, when no type declares the name.
		/// </summary>
		private static T Field<T>(object form, string name)
		{
			for (Type t = form.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
				if (f != null) return (T)f.GetValue(form);
			}
			return default(T);
		}

		/// <summary>
		/// PerformClick runs the handler at once. A modal window it opens runs its own message
		/// loop, where Answer's timer can tick, and DoEvents handles what is still pending
		/// afterwards.
		/// </summary>
		private static void Click(object form, string button) { Field<Button>(form, button).PerformClick(); Application.DoEvents(); }

		/// <summary>
		/// Answers the next modal window (the name prompt or the delete question) once it shows.
		/// </summary>
		private static void Answer(string name)
		{
			// Takes a snapshot of the forms open before the click, so the tick picks only a modal
			// window that appeared later and not the dialog under test.
			Form[] before = Application.OpenForms.Cast<Form>().ToArray();
			// This is the Windows Forms timer, so Tick runs on the UI thread, which may touch the
			// forms. It polls every 50 ms.
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !before.Contains(f));
				// Until a new modal form shows, the timer keeps polling. It stops on the first one
				// found, so each call answers one window.
				if (top == null) return;
				timer.Stop();
				// A name prompt gets the name and its ButtonOk. Any other modal form is closed by
				// its button labelled "OK", so the name is unused there and the tests pass null.
				if (top is SettingNameForm) { ((SettingNameForm)top).SettingName = name; Click(top, "ButtonOk"); }
				else top.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
			};
			timer.Start();
		}

		private static string[] Items(object form, string list) { return Field<ListView>(form, list).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray(); }

		[Fact]
		public void L8_SaveEditDeleteAndActivateSettings()
		{
			Host host = NewHost();
			string user = Path.Combine(host.Integrator.ApplicationDataRootCatalog, "Settings");
			UserSettingForm form = new UserSettingForm();
			form.Initialize(new object[] { host.Integrator });
			form.Show();
			// The three factory entries come from the copied data, in this order; Items[1] below
			// is therefore "Deep Water".
			Assert.Equal(new[] { "Lornevia Factory Defaults", "Deep Water", "Shallow Water" }, Items(form, "listViewFactoryDefaults"));
			Assert.Empty(Items(form, "listViewUserSettings"));

			Answer("Survey.v2");
			Click(form, "buttonSaveUserSetting");
			// Saving writes the name plus ".set" into the Settings folder, and a dot inside the
			// name is kept, giving Survey.v2.set.
			Assert.True(File.Exists(Path.Combine(user, "Survey.v2.set")));
			Assert.Equal(new[] { "Survey.v2" }, Items(form, "listViewUserSettings"));

			Field<ListView>(form, "listViewUserSettings").Items[0].Selected = true;
			// An empty name leaves the file as it was. A new name renames it, so the old file is
			// gone and Harbour.set exists.
			Answer("");
			Click(form, "buttonEdit");
			Assert.True(File.Exists(Path.Combine(user, "Survey.v2.set")));
			Answer("Harbour");
			Click(form, "buttonEdit");
			Assert.False(File.Exists(Path.Combine(user, "Survey.v2.set")));
			Assert.True(File.Exists(Path.Combine(user, "Harbour.set")));

			// Null answers the delete confirmation.
			Answer(null);
			Click(form, "buttonDelete");
			Assert.False(File.Exists(Path.Combine(user, "Harbour.set")));
			Assert.Empty(Items(form, "listViewUserSettings"));

			// A user setting named as a factory default is deleted alone.
			Answer("Deep Water");
			Click(form, "buttonSaveUserSetting");
			Field<ListView>(form, "listViewUserSettings").Items[0].Selected = true;
			Answer(null);
			Click(form, "buttonDelete");
			Assert.False(File.Exists(Path.Combine(user, "Deep Water.set")));
			// Deleting the user file leaves the factory file of the same name in place.
			Assert.True(File.Exists(Path.Combine(host.Integrator.ApplicationDataRootCatalog, "Factory", "Deep Water.set")));

			Field<ListView>(form, "listViewFactoryDefaults").Items[1].Selected = true;
			// Applying "Deep Water" sets GPSOffsetZ to 15.4 and the language to Norsk, and leaves
			// Apply disabled.
			Click(form, "ButtonApply");
			Assert.Equal(15.4, OwnShipOf(host).GetParameter("GPSOffsetZ"));
			object language; int result;
			host.ParameterServer.GetParameter_r("Local/LanguageTexts/Language", out language, out result);
			Assert.Equal("Norsk", language);
			Assert.False(Field<Button>(form, "ButtonApply").Enabled);
			form.Close();
			Directory.Delete(host.Root, true);
		}

		[Fact]
		public void L9_ShowsProviderValues_OkWritesAll15_CancelWritesNothing()
		{
			Host host = NewHost();
			Counter counter = new Counter();
			int cookie; object value; int result;
			// Five prefixes times X, Y and Z give the 15 own-ship parameters that Counter watches.
			foreach (string name in new[] { "TransducerOffset", "TransducerAlpha", "GPSOffset", "MRUOffset", "MRUAlpha" }.SelectMany(p => new[] { p + "X", p + "Y", p + "Z" }))
			{
				host.ParameterServer.SubscribeEx1_r(OwnShip.Prefix + name, counter, out cookie, out value, out result);
			}
			InstrumentPositionForm form = new InstrumentPositionForm();
			form.Initialize(new object[] { host.Integrator });
			form.Show();
			Assert.Equal(1.25m, Field<NumericUpDown>(form, "transducerXUpDown").Value);
			Assert.Equal(12.3m, Field<NumericUpDown>(form, "gpsZUpDown").Value);
			Field<NumericUpDown>(form, "gpsZUpDown").Value = 20.5m;
			Field<NumericUpDown>(form, "gpsXUpDown").Value = 150m;
			// Only two fields changed, yet OK writes all 15 values, so the count reaches 15.
			Click(form, "ButtonOk");
			Assert.Equal(15, counter.Notifications);
			Assert.Equal(20.5, OwnShipOf(host).GetParameter("GPSOffsetZ"));
			Assert.Equal(150.0, OwnShipOf(host).GetParameter("GPSOffsetX"));

			form = new InstrumentPositionForm();
			form.Initialize(new object[] { host.Integrator });
			form.Show();
			Assert.Equal(20.5m, Field<NumericUpDown>(form, "gpsZUpDown").Value);
			Field<NumericUpDown>(form, "mruXUpDown").Value = 5m;
			// Cancel writes nothing: the count stays 15 and MRUOffsetX keeps 0.8.
			Click(form, "ButtonCancel");
			Assert.Equal(15, counter.Notifications);
			Assert.Equal(0.8, OwnShipOf(host).GetParameter("MRUOffsetX"));

			// A stored value past a field's range leaves the other fields filled and is written back as it was.
			OwnShipOf(host).SetParameter("TransducerOffsetX", 250.0);
			form = new InstrumentPositionForm();
			form.Initialize(new object[] { host.Integrator });
			form.Show();
			Assert.Equal(0.8m, Field<NumericUpDown>(form, "mruXUpDown").Value);
			Click(form, "ButtonOk");
			// The out-of-range 250.0 comes back unchanged after OK, and the neighbouring
			// MRUOffsetX keeps 0.8.
			Assert.Equal(250.0, OwnShipOf(host).GetParameter("TransducerOffsetX"));
			Assert.Equal(0.8, OwnShipOf(host).GetParameter("MRUOffsetX"));
			Directory.Delete(host.Root, true);
		}
	}
}
