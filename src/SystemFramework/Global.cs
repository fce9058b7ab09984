using System;
using System.IO;

namespace SystemFramework
{
	/// <summary>
	/// Settings of the running program, shared by every screen.
	/// </summary>
	public class Global
	{
		// The texts assembly is built into bin/ beside CommonForms.dll.
		public static string ResourceDll=Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"SystemFramework.Language.dll");
		public static string LanguageTag="sc";
		public static int SecurityLevel=0;
		public static string CompanyCode="";
		public static int UserID=0;
	}
}
