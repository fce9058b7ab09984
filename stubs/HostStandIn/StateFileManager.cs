// Stand-in for the host's state file manager (IStateFileManager): setting files of parameter values,
// the user's in <data>/Settings and the factory defaults in <data>/Factory, <data> being the
// integrator's ApplicationDataRootCatalog. As an IParameterProvider it tells the dialogs the file
// extension and the two folders (relative to <data>).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Lornevia.CommonAndInterfaces.Interop.ComponentManagement;
using Lornevia.CommonAndInterfaces.Interop.Parameter;
using Lornevia.CommonAndInterfaces.Interop.StateManager;

namespace HostStandIn
{
	public class StateFileManager : IStateFileManager, IParameterProvider
	{
		public const string FactoryDefaults = "Lornevia Factory Defaults";

		private ParameterServer server;
		private IInstallationInfo2 installation;
		private Dictionary<string, object> settings = new Dictionary<string, object>();

		public StateFileManager(ParameterServer server, IInstallationInfo2 installation)
		{
			this.server = server;
			this.installation = installation;
			settings["SettingFileExt"] = ".set";
			settings["SettingFileDir"] = "Settings";
			settings["FactoryFileDir"] = "Factory";
		}

		public object GetParameter(string name)
		{
			return settings[name];
		}

		public void SetParameter(string name, object value)
		{
			settings[name] = value;
		}

		private string Folder(string setting)
		{
			return Path.Combine(installation.ApplicationDataRootCatalog, (string)settings[setting]);
		}

		private string[] StateFiles(string folder)
		{
			if (!Directory.Exists(folder))
			{
				return new string[0];
			}
			string[] files = Directory.GetFiles(folder, "*" + settings["SettingFileExt"]);
			for (int i = 0; i < files.Length; i++)
			{
				files[i] = Path.GetFileName(files[i]);
			}
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			return files;
		}

		/// <summary>
		/// The file names in the user folder; the factory defaults file there is handed out by its
		/// state name, which the dialog lists among the factory defaults.
		/// </summary>
		public void EnumListOfUserStates(ref object enumerator)
		{
			string[] files = StateFiles(Folder("SettingFileDir"));
			for (int i = 0; i < files.Length; i++)
			{
				if (files[i] == FactoryDefaults + settings["SettingFileExt"])
				{
					files[i] = FactoryDefaults;
				}
			}
			enumerator = new StringEnumerator(files);
		}

		public void EnumListOfDefaultStates(ref object enumerator)
		{
			enumerator = new StringEnumerator(StateFiles(Folder("FactoryFileDir")));
		}

		/// <summary>
		/// Sets every value of the file (looked for in the user folder, then the factory folder) on
		/// the parameter server, which tells the subscribers.
		/// </summary>
		public void ActivateState(string stateFileName, bool save, object parameters, bool notify)
		{
			string path = Path.Combine(Folder("SettingFileDir"), stateFileName);
			if (!File.Exists(path))
			{
				path = Path.Combine(Folder("FactoryFileDir"), stateFileName);
			}
			foreach (string[] fields in ParameterServer.ReadFields(path))
			{
				int result;
				server.SetParameter_r(fields[0].Trim(), ParameterServer.ParseValue(fields[1].Trim(), fields[2]), out result);
			}
		}

		/// <summary>
		/// Writes the server's current values, name|type|value a line, to the file in the user folder.
		/// </summary>
		public void SaveCurrentStateAs(string stateFileName, int changeType)
		{
			List<string> lines = new List<string>();
			foreach (string name in server.Names)
			{
				object value;
				int result;
				server.GetParameter_r(name, out value, out result);
				if (result == 0)
				{
					lines.Add(name + "|" + FormatValue(value));
				}
			}
			Directory.CreateDirectory(Folder("SettingFileDir"));
			File.WriteAllLines(Path.Combine(Folder("SettingFileDir"), stateFileName), lines.ToArray());
		}

		private static string FormatValue(object value)
		{
			if (value is int)
			{
				return "int|" + ((int)value).ToString(CultureInfo.InvariantCulture);
			}
			if (value is double)
			{
				return "double|" + ((double)value).ToString("R", CultureInfo.InvariantCulture);
			}
			if (value is double[])
			{
				return "double[]|" + string.Join(" ", Array.ConvertAll((double[])value, d => d.ToString("R", CultureInfo.InvariantCulture)));
			}
			return "string|" + value;
		}

		/// <summary>
		/// The IEnumString the dialogs walk with ComEnumString.
		/// </summary>
		private class StringEnumerator : IEnumString
		{
			private string[] items;
			private int position = 0;

			public StringEnumerator(string[] items)
			{
				this.items = items;
			}

			/// <summary>
			/// Returns 0 (S_OK) when celt strings were fetched, 1 (S_FALSE) when the list ran out.
			/// </summary>
			public int Next(int celt, string[] rgelt, IntPtr pceltFetched)
			{
				int fetched = 0;
				while (fetched < celt && position < items.Length)
				{
					rgelt[fetched++] = items[position++];
				}
				if (pceltFetched != IntPtr.Zero)
				{
					Marshal.WriteInt32(pceltFetched, fetched);
				}
				return fetched == celt ? 0 : 1;
			}

			public int Skip(int celt)
			{
				int skipped = Math.Min(celt, items.Length - position);
				position += skipped;
				return skipped == celt ? 0 : 1;
			}

			public void Reset()
			{
				position = 0;
			}

			public void Clone(out IEnumString ppenum)
			{
				StringEnumerator clone = new StringEnumerator(items);
				clone.position = position;
				ppenum = clone;
			}
		}
	}
}
