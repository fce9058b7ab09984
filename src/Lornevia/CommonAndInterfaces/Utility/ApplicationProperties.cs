using System;
using System.IO;

namespace Lornevia.CommonAndInterfaces.Utility
{
	public static class ApplicationProperties
	{
		/// <summary>
		/// The folder above the bin folder that holds this assembly.
		/// </summary>
		public static string ApplicationRootPath
		{
			get
			{
				return Path.GetDirectoryName(Path.GetDirectoryName(typeof(ApplicationProperties).Assembly.Location));
			}
		}
	}
}
