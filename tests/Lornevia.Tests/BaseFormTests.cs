/*
 * Tests the BaseForm lifecycle and MsgLog forwarding through a subclass that records each override
 * in Calls. When Initialize gets an Integrator with a registered IParameterServer, ParameterServer
 * is set and Integrator is the first parameter by the time AcquireServices runs. Apply calls
 * AcceptChanges and keeps the form shown; OK calls it again, sets DialogResult.OK and releases
 * services.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HostStandIn;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using Xunit;

namespace Lornevia.Tests
{
	public class BaseFormTests
	{
		private class TestForm : BaseForm
		{
			public List<string> Calls = new List<string>();

			protected override void AcquireServices(ServiceLocator locator, object[] parameters)
			{
				// Records whether the server was found before acquiring and whether Integrator is
				// the very object passed first.
				Calls.Add("acquire:" + (ParameterServer != null) + ":" + (Integrator == parameters[0]));
			}

			protected override bool AcceptChanges()
			{
				Calls.Add("accept");
				// The false result does not stop OK from setting DialogResult.OK in the test
				// below.
				return false;
			}

			protected override void ReleaseServices()
			{
				Calls.Add("release");
			}

			protected override uint DisplayForm()
			{
				Show();
				return 0;
			}

			public void Click(Button button)
			{
				button.PerformClick();
				// DoEvents runs the queued messages from the click before the test checks
				// anything.
				Application.DoEvents();
			}

			public Button Ok { get { return ButtonOk; } }
			public Button Apply { get { return ButtonApply; } }
		}

		private class Sink : IStatusMessageSink2
		{
			public List<string> Messages = new List<string>();

			public void PostMessage(string source, int messageType, string text, int code)
			{
				Messages.Add(messageType + ":" + text);
			}
		}

		[Fact]
		public void InitializeFindsServerFirst_ApplyStays_OkClosesAndReleases()
		{
			Integrator integrator = new Integrator(".");
			integrator.Register(typeof(IParameterServer), new ParameterServer());
			TestForm form = new TestForm();
			form.Initialize(new object[] { integrator, new StateStorage("Host") });
			form.Activate(1);
			form.Apply.Enabled = true;
			form.Click(form.Apply);
			Assert.True(form.Visible);
			form.Click(form.Ok);
			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal(new[] { "acquire:True:True", "accept", "accept", "release" }, form.Calls);
		}

		[Fact]
		public void MsgLogPassesMessagesOnceInitialized()
		{
			Sink sink = new Sink();
			// MsgLog is static, so the test starts from no sink, and "dropped" is posted nowhere.
			MsgLog.Initialize(null);
			MsgLog.LogWarningMessage("dropped");
			MsgLog.Initialize(sink);
			MsgLog.LogWarningMessage("w");
			MsgLog.LogMessage("Environment", MsgLog.msgTypeOperationalAlarm, "alarm", 0);
			// Detaching the sink keeps it from receiving messages from later tests.
			MsgLog.Initialize(null);
			// A warning arrives as type 16 and an operational alarm as type 8.
			Assert.Equal(new[] { "16:w", "8:alarm" }, sink.Messages);
		}
	}
}
