using System;
using System.Collections.Generic;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Utility.Logging;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
	/// <summary>
	/// Proxies that are subscribed, polled and committed together. Their paths are relative to the
	/// prefix given to Subscribe or PollValues.
	/// </summary>
	public class ParameterProxySet
	{
		public delegate void StateChangeEventHandler(object sender, EventArgs args);

		/// <summary>
		/// Raised when a proxy's change state turns, and by SetStr and AcceptChanges.
		/// </summary>
		public event StateChangeEventHandler StateChanged;

		private object server;
		private string dataSource;
		private List<ParameterProxy> parameters = new List<ParameterProxy>();
		// Values given to SetStr, by relative path, waiting for AcceptChanges.
		private Dictionary<string, string> pendingStrings = new Dictionary<string, string>();

		public ParameterProxySet(object server)
		{
			this.server = server;
		}

		public List<ParameterProxy> Parameters
		{
			get
			{
				return parameters;
			}
		}

		public void Add(ParameterProxy parameter)
		{
			parameter.Server = server;
			parameter.StateChanged += new EventHandler(parameter_StateChanged);
			parameters.Add(parameter);
		}

		public void Subscribe(string prefix)
		{
			dataSource = prefix;
			foreach (ParameterProxy parameter in parameters)
			{
				parameter.DataSource = prefix;
				parameter.Subscribe();
			}
		}

		public void Unsubscribe()
		{
			foreach (ParameterProxy parameter in parameters)
			{
				parameter.Unsubscribe();
			}
		}

		public void PollValues(string prefix)
		{
			dataSource = prefix;
			foreach (ParameterProxy parameter in parameters)
			{
				parameter.DataSource = prefix;
				parameter.PollValue();
			}
		}

		public bool HasChanges()
		{
			if (pendingStrings.Count > 0)
			{
				return true;
			}
			foreach (ParameterProxy parameter in parameters)
			{
				if (parameter.HasChanged())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Commits every proxy's change, then writes the SetStr values.
		/// </summary>
		public void AcceptChanges()
		{
			foreach (ParameterProxy parameter in parameters)
			{
				parameter.AcceptChanges();
			}
			if (pendingStrings.Count > 0)
			{
				Dictionary<string, string> strings = pendingStrings;
				pendingStrings = new Dictionary<string, string>();
				foreach (KeyValuePair<string, string> pair in strings)
				{
					int result;
					((IParameterServer)server).SetParameter_r(dataSource + "/" + pair.Key, pair.Value, out result);
					if (result < 0)
					{
						MsgLog.LogDebugMessage("Set " + dataSource + "/" + pair.Key + " failed, returned " + result.ToString());
					}
				}
				OnStateChanged();
			}
		}

		/// <summary>
		/// Sets a string parameter, by path relative to the set's prefix, at the next AcceptChanges.
		/// </summary>
		public void SetStr(string path, string value)
		{
			pendingStrings[path] = value;
			OnStateChanged();
		}

		/// <summary>
		/// Ends the set: subscriptions are closed and the proxies and pending values dropped.
		/// </summary>
		public void Terminate()
		{
			Unsubscribe();
			foreach (ParameterProxy parameter in parameters)
			{
				parameter.StateChanged -= new EventHandler(parameter_StateChanged);
			}
			parameters.Clear();
			pendingStrings.Clear();
		}

		private void parameter_StateChanged(object sender, EventArgs e)
		{
			OnStateChanged();
		}

		private void OnStateChanged()
		{
			if (StateChanged != null)
			{
				StateChanged(this, EventArgs.Empty);
			}
		}
	}
}
