using System;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Utility.Logging;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
	/// <summary>
	/// Local view of one server parameter, named DataSource + "/" + Path on Server.
	/// A SetValue is held as a local change until AcceptChanges writes it, RejectChanges drops it
	/// or a value from the server replaces it.
	/// </summary>
	public class ParameterProxy : IParameterSubscriber2
	{
		/// <summary>
		/// PollReply: the value read by a poll, or handed over when subscribing. RemoteAccept: a
		/// change stored on the server. REMOVE: the parameter was removed. Timeout: the server gave
		/// no value. LocalChange: a SetValue that altered the value, not yet on the server.
		/// </summary>
		public enum ChangeType
		{
			PollReply,
			RemoteAccept,
			REMOVE,
			Timeout,
			LocalChange
		}

		public class ValueChangeEventArgs : EventArgs
		{
			public object parameterValue;
			public ChangeType changeType;
			public ParameterAttributeCollection Attributes;

			public ValueChangeEventArgs(object parameterValue, ChangeType changeType, ParameterAttributeCollection attributes)
			{
				this.parameterValue = parameterValue;
				this.changeType = changeType;
				this.Attributes = attributes;
			}
		}

		public class AttributeChangeEventArgs : EventArgs
		{
			public string attributeName;
			public object attributeValue;

			public AttributeChangeEventArgs(string attributeName, object attributeValue)
			{
				this.attributeName = attributeName;
				this.attributeValue = attributeValue;
			}
		}

		public delegate void ValueChangeEventHandler(object sender, ValueChangeEventArgs args);
		public delegate void AttributeChangeEventHandler(object sender, AttributeChangeEventArgs args);

		public event ValueChangeEventHandler ValueChangeEvent;
		public event AttributeChangeEventHandler AttributeChangeEvent;
		/// <summary>
		/// Raised when HasChanged turns true or false.
		/// </summary>
		public event EventHandler StateChanged;

		private string path;
		private object server;
		private string dataSource;
		// Last value known from the server, and the local change waiting for AcceptChanges.
		private object serverValue = null;
		private object localValue = null;
		private bool hasLocalValue = false;
		private int cookie;
		private bool subscribed = false;

		public ParameterProxy()
		{
		}

		public ParameterProxy(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// Sets the relative path and returns this proxy, to be added to a ParameterProxySet.
		/// </summary>
		public ParameterProxy Initialize(string path)
		{
			this.path = path;
			return this;
		}

		public string Path
		{
			get { return path; }
			set { path = value; }
		}

		/// <summary>
		/// The parameter server (an IParameterServer).
		/// </summary>
		public object Server
		{
			get { return server; }
			set { server = value; }
		}

		/// <summary>
		/// The prefix of the path on the server, e.g. "Local".
		/// </summary>
		public string DataSource
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		private string FullName
		{
			get { return dataSource + "/" + path; }
		}

		private IParameterServer ParameterServer
		{
			get { return server as IParameterServer; }
		}

		/// <summary>
		/// The local change if there is one, else the server's value.
		/// </summary>
		protected object Value
		{
			get { return hasLocalValue ? localValue : serverValue; }
		}

		protected void SetLocalValue(object value)
		{
			bool changed = HasChanged();
			localValue = value;
			hasLocalValue = true;
			SignalState(changed);
		}

		/// <summary>
		/// Holds the value as a local change and, when that alters the value, reports it at once as
		/// LocalChange, so values derived from it follow before AcceptChanges.
		/// </summary>
		protected void SetLocalValueAndReport(object value)
		{
			bool altered = !object.Equals(Value, value);
			SetLocalValue(value);
			if (altered)
			{
				OnValueChange(new ValueChangeEventArgs(value, ChangeType.LocalChange, new ParameterAttributeCollection(ParameterServer, FullName)));
			}
		}

		/// <summary>
		/// True while a local change differs from the server's value.
		/// </summary>
		public bool HasChanged()
		{
			return hasLocalValue && !object.Equals(localValue, serverValue);
		}

		/// <summary>
		/// Writes a differing local change to the server; an equal one is just dropped.
		/// </summary>
		public void AcceptChanges()
		{
			bool changed = HasChanged();
			object value = localValue;
			hasLocalValue = false;
			localValue = null;
			if (changed)
			{
				int result;
				ParameterServer.SetParameter_r(FullName, value, out result);
				if (result < 0)
				{
					MsgLog.LogDebugMessage("Set " + FullName + " failed, returned " + result.ToString());
				}
				else
				{
					serverValue = value;
				}
				SignalState(true);
			}
		}

		public void RejectChanges()
		{
			bool changed = HasChanged();
			hasLocalValue = false;
			localValue = null;
			SignalState(changed);
		}

		/// <summary>
		/// Reads the server's value and reports it as PollReply (Timeout when the server has none).
		/// </summary>
		public void PollValue()
		{
			object value;
			int result;
			ParameterServer.GetParameter_r(FullName, out value, out result);
			Receive(value, result < 0 ? ChangeType.Timeout : ChangeType.PollReply);
		}

		/// <summary>
		/// Reports the current value as PollReply, then each change as RemoteAccept.
		/// </summary>
		internal void Subscribe()
		{
			object value;
			int result;
			ParameterServer.SubscribeEx1_r(FullName, this, out cookie, out value, out result);
			subscribed = (result >= 0);
			Receive(value, subscribed ? ChangeType.PollReply : ChangeType.Timeout);
		}

		internal void Unsubscribe()
		{
			if (subscribed)
			{
				int result;
				subscribed = false;
				ParameterServer.CloseSubscriptionEx_r(FullName, cookie, out result);
			}
		}

		/// <summary>
		/// Raises ValueChangeEvent; GUI parameters also show the value in their control.
		/// </summary>
		protected virtual void OnValueChange(ValueChangeEventArgs args)
		{
			if (ValueChangeEvent != null)
			{
				ValueChangeEvent(this, args);
			}
		}

		private void Receive(object value, ChangeType changeType)
		{
			if (changeType == ChangeType.Timeout)
			{
				value = null;
			}
			else
			{
				// A value from the server replaces a local change.
				bool changed = HasChanged();
				serverValue = value;
				hasLocalValue = false;
				localValue = null;
				SignalState(changed);
			}
			OnValueChange(new ValueChangeEventArgs(value, changeType, new ParameterAttributeCollection(ParameterServer, FullName)));
		}

		private void SignalState(bool changedBefore)
		{
			if (changedBefore != HasChanged() && StateChanged != null)
			{
				StateChanged(this, EventArgs.Empty);
			}
		}

		#region IParameterSubscriber2 Members

		void IParameterSubscriber2.NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam)
		{
			Receive(vPar, vPar == null ? ChangeType.REMOVE : ChangeType.RemoteAccept);
		}

		void IParameterSubscriber2.NotifyAttributeChanged(int lCookie, string bstrAttribName, object vAttribValue, object pIUnkParam)
		{
			if (AttributeChangeEvent != null)
			{
				AttributeChangeEvent(this, new AttributeChangeEventArgs(bstrAttribName, vAttribValue));
			}
		}

		#endregion
	}
}
