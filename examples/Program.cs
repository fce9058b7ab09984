/*
 * The console entry point sets the Global user, security level and company. It then runs the demo
 * screen chosen by args[0] and exits with 0 on success, 1 when the report cannot load, and 2 after
 * printing usage for a missing or unknown argument. NextID and Save are helpers that both editors
 * use for navigation and for inserting or updating.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CommonForms;
using DbCommon;
using SystemFramework;

namespace CommonFormsExample
{
	/// <summary>
	/// Opens the screen named by the first argument: editor | formeditor | query [saved] | printing | wait.
	/// </summary>
	public class Program
	{
		public const int ItemsObjectID=1;
		public const int OrdersObjectID=2;
		public const int OrdersReportID=1;

		/// <summary>
		/// All four rights are granted.
		/// </summary>
		public static UserPermissions FullPermissions()
		{
			UserPermissions p=new UserPermissions();
			p.IsAddable=true;
			p.IsEditable=true;
			p.IsDeleteable=true;
			p.IsCheckable=true;
			return p;
		}

		[STAThread]
		public static int Main(string[] args)
		{
			// The globals are set before any form, because OrderEditor reads Global.UserID when
			// checking orders.
			Global.UserID=1;
			Global.SecurityLevel=1;
			Global.CompanyCode="01";
			Application.EnableVisualStyles();
			// With no argument the screen is "", which falls through to usage.
			string screen=args.Length>0?args[0]:"";
			clsDbCommon db=new clsDbCommon();
			switch (screen)
			{
				case "editor":
					ItemEditor editor=new ItemEditor();
					// The editor starts on the first row (direction 0), or on id 0 when the table
					// is empty.
					editor.LoadForm(0,ItemsObjectID,OrdersReportID,NextID(db,"sample_items",0,0),FullPermissions(),1);
					Application.Run(editor);
					return 0;
				case "formeditor":
					OrderEditor orders=new OrderEditor();
					orders.FormsObjectID=OrdersObjectID;
					orders.ModuleID=2;
					orders.LoadForm(0,NextID(db,"sample_orders",0,0),OrdersReportID,FullPermissions());
					Application.Run(orders);
					return 0;
				case "query":
					string saved=args.Length>1?args[1]:"";
					// saved is passed by reference, so its printed value is whatever Query left in
					// it.
					string condition=new Query().LoadForm(OrdersObjectID,ref saved);
					Console.WriteLine("condition: "+condition);
					Console.WriteLine("saved: "+saved);
					return 0;
				case "printing":
					DataSet ds=db.GetCachedDataset("select id from sample_orders order by id");
					// All order ids are collected in ascending order for one report.
					int[] ids=new int[ds.Tables[0].Rows.Count];
					for (int i=0;i<ids.Length;i++)
						ids[i]=(int)ds.Tables[0].Rows[i][0];
					PrintingForm printing=new PrintingForm();
					int result=printing.LoadForm(OrdersReportID,ids);
					Console.WriteLine("LoadForm: "+result);
					if (result!=0)
						return 1;
					Application.Run(printing);
					return 0;
				case "wait":
					Wait wait=new Wait();
					wait.LoadForm();
					Application.Run(wait);
					return 0;
			}
			Console.Error.WriteLine("usage: CommonFormsExample editor|formeditor|query [saved]|printing|wait");
			return 2;
		}

		/// <summary>
		/// The id of table's first (0), previous (1), next (2) or last (3) row from id, or 0 when there is none.
		/// </summary>
		public static int NextID(clsDbCommon db,string table,int id,int direction)
		{
			// direction indexes this array: 0 min, 1 nearest below id, 2 nearest above id, 3 max.
			// With ids 3, 7, 9 and id 7 this gives 3, 3, 9, 9. A direction outside 0..3 throws
			// IndexOutOfRangeException.
			string[] sqls={"select min(id) from "+table,"select max(id) from "+table+" where id<@id",
				"select min(id) from "+table+" where id>@id","select max(id) from "+table};
			DataSet ds=db.GetCachedDataset(sqls[direction],new Npgsql.NpgsqlParameter("id",id));
			// min and max over no rows still give one NULL row, so "none" maps to 0, the same
			// value as a failed query.
			if (ds==null || ds.Tables[0].Rows[0][0]==DBNull.Value)
				return 0;
			return (int)ds.Tables[0].Rows[0][0];
		}

		/// <summary>
		/// Runs insertSql (returning the new id) when adding, else updateSql on row id; gives the row's id, or 0 when it fails.
		/// </summary>
		public static int Save(clsDbCommon db,bool adding,string insertSql,string updateSql,int id,params Npgsql.NpgsqlParameter[] paras)
		{
			// An update counts as done only when exactly one row changed; 0 rows or -1 (error)
			// give 0.
			if (!adding)
				return db.ExecuteNonQuery(updateSql,paras)==1?id:0;
			// The insert runs as a query so that its RETURNING id comes back as the first cell.
			DataSet ds=db.GetCachedDataset(insertSql,paras);
			return ds==null?0:(int)ds.Tables[0].Rows[0][0];
		}
	}
}
