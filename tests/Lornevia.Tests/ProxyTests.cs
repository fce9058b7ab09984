/*
 * Exercises parameter proxies grouped in a ParameterProxySet over a ParameterServer. Each test
 * seeds server values through Set, initializes proxies with names relative to a data source ("T"
 * is read from "Local/T" once the source is "Local"), then checks what SetValue, AcceptChanges,
 * RejectChanges and subscription do to the proxy and to the server. xUnit builds a new instance
 * per test, so server and events start fresh each time.
 */
using System;
using System.Collections.Generic;
using HostStandIn;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using Xunit;

namespace Lornevia.Tests
{
	/// <summary>
	/// Rules of the parameter proxies that no dialog test reaches, over the host stand-in's parameter server.
	/// </summary>
	public class ProxyTests
	{
		private ParameterServer server = new ParameterServer();
		private List<string> events = new List<string>();

		private void Set(string name, object value) { int result; server.SetParameter_r(name, value, out result); }

		private object Get(string name) { object value; int result; server.GetParameter_r(name, out value, out result); return value; }

		private void Record(object sender, ParameterProxy.ValueChangeEventArgs args)
		{
			// A null or empty value leaves nothing after the colon, which is why a timeout is
			// logged as "Timeout:".
			events.Add(args.changeType + ":" + args.parameterValue);
		}

		[Fact]
		public void SubscribeHandsCurrentValueThenChangesReplacingLocalOnes_UntilUnsubscribed_TimeoutWhenUnknown()
		{
			Set("Local/A/Port", "Serial1");
			StringParameterProxy port = new StringParameterProxy();
			StringParameterProxy missing = new StringParameterProxy();
			ParameterProxySet set = new ParameterProxySet(server);
			set.Add(port.Initialize("A/Port"));
			set.Add(missing.Initialize("Nothing"));
			port.ValueChangeEvent += Record;
			missing.ValueChangeEvent += Record;
			// Subscribing resolves each proxy under "Local": port replies with Serial1, while
			// "Nothing" has no server entry and reports a timeout.
			set.Subscribe("Local");
			// This local edit is overwritten when the server value changes, so the proxy ends up
			// unchanged and holding Serial2.
			port.SetValue("Lan1");
			Set("Local/A/Port", "Serial2");
			Assert.False(port.HasChanged());
			set.Unsubscribe();
			// After Unsubscribe no event arrives for Serial3, and the proxy keeps Serial2.
			Set("Local/A/Port", "Serial3");
			Assert.Equal(new[] { "PollReply:Serial1", "Timeout:", "RemoteAccept:Serial2" }, events);
			Assert.Equal("Serial2", port.GetValue());
		}

		[Fact]
		public void SetValueIsPendingUntilAccepted()
		{
			Set("Local/T", 10.0);
			DoubleParameterProxy t = new DoubleParameterProxy();
			ParameterProxySet set = new ParameterProxySet(server);
			set.Add(t.Initialize("T"));
			int stateChanges = 0;
			set.StateChanged += delegate { stateChanges++; };
			set.Subscribe("Local");
			// Setting the 10.0 the proxy already holds does not count as a change.
			t.SetValue(10.0);
			Assert.False(set.HasChanges());
			t.SetValue(12.5);
			Assert.True(t.HasChanged());
			Assert.True(set.HasChanges());
			Assert.Equal(12.5, t.GetValue());
			// The server keeps 10.0 until AcceptChanges writes the pending 12.5.
			Assert.Equal(10.0, Get("Local/T"));
			set.AcceptChanges();
			Assert.Equal(12.5, Get("Local/T"));
			Assert.False(set.HasChanges());
			Assert.Equal(2, stateChanges);
		}

		[Fact]
		public void RejectDropsLocalChange()
		{
			Set("Local/T", 3.0);
			DoubleParameterProxy t = new DoubleParameterProxy();
			// The set is only needed so the proxy has a server; it is never subscribed, so
			// DataSource is set directly and PollValue reads once.
			new ParameterProxySet(server).Add(t.Initialize("T"));
			t.DataSource = "Local";
			t.PollValue();
			t.SetValue(4.0);
			t.RejectChanges();
			// After the reject, AcceptChanges has nothing to write, so the server stays at 3.0.
			t.AcceptChanges();
			Assert.False(t.HasChanged());
			Assert.Equal(3.0, t.GetValue());
			Assert.Equal(3.0, Get("Local/T"));
		}
	}
}
