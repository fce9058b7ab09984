using System;
using System.Reflection;
using System.Resources;

namespace SystemFramework.Dictionary
{
	/// <summary>
	/// The texts of one language, read from the resource "language.resources" of the texts assembly.
	/// </summary>
	public class Dictionary
	{
		private ResourceManager rm;

		public Dictionary(Assembly asm,string language)
		{
			rm=new ResourceManager(language,asm);
		}

		public string this[string key]
		{
			get{return rm.GetString(key);}
		}
	}
}
