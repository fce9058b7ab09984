using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DbCommon;
using SystemFramework;
using Xunit;

namespace CommonForms.Tests
{
	/// <summary>
	/// Shared by every test class that touches the database: [Collection("Database")]. Reset() reloads examples/sample.sql.
	/// </summary>
	public class DbFixture
	{
		public clsDbCommon Db=new clsDbCommon();

		public DbFixture()
		{
			Global.UserID=1;
			Global.SecurityLevel=1;
			Global.CompanyCode="01";
		}

		public void Reset()
		{
			string dir=AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir,"examples/sample.sql")))
				dir=Path.GetDirectoryName(dir.TrimEnd('/'));
			Assert.NotEqual(-1,Db.ExecuteNonQuery(File.ReadAllText(Path.Combine(dir,"examples/sample.sql"))));
			Global.UserID=1;
		}

		public object Scalar(string sql)
		{
			return Db.GetCachedDataset(sql).Tables[0].Rows[0][0];
		}

		public int Count(string sql)
		{
			return Convert.ToInt32(Scalar(sql));
		}

		public DataRow LastLog()
		{
			return Db.GetCachedDataset("select * from systemlogs order by id desc limit 1").Tables[0].Rows[0];
		}

		public static SystemFramework.Dictionary.Dictionary Texts=new SystemFramework.Dictionary.Dictionary(System.Reflection.Assembly.LoadFrom(Global.ResourceDll),"sc");

		/// <summary>
		/// The tags of the form's enabled toolbar buttons, separators left out.
		/// </summary>
		public static string[] EnabledTags(Form form)
		{
			return ((ToolBar)form.Controls.Find("toolBar1",true)[0]).Buttons.Cast<ToolBarButton>().Where(b=>b.Enabled && b.Tag!=null).Select(b=>(string)b.Tag).ToArray();
		}

		/// <summary>
		/// Runs action; every message box it shows (Mono's MessageBoxForm) is answered with the given button. Returns their messages.
		/// </summary>
		public static List<string> Answer(DialogResult answer,Action action)
		{
			List<string> messages=new List<string>();
			Timer timer=new Timer();
			timer.Interval=100;
			timer.Tick+=delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (f.GetType().Name!="MessageBoxForm" || !f.Visible)
						continue;
					messages.Add((string)f.GetType().GetField("msgbox_text",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(f));
					f.DialogResult=answer;
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Dispose(); }
			return messages;
		}
	}

	[CollectionDefinition("Database")]
	public class DatabaseCollection : ICollectionFixture<DbFixture>
	{
	}
}
