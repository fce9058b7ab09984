using System;
using System.Collections.Generic;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;

namespace Lornevia.Tests
{
	/// <summary>
	/// The smallest parameter server the proxies need: values, attributes, subscriptions.
	/// </summary>
	public class FakeParameterServer : IParameterServer, IServiceProvider
	{
		public Dictionary<string, object> Values = new Dictionary<string, object>();
		public Dictionary<string, object> Attributes = new Dictionary<string, object>();
		public int Sets = 0;
		private Dictionary<int, KeyValuePair<string, IParameterSubscriber2>> subscribers = new Dictionary<int, KeyValuePair<string, IParameterSubscriber2>>();
		private int nextCookie = 1;

		public void GetParameter_r(string name, out object value, out int result)
		{
			result = Values.TryGetValue(name, out value) ? 0 : -5;
		}

		public void SetParameter_r(string name, object value, out int result)
		{
			Sets++;
			Values[name] = value;
			result = 0;
			foreach (KeyValuePair<int, KeyValuePair<string, IParameterSubscriber2>> s in new List<KeyValuePair<int, KeyValuePair<string, IParameterSubscriber2>>>(subscribers))
			{
				if (s.Value.Key == name)
				{
					s.Value.Value.NotifyValueChanged(s.Key, value, 0, null);
				}
			}
		}

		public void GetParameterAttribute_r(string name, string attributeName, out object attribute, out int result)
		{
			result = Attributes.TryGetValue(name + "#" + attributeName, out attribute) ? 0 : -5;
		}

		public void SubscribeEx1_r(string name, object callback, out int cookie, out object value, out int result)
		{
			cookie = nextCookie++;
			subscribers[cookie] = new KeyValuePair<string, IParameterSubscriber2>(name, (IParameterSubscriber2)callback);
			GetParameter_r(name, out value, out result);
		}

		public void CloseSubscriptionEx_r(string name, int cookie, out int result)
		{
			result = subscribers.Remove(cookie) ? 0 : -1;
		}

		public object GetService(Type serviceType)
		{
			return serviceType.IsInstanceOfType(this) ? this : null;
		}
	}
}
