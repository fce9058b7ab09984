using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using Xunit;
using ChangeType = Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ChangeType;

namespace Lornevia.Tests
{
	public class ProxyTests
	{
		private FakeParameterServer server = new FakeParameterServer();
		private List<string> events = new List<string>();

		private void Record(object sender, ParameterProxy.ValueChangeEventArgs args)
		{
			events.Add(args.changeType + ":" + args.parameterValue);
		}

		[Fact]
		public void SubscribeHandsCurrentValueThenChangesReplacingLocalOnes_UntilUnsubscribed()
		{
			server.Values["Local/A/Port"] = "Serial1";
			StringParameterProxy port = new StringParameterProxy();
			ParameterProxySet set = new ParameterProxySet(server);
			set.Add(port.Initialize("A/Port"));
			port.ValueChangeEvent += Record;
			set.Subscribe("Local");
			port.SetValue("Lan1");
			int result;
			server.SetParameter_r("Local/A/Port", "Serial2", out result);
			Assert.False(port.HasChanged());
			set.Unsubscribe();
			server.SetParameter_r("Local/A/Port", "Serial3", out result);
			Assert.Equal(new[] { "PollReply:Serial1", "RemoteAccept:Serial2" }, events);
			Assert.Equal("Serial2", port.GetValue());
		}

		[Fact]
		public void SetValueIsPendingUntilAccepted()
		{
			server.Values["Local/T"] = 10.0;
			DoubleParameterProxy t = new DoubleParameterProxy();
			ParameterProxySet set = new ParameterProxySet(server);
			set.Add(t.Initialize("T"));
			int stateChanges = 0;
			set.StateChanged += delegate { stateChanges++; };
			set.Subscribe("Local");
			t.SetValue(10.0);
			Assert.False(set.HasChanges());
			t.SetValue(12.5);
			Assert.True(t.HasChanged());
			Assert.True(set.HasChanges());
			Assert.Equal(12.5, t.GetValue());
			Assert.Equal(10.0, server.Values["Local/T"]);
			set.AcceptChanges();
			Assert.Equal(12.5, server.Values["Local/T"]);
			Assert.False(set.HasChanges());
			Assert.Equal(2, stateChanges);
		}

		[Fact]
		public void RejectDropsLocalChange()
		{
			server.Values["Local/T"] = 3.0;
			DoubleParameterProxy t = new DoubleParameterProxy();
			new ParameterProxySet(server).Add(t.Initialize("T"));
			t.DataSource = "Local";
			t.PollValue();
			t.SetValue(4.0);
			t.RejectChanges();
			t.AcceptChanges();
			Assert.False(t.HasChanged());
			Assert.Equal(3.0, t.GetValue());
			Assert.Equal(0, server.Sets);
		}

		[Fact]
		public void PollRepliesWithValueAndValueList_TimeoutWhenUnknown()
		{
			server.Values["Local/Lang"] = "English";
			server.Attributes["Local/Lang#ValueList"] = "English;Norsk";
			StringParameterProxy lang = new StringParameterProxy();
			StringParameterProxy missing = new StringParameterProxy();
			ParameterProxySet set = new ParameterProxySet(server);
			set.Add(lang.Initialize("Lang"));
			set.Add(missing.Initialize("Nothing"));
			object valueList = "unset";
			object noList = "unset";
			lang.ValueChangeEvent += delegate(object s, ParameterProxy.ValueChangeEventArgs a) { valueList = a.Attributes["ValueList"].Value; noList = a.Attributes["Other"]; };
			lang.ValueChangeEvent += Record;
			missing.ValueChangeEvent += Record;
			set.PollValues("Local");
			Assert.Equal(new[] { "PollReply:English", "Timeout:" }, events);
			Assert.Equal("English;Norsk", valueList);
			Assert.Null(noList);
		}

		[Fact]
		public void SetStrWaitsForTheSetsAcceptChanges()
		{
			ParameterProxySet set = new ParameterProxySet(server);
			set.Subscribe("Local");
			set.SetStr("Sensors/X/PortNo", "None");
			Assert.True(set.HasChanges());
			Assert.False(server.Values.ContainsKey("Local/Sensors/X/PortNo"));
			set.AcceptChanges();
			Assert.Equal("None", server.Values["Local/Sensors/X/PortNo"]);
			Assert.False(set.HasChanges());
		}

		[Fact]
		public void GuiParametersFollowServerAndControlBothWays()
		{
			server.Values["Local/S"] = 1500.0;
			server.Values["Local/P"] = "Serial2";
			server.Values["Local/On"] = 0;
			NumericUpDown upDown = new NumericUpDown();
			upDown.Maximum = 2000;
			upDown.DecimalPlaces = 1;
			ComboBox combo = new ComboBox();
			combo.Items.AddRange(new object[] { "Serial1", "Serial2" });
			CheckBox check = new CheckBox();
			GUIDoubleParameter speed = new GUIDoubleParameter();
			GUIStringParameter port = new GUIStringParameter();
			GUIIntParameter on = new GUIIntParameter();
			ParameterProxySet set = new ParameterProxySet(server);
			set.Add(speed.Initialize("S"));
			set.Add(port.Initialize("P"));
			set.Add(on.Initialize("On"));
			speed.Attach(upDown);
			port.Attach(combo);
			on.Attach(check);
			set.Subscribe("Local");
			Assert.Equal(1500m, upDown.Value);
			Assert.Equal("Serial2", combo.SelectedItem);
			Assert.False(set.HasChanges());

			int result;
			server.SetParameter_r("Local/On", 1, out result);
			Assert.True(check.Checked);
			Assert.False(on.HasChanged());

			upDown.Value = 1480.5m;
			combo.SelectedIndex = 0;
			check.Checked = false;
			Assert.True(speed.HasChanged() && port.HasChanged() && on.HasChanged());
			set.AcceptChanges();
			Assert.Equal(1480.5, server.Values["Local/S"]);
			Assert.Equal("Serial1", server.Values["Local/P"]);
			Assert.Equal(0, server.Values["Local/On"]);
		}
	}
}
