// Stand-in for the host's parameter server (IParameterServer / IParameterServerDN): named values with
// attributes such as ValueList, loaded from parameters.txt, and subscriptions told of every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;

namespace HostStandIn
{
	public class ParameterServer : IParameterServerDN
	{
		public const int OK = 0;
		public const int NotFound = -1;

		private class Parameter
		{
			public object Value;
			public Dictionary<string, object> Attributes = new Dictionary<string, object>();
			public Dictionary<int, IParameterSubscriber2> Subscribers = new Dictionary<int, IParameterSubscriber2>();
		}

		private Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();
		private int lastCookie = 0;

		/// <summary>
		/// Reads one parameter a line: name|type|value[|attribute=value ...]; type is string, int,
		/// double or double[] (numbers separated by blanks). Lines starting with # are comments.
		/// </summary>
		public void Load(string fileName)
		{
			foreach (string[] fields in ReadFields(fileName))
			{
				Parameter p = new Parameter();
				p.Value = ParseValue(fields[1].Trim(), fields[2]);
				for (int i = 3; i < fields.Length; i++)
				{
					int eq = fields[i].IndexOf('=');
					p.Attributes[fields[i].Substring(0, eq)] = fields[i].Substring(eq + 1);
				}
				parameters[fields[0].Trim()] = p;
			}
		}

		/// <summary>
		/// The lines of a parameter file split at '|', blank and comment lines left out.
		/// </summary>
		internal static IEnumerable<string[]> ReadFields(string fileName)
		{
			foreach (string line in File.ReadAllLines(fileName))
			{
				if (line.Trim().Length > 0 && !line.StartsWith("#"))
				{
					yield return line.Split('|');
				}
			}
		}

		/// <summary>
		/// The names of all parameters the server holds.
		/// </summary>
		public List<string> Names
		{
			get
			{
				lock (parameters)
				{
					return new List<string>(parameters.Keys);
				}
			}
		}

		internal static object ParseValue(string type, string text)
		{
			switch (type)
			{
				case "int":
					return int.Parse(text, CultureInfo.InvariantCulture);
				case "double":
					return double.Parse(text, CultureInfo.InvariantCulture);
				case "double[]":
					string[] items = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					return Array.ConvertAll(items, s => double.Parse(s, CultureInfo.InvariantCulture));
				default:
					return text;
			}
		}

		public void GetParameter_r(string parameterName, out object parameterValue, out int result)
		{
			lock (parameters)
			{
				Parameter p;
				parameterValue = parameters.TryGetValue(parameterName, out p) ? p.Value : null;
				result = p != null ? OK : NotFound;
			}
		}

		/// <summary>
		/// Stores the value (a new name makes a new parameter) and tells every subscriber.
		/// </summary>
		public void SetParameter_r(string parameterName, object parameterValue, out int result)
		{
			List<KeyValuePair<int, IParameterSubscriber2>> subscribers;
			lock (parameters)
			{
				Parameter p;
				if (!parameters.TryGetValue(parameterName, out p))
				{
					p = new Parameter();
					parameters[parameterName] = p;
				}
				p.Value = parameterValue;
				subscribers = new List<KeyValuePair<int, IParameterSubscriber2>>(p.Subscribers);
			}
			ulong time = (ulong)DateTime.UtcNow.ToFileTimeUtc();
			foreach (KeyValuePair<int, IParameterSubscriber2> s in subscribers)
			{
				s.Value.NotifyValueChanged(s.Key, parameterValue, time, null);
			}
			result = OK;
		}

		public void SetParameterNC_r(string parameterName, object parameterValue, ref int result)
		{
			SetParameter_r(parameterName, parameterValue, out result);
		}

		public void GetParameterAttribute_r(string parameterName, string attributeName, out object attribute, out int result)
		{
			lock (parameters)
			{
				Parameter p;
				attribute = null;
				result = parameters.TryGetValue(parameterName, out p) && p.Attributes.TryGetValue(attributeName, out attribute) ? OK : NotFound;
			}
		}

		public void SubscribeEx1_r(string parameterName, object notificationCallback, out int cookie, out object parameterValue, out int result)
		{
			lock (parameters)
			{
				Parameter p;
				cookie = 0;
				parameterValue = null;
				result = NotFound;
				if (parameters.TryGetValue(parameterName, out p))
				{
					cookie = ++lastCookie;
					p.Subscribers[cookie] = (IParameterSubscriber2)notificationCallback;
					parameterValue = p.Value;
					result = OK;
				}
			}
		}

		public void CloseSubscriptionEx_r(string parameterName, int cookie, out int result)
		{
			lock (parameters)
			{
				Parameter p;
				result = parameters.TryGetValue(parameterName, out p) && p.Subscribers.Remove(cookie) ? OK : NotFound;
			}
		}
	}
}
