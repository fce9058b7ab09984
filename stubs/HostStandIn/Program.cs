// Stand-in for the host program's start.
// Usage: mono bin/HostStandIn.exe TypeName[:extra[:mode]] ...
//   TypeName  full name of a dialog type in bin/CommonForms.dll,
//             e.g. Lornevia.FormsAndControls.CommonForms.SynchronizeForm
//   extra     an integer handed over as parameters[2] (MessageLogForm: the message type of the tab
//             to show: 2 errors, 4 system alarms, 8 operational alarms, 16 warnings, 32 information)
//   mode      the Activate mode (0 modal, the default; MessageLogForm shows itself modeless for nonzero)
// The dialogs are opened one after another in the same process.
using System;
using Lornevia.CommonAndInterfaces.Utility;

namespace HostStandIn
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Host host = new Host(ApplicationProperties.ApplicationRootPath);
			foreach (string arg in args)
			{
				string[] fields = arg.Split(':');
				object extra = fields.Length > 1 ? (object)int.Parse(fields[1]) : null;
				int mode = fields.Length > 2 ? int.Parse(fields[2]) : 0;
				Console.WriteLine(fields[0] + " returned " + host.Open(fields[0], extra, mode));
			}
		}
	}
}
