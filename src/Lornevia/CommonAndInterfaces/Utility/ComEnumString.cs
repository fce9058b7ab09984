using System;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

namespace Lornevia.CommonAndInterfaces.Utility
{
	/// <summary>
	/// Walks the strings of an IEnumString handed out by a host service.
	/// </summary>
	public class ComEnumString : IEnumerable
	{
		private IEnumString enumerator;

		public ComEnumString(object enumerator)
		{
			this.enumerator = enumerator as IEnumString;
		}

		/// <summary>
		/// False when the object given is not an IEnumString, e.g. null.
		/// </summary>
		public bool IsOK()
		{
			return enumerator != null;
		}

		public IEnumerator GetEnumerator()
		{
			string[] item = new string[1];
			enumerator.Reset();
			// Next returns 0 (S_OK) while it fetched a string.
			while (enumerator.Next(1, item, IntPtr.Zero) == 0)
			{
				yield return item[0];
			}
		}
	}
}
