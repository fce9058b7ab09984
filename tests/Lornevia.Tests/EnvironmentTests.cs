/*
 * Drives the environment and sound velocity port dialogs against a Host built over a temporary
 * root. The constructor writes bin/parameters.txt there, one name|type|value line per parameter,
 * and Dispose deletes the folder. Open creates a dialog, initializes it through IFormControl with
 * the host's Integrator and shows it modeless, so tests click its buttons directly. Answer starts
 * a timer that waits for a modal window, records it and clicks a button. It must be called before
 * the click that opens that window, and its array is filled only once the timer fires.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HostStandIn;
using Lornevia.FormsAndControls.CommonForms;
using Xunit;

namespace Lornevia.Tests
{
	/// <summary>
	/// L1-L3 and L5 through the dialogs as the host stand-in joins them, over a data file of their own.
	/// </summary>
	public class EnvironmentTests : IDisposable
	{
		private const string Env = "Local/OwnShip/EnvironmentData/";
		private const string Io = "Local/SensorIOControl/";
		private Host host;

		public EnvironmentTests()
		{
			// A new GUID folder per test instance keeps each test on its own parameter file.
			string root = Path.Combine(Path.GetTempPath(), "h7-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "bin"));
			File.WriteAllLines(Path.Combine(root, "bin", "parameters.txt"), new[] {
				Env + "SoundVelocity|double|1500", Env + "SoundVelocitySource|string|Manual", Env + "SoundVelocityTransducerSource|string|Manual",
				Env + "SVTransducerProfileMaxDifference|double|2", Env + "SoundVelocityTransducer|double|1500", Env + "Temperature|double|10",
				Env + "Salinity|double|0.035", Env + "Acidity|double|8", Env + "SoundVelocityProfileFileName|string|",
				Env + "DepthForSVandAbsorptionCalculations|double|0", Env + "SoundVelocityProfile|double[]|0 1500 10 1499",
				Io + "HWPortManager/AvailablePorts|string|Serial1,Serial2,Lan1", Io + "AvailableSensors|string|AML,GPS",
				Io + "Sensors/AML/PortNo|string|Serial1", Io + "HWPortManager/Serial1/Protocol|string|Ascii",
				Io + "Sensors/GPS/PortNo|string|Serial2", Io + "HWPortManager/Serial2/Protocol|string|NMEA" });
			host = new Host(root);
		}

		public void Dispose()
		{
			// The recursive delete removes the bin folder and any profile files written under the
			// root.
			Directory.Delete(host.Root, true);
		}

		private object Get(string name)
		{
			object value; int result;
			host.ParameterServer.GetParameter_r(name, out value, out result);
			return value;
		}

		private T Open<T>() where T : Form, new()
		{
			T form = new T();
			((Lornevia.CommonAndInterfaces.Interop.MmiManagement.IFormControl)form).Initialize(new object[] { host.Integrator });
			form.Show();
			return form;
		}

		private static FieldInfo Info(Type t, string name)
		{
			// The loop walks base types because GetField with NonPublic does not return private
			// fields that a base class declares, such as ButtonOk. It returns null when no type
			// has the field.
			for (; t != null; t = t.BaseType)
				if (t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) != null) return t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
			return null;
		}

		private static T Field<T>(object o, string name) { return (T)Info(o.GetType(), name).GetValue(o); }

		private static void Click(object form, string button) { Field<Button>(form, button).PerformClick(); Application.DoEvents(); }

		/// <summary>
		/// Once a modal window of the given type name shows, notes its type, title and texts and
		/// clicks the named button.
		/// </summary>
		private static string[] Answer(string typeName, string button)
		{
			string[] seen = new string[1];
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				// LastOrDefault picks the most recently opened window whose type name contains the
				// text.
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name.Contains(typeName));
				if (top == null) return;
				timer.Stop();
				seen[0] = top.GetType().Name + ":" + top.Text + ":" + string.Join("|", top.Controls.Cast<Control>().Select(c => c.Text));
				// A button whose text matches is tried first, as on a MessageBox; otherwise the
				// private field "Button" plus the name is used, so "Cancel" gives ButtonCancel.
				Button b = top.Controls.OfType<Button>().FirstOrDefault(x => x.Text == button) ?? Field<Button>(top, "Button" + button);
				b.PerformClick();
			};
			timer.Start();
			// The array is returned empty and filled during the nested modal loop of the caller's
			// next click.
			return seen;
		}

		[Fact]
		public void L1_CalculatedSetsMackenzieSpeed_AbsorptionFollowsFrequency_OkCommits()
		{
			EnvironmentForm form = Open<EnvironmentForm>();
			// From the file's temperature 10, salinity 0.035 and depth 0, the form shows a speed
			// of 1489.80 and absorption 10.139; raising the frequency to 200 gives 54.332.
			Field<RadioButton>(form, "radioButtonCalculate").Checked = true;
			// The speed is recalculated once the server reports the new source.
			Click(form, "ButtonApply");
			Assert.Equal(1489.80, (double)Field<NumericUpDown>(form, "numericUpDownSoundSpeed").Value, 2);
			Label absorption = Field<Label>(form, "labelAbsorptionValue");
			Assert.Equal("10.139", absorption.Text);
			Field<NumericUpDown>(form, "numericUpDownFrequency").Value = 200;
			Assert.Equal("54.332", absorption.Text);
			Click(form, "ButtonOk");
			Assert.Equal(1489.80, (double)Get(Env + "SoundVelocity"), 2);
			Assert.Equal("Calculated", Get(Env + "SoundVelocitySource"));
		}

		[Fact]
		public void L1_TypedTemperatureShowsCalculatedSpeed_OneApplySendsItAndGreys()
		{
			EnvironmentForm form = Open<EnvironmentForm>();
			Field<RadioButton>(form, "radioButtonCalculate").Checked = true;
			// A temperature of 20 alone updates the speed to 1521.46 and absorption to 7.953
			// before any Apply.
			Field<NumericUpDown>(form, "numericUpDownTemperature").Value = 20;
			Assert.Equal(1521.46, (double)Field<NumericUpDown>(form, "numericUpDownSoundSpeed").Value, 2);
			Assert.Equal("7.953", Field<Label>(form, "labelAbsorptionValue").Text);
			Click(form, "ButtonApply");
			Assert.Equal(1521.46, (double)Get(Env + "SoundVelocity"), 2);
			Assert.Equal(20.0, Get(Env + "Temperature"));
			// After one Apply no change is pending, so Apply greys.
			Assert.False(Field<Button>(form, "ButtonApply").Enabled);
		}

		[Fact]
		public void L2_TransducerSourceCommits_PortSettingOpensSoundVelocityPort()
		{
			EnvironmentForm form = Open<EnvironmentForm>();
			Field<RadioButton>(form, "radioButtonTransducerProbe").Checked = true;
			// With the probe chosen, the manual transducer speed box is disabled.
			Assert.False(Field<NumericUpDown>(form, "numericUpDownTransducerSoundSpeed").Enabled);
			// Tab index 1 holds the profile port setting button.
			Field<TabControl>(form, "tabControlEnvironment").SelectedIndex = 1;
			string[] seen = Answer("SoundVelocityPort", "Cancel");
			Click(form, "buttonProfilePortSetting");
			Assert.StartsWith("SoundVelocityPort:", seen[0]);
			Click(form, "ButtonOk");
			Assert.Equal("Probe", Get(Env + "SoundVelocityTransducerSource"));
		}

		[Fact]
		public void L3_ProfileFileFillsControlsAndServer_BadNamesRevert_LanInputDrawsServerProfile()
		{
			EnvironmentForm form = Open<EnvironmentForm>();
			Field<RadioButton>(form, "radioButtonProfile").Checked = true;
			TextBox box = Field<TextBox>(form, "textBoxProfileName");
			string good = XbtTests.Write(host.Root, ".asvp", "(x)", "0 1500", "10 1490");
			box.Text = good;
			// With the pairs 0 1500 and 10 1490 read from the file, the speed box shows 1495,
			// midway between the two speeds, and is disabled.
			Assert.Equal(1495m, Field<NumericUpDown>(form, "numericUpDownSoundSpeed").Value);
			Assert.False(Field<NumericUpDown>(form, "numericUpDownSoundSpeed").Enabled);
			Assert.Equal(new double[] { 0, 1500, 10, 1490 }, Get(Env + "SoundVelocityProfile"));
			CtdCurve curve = Field<CtdCurve>(form, "ctdCurve1");
			Assert.Equal(new double[] { 0, 1500, 10, 1490 }, Field<double[]>(curve, "profile"));

			// A name that does not exist puts the previous good file back with no message.
			box.Text = "/nonexistent.asvp";
			Assert.Equal(good, box.Text);
			// With browsing set, a file without a profile raises a message box containing File
			// input error, and the previous file and speed stay.
			Info(typeof(EnvironmentForm), "browsing").SetValue(form, true);
			string[] seen = Answer("MessageBox", "OK");
			box.Text = XbtTests.Write(host.Root, ".edf", "no profile");
			Assert.Contains("File input error", seen[0]);
			Assert.Equal(good, box.Text);
			Assert.Equal(1495m, Field<NumericUpDown>(form, "numericUpDownSoundSpeed").Value);

			// LanInput makes the curve follow profile updates sent through the server.
			box.Text = "LanInput";
			int result;
			host.ParameterServer.SetParameter_r(Env + "SoundVelocityProfile", new double[] { 0, 1480, 50, 1470 }, out result);
			Assert.Equal(new double[] { 0, 1480, 50, 1470 }, Field<double[]>(curve, "profile"));
			Click(form, "ButtonOk");
			Assert.Equal("LanInput", Get(Env + "SoundVelocityProfileFileName"));
		}

		[Fact]
		public void L5_PortOfOtherProtocolAsks_CancelKeeps_OkReleasesItAndSetsAscii_PortSetupByName()
		{
			SoundVelocityPort form = Open<SoundVelocityPort>();
			ComboBox combo = Field<ComboBox>(form, "comboBoxSoundVelocityPort");
			int result;
			// Sending the ports again fills the combo with None and all three ports, and Serial1
			// is current from the AML PortNo.
			host.ParameterServer.SetParameter_r(Io + "HWPortManager/AvailablePorts", "Serial1,Serial2,Lan1", out result);
			Application.DoEvents();
			Assert.Equal(new[] { "None", "Serial1", "Serial2", "Lan1" }, combo.Items.Cast<string>());
			Assert.Equal("Serial1", combo.Text);
			combo.SelectedItem = "Lan1";
			// Port setup for Lan1 opens LanPortSetupForm, which names the port.
			string[] seen = Answer("LanPortSetupForm", "OK");
			Click(form, "buttonPortSetup");
			Assert.Contains("Port: Lan1", seen[0]);
			combo.SelectedItem = "Serial2";
			// Serial2 is held by GPS with NMEA, so choosing it asks first; Cancel leaves both
			// sensors and the protocol as they were.
			seen = Answer("MessageBox", "Cancel");
			Click(form, "ButtonApply");
			Assert.Contains("Port protocol conflict", seen[0]);
			Assert.Equal("Serial1", Get(Io + "Sensors/AML/PortNo"));
			Assert.Equal("Serial2", Get(Io + "Sensors/GPS/PortNo"));
			Assert.Equal("NMEA", Get(Io + "HWPortManager/Serial2/Protocol"));
			combo.SelectedItem = "Serial2";
			// OK on the conflict moves AML to Serial2, sets GPS to None and switches Serial2 to
			// Ascii.
			seen = Answer("MessageBox", "OK");
			Click(form, "ButtonOk");
			Assert.Contains("Port protocol conflict", seen[0]);
			Assert.Equal("Serial2", Get(Io + "Sensors/AML/PortNo"));
			Assert.Equal("None", Get(Io + "Sensors/GPS/PortNo"));
			Assert.Equal("Ascii", Get(Io + "HWPortManager/Serial2/Protocol"));

			// Before any sensor list has arrived no conflict is known: OK sets the port and its protocol.
			string file = Path.Combine(host.Root, "bin", "parameters.txt");
			// The AvailableSensors line is dropped and the Host rebuilt, so the new dialog knows
			// no sensor list.
			File.WriteAllLines(file, File.ReadAllLines(file).Where(line => !line.Contains("AvailableSensors")));
			host = new Host(host.Root);
			form = Open<SoundVelocityPort>();
			Field<ComboBox>(form, "comboBoxSoundVelocityPort").SelectedItem = "Serial2";
			Click(form, "ButtonOk");
			Assert.Equal("Serial2", Get(Io + "Sensors/AML/PortNo"));
			Assert.Equal("Ascii", Get(Io + "HWPortManager/Serial2/Protocol"));
		}
	}
}
