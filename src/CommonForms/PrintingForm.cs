/*
 * Shows a Crystal report in a docked viewer after choosing its template and data at run time. Each
 * LoadForm overload stores a report ID and one data source: a DataTable, an SQL string, a single
 * form ID or several form IDs. Some overloads also store parameter strings, and every overload
 * then calls LoadReport. LoadReport fetches the main table and creates the template named in the
 * systemreports row for that ID from reports.dll. It then applies the stored paper name, binds
 * subreport tables, fills header text objects and hands the document to the viewer. The fields
 * carry state between these steps and are never reset, so values set by an earlier LoadForm call
 * on the same instance stay in effect.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Printing;
using DbCommon;
using SystemFramework;
using SystemFramework.Dictionary;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;


namespace CommonForms
{
	/// <summary>
	/// PrintingForm 的摘要说明。
	/// </summary>
	public partial class PrintingForm : System.Windows.Forms.Form
	{
		private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
		private int reportID=0;
		private int formID=0;
		/// <summary>
		/// Several form IDs for batch printing. When non-null and non-empty, they take precedence
		/// over formID in the queries below.
		/// </summary>
		private int[] FormIDs;
		private string reportSql="";
		/// <summary>
		/// Strings written into the report header by SetReportParas. Which indices are read depends
		/// on ReportID.
		/// </summary>
		private string[] Paras=null;
		/// <summary>
		/// Filled by GetReportTemplate from the systemreports row, so it is only meaningful after
		/// that call. Empty means the template's own paper size is kept.
		/// </summary>
		private string PaperName="";
		/// <summary>
		/// Template assembly located next to the application. It is loaded again on each
		/// GetReportTemplate call.
		/// </summary>
		private string ReportDll=AppDomain.CurrentDomain.BaseDirectory+"\\reports.dll";
		/// <summary>
		/// Caller-supplied main table. When set, it wins over every other data source.
		/// </summary>
		private DataTable DT=null;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Static, so the resource assembly and the dictionary built from it are loaded once per
		/// process when the type is first used.
		/// </summary>
		private static Assembly asm=Assembly.LoadFrom(SystemFramework.Global.ResourceDll);
		private static Dictionary Dictionary = new Dictionary(asm, SystemFramework.Global.LanguageTag);
		public PrintingForm()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		protected int ReportID
		{
			get
			{
				return reportID;
			}
			set
			{
				reportID=value;
			}
		}
		protected int FormID
		{
			get
			{
				return formID;
			}
			set
			{
				formID=value;
			}
		}
		/// <summary>
		/// Joins FormIDs into a comma list for SQL IN clauses, e.g. {3,5,9} gives "3,5,9". A null
		/// or empty array gives "", which the callers treat as "use FormID instead".
		/// </summary>
		protected string strFormIDs
		{
			get
			{
				string outstr="";
				if(FormIDs==null) return "";
				for(int i=0;i<FormIDs.Length;i++)
				{
					if(i==FormIDs.Length-1)
					{ 
						outstr+=FormIDs[i].ToString();
					}
					else
					{
						outstr+=FormIDs[i].ToString()+",";
					}
				}
				return outstr;
			}
		}
		protected string ReportSql
		{
			get
			{
				return reportSql;
			}
			set
			{
				reportSql=value;
			}
		}
		/// <summary>
		/// The overloads differ only in which fields they set. Each returns the LoadReport code: 0
		/// for success, -1 for no template or a viewer failure, -2 for no data.
		/// </summary>
		public int LoadForm(int rptID,int[] formIDs)
		{
			ReportID=rptID;
			FormIDs=formIDs;
			return LoadReport();
		}
		public int LoadForm(int rptID,int formID)
		{
			ReportID=rptID;
			FormID=formID;
			return LoadReport();
		}
		public int LoadForm(int rptID,int formID,string[] paras)
		{
			ReportID=rptID;
			FormID=formID;
			Paras=paras;
			return LoadReport();
		}
		public int LoadForm(int rptID,string rptSql)
		{
			ReportID=rptID;
			ReportSql=rptSql;
			return LoadReport();
		}
		public int LoadForm(int rptID,string rptSql,string[] paras)
		{
			ReportID=rptID;
			ReportSql=rptSql;
			Paras=paras;
			return LoadReport();
		}
		public int LoadForm(int rptID,DataTable dt)
		{
			ReportID=rptID;
			DT=dt;
			return LoadReport();
		}
		public int LoadForm(int rptID,DataTable dt,string[] paras)
		{
			ReportID=rptID;
			DT=dt;
			Paras=paras;
			return LoadReport();
		}
		/// <summary>
		/// Main data is fetched before the template is checked, so its query runs even when the
		/// template is missing. GetReportTemplate must run before the paper step because it is what
		/// fills PaperName.
		/// </summary>
		private int LoadReport() //0成功
		{
			//决断报表数据源
			DataTable dtb=GetReportDataSource();
			ReportClass rptDoc=this.GetReportTemplate() as ReportClass;
			//报表继续设置
			if(rptDoc==null) { return -1;}
			if(dtb==null){ return -2;}
			// Matches the stored name exactly against the default printer's paper list and casts
			// the matching RawKind to the Crystal enum. If nothing matches or enumeration throws,
			// the template's own size is kept.
			if(PaperName!="")
			{
				int paperSize=-1;
				try
				{
					PrinterSettings ps=new PrinterSettings();
					foreach(PaperSize p in ps.PaperSizes)
					{
						if(p.PaperName==PaperName)
						{
							paperSize=p.RawKind;
							break;
						}
					}
				}
				catch{paperSize=-1;}
				if(paperSize!=-1) rptDoc.PrintOptions.PaperSize=(CrystalDecisions.Shared.PaperSize)paperSize;
			}
			
			// Binding failures are reported as -2, the same code as missing data.
			try
			{
				rptDoc.SetDataSource(dtb);
			}
			catch{return -2;}
			
			//子报表的数据源
			if(rptDoc.Subreports.Count>0)
			{
				DataSet sdts=GetSubReportsDataSource();
				if(sdts!=null)
				{
					// Subreports are bound by position: table i goes to subreport i. With two
					// subreports and one table, the second subreport is skipped and keeps whatever
					// data the template holds.
					for(int i=0;i<rptDoc.Subreports.Count;i++)
					{
						if(sdts.Tables.Count<i+1) continue;
						rptDoc.Subreports[i].SetDataSource(sdts.Tables[i]);
					}
				}
			}
			//自定义表头格式
			InitReport(rptDoc.ReportDefinition.Sections[1],rptDoc.ReportDefinition.Sections[4]);
			//报表显示的参数
			if(Paras!=null)
			{
				// Header parameters are only written when an overload with paras was used. Section
				// 1 is the same section passed first to InitReport above.
				SetReportParas(rptDoc.ReportDefinition.Sections[1]);
			}
			
			try
			{
				// Any exception from the viewer on assignment maps to -1.
				this.crystalReportViewer1.ReportSource=rptDoc;
			}
			catch{return -1;}
			return 0;
		}
		
		/// <summary>
		/// Returns subreport tables for the report IDs listed here and null for all others, in
		/// which case LoadReport leaves subreports unbound. Most cases use the IN list when FormIDs
		/// is set and FormID otherwise.
		/// </summary>
		private DataSet GetSubReportsDataSource()
		{
			clsDbCommon dc=new clsDbCommon();
			string sql="";
			switch(ReportID)
			{
					#region 子报表
				case 703:
					if(strFormIDs!="")
					{
						sql="select distinct productno as customername,makingnote from purchase_RequestForm_Report where id in ("+strFormIDs+")";
					}
					else
					{
						sql="select distinct productno as customername,makingnote from purchase_RequestForm_Report where id="+FormID.ToString();
					}
					return dc.GetCachedDataset(sql);
				case 7003:
					if(strFormIDs!="")
					{
						sql="select distinct productno as customername,makingnote from production_JobCommissionForm_Report where id in ("+strFormIDs+")";
					}
					else
					{
						sql="select distinct productno as customername,makingnote from production_JobCommissionForm_Report where id="+FormID.ToString();
					}
					return dc.GetCachedDataset(sql);
					case 7011:
					if(strFormIDs!="")
					{
						// Two statements separated by a semicolon yield two tables. By position,
						// the first subreport gets the BOM lines and the second gets the customer
						// and note columns.
						sql="select formid,materialid,childmaterialid,quantity,materialno,materialname,dbo.trimend(dbo.trimend(convert(nvarchar(50),dosage),'0'),'.') as dosage,dbo.trimend(dbo.trimend(convert(nvarchar(50),unitdosage),'0'),'.') as unitdosage,id from production_BomOfProcessForm where formid in ("+strFormIDs+");select distinct customername,makingnote from production_processform_report where id in ("+strFormIDs+")";
					}
					else
					{
						sql="select formid,materialid,childmaterialid,quantity,materialno,materialname,dbo.trimend(dbo.trimend(convert(nvarchar(50),dosage),'0'),'.') as dosage,dbo.trimend(dbo.trimend(convert(nvarchar(50),unitdosage),'0'),'.') as unitdosage,id from production_BomOfProcessForm where formid="+FormID.ToString()+";select distinct customername,makingnote from production_processform_report where id="+formID.ToString();
					}
					return dc.GetCachedDataset(sql);
					case 7061:
					if(strFormIDs!="")
					{
						sql="select * from production_BomOfCommissionForm where formid in ("+strFormIDs+")";
					}
					else
					{
						sql="select * from production_BomOfCommissionForm where formid="+FormID.ToString();
					}
					return dc.GetCachedDataset(sql);
					case 7905:
					// Reuses the filter from ReportSql: the text from the first "where" up to the
					// first "order". For example, "select * from v where a=1 order by b" gives
					// "where a=1 ". Both words must appear in lowercase and in that order,
					// otherwise Substring throws.
					string wh=ReportSql.Substring(ReportSql.IndexOf("where",0),ReportSql.IndexOf("order",0)-ReportSql.IndexOf("where",0));
					sql="select a.*,b.stockbalance from (select childno,childname,sum(dosage) as dosage from production_BOMOfPC_View "+wh+" group by childno,childname) a left join pbom_materials b on a.childno=b.materialno order by b.materialno";
					return dc.GetCachedDataset(sql);
				case 318:
					// Uses only FormIDs; FormID is not consulted for this report.
					sql="select * from sale_BOMOfShipmentNote_View where formid in ("+strFormIDs+") ";
					return dc.GetCachedDataset(sql);
				case 321:
					// Ignores the form IDs and reads the whole summary view.
					sql="select * from sale_orderchecking_summary";
					return dc.GetCachedDataset(sql);
					
				case 706:
					if(strFormIDs!="")
					{
						sql="select * from sale_cartonmarks_view where id in (select cartonmarkid from purchase_wrapperpo_report where id in ("+strFormIDs+"))";

					}
					else
					{
						sql="select * from sale_cartonmarks_view where id in (select cartonmarkid from purchase_wrapperpo_report where id ="+FormID.ToString()+")";

					}		
					return dc.GetCachedDataset(sql);
					#endregion
			}
			return null;
		}

		/// <summary>
		/// Reads the systemreports row for ReportID, stores its papername, and instantiates the
		/// class "Reports." plus templatename from reports.dll. It returns null when the query
		/// fails or the row is absent, and Assembly.CreateInstance gives null when no such type
		/// exists. LoadReport turns all of these into -1.
		/// </summary>
		private  object GetReportTemplate()
		{
			string sqlCheck="select * from systemreports where id="+ReportID.ToString();
			clsDbCommon dc=new clsDbCommon();
			DataSet rptset=dc.GetCachedDataset(sqlCheck);
			if(rptset==null) return null;
			if(rptset.Tables[0].Rows.Count==0) return null;
			PaperName=rptset.Tables[0].Rows[0]["papername"].ToString();
			Assembly rptAsm=Assembly.LoadFrom(ReportDll);
			return rptAsm.CreateInstance("Reports."+rptset.Tables[0].Rows[0]["templatename"].ToString());
		}

		/// <summary>
		/// Picks the main table in a fixed order: DT, then ReportSql, then FormIDs, then FormID.
		/// The last two read the view name from systemreports.reportview and select the matching
		/// rows by id, e.g. view v with IDs 3,5 gives "select * from v where id in (3,5)". A
		/// missing systemreports row or a failed query yields null, which LoadReport reports as -2.
		/// </summary>
		private DataTable GetReportDataSource()
		{
			string sqlGetRptSource="";
			clsDbCommon dc=new clsDbCommon();
			if(DT!=null) 
			{
				return DT;
			}//直接给定了数据源
			else if(ReportSql!="")
			{
				sqlGetRptSource=this.ReportSql;
			}//由SQL语句给定数据源
			else if(strFormIDs!="") 
			{
				sqlGetRptSource="select reportview from systemreports where id="+ReportID.ToString();
				DataSet dsview=dc.GetCachedDataset(sqlGetRptSource);
				if(dsview==null) return null;
				if(dsview.Tables[0].Rows.Count==0) return null;
				sqlGetRptSource="select * from "+dsview.Tables[0].Rows[0][0].ToString()+" where id in ("+strFormIDs+")";
			}
			else
			{
				sqlGetRptSource="select reportview from systemreports where id="+ReportID.ToString();
				DataSet dsview=dc.GetCachedDataset(sqlGetRptSource);
				if(dsview==null) return null;
				if(dsview.Tables[0].Rows.Count==0) return null;
				sqlGetRptSource="select * from "+dsview.Tables[0].Rows[0][0].ToString()+" where id="+FormID.ToString();
			}
			DataSet ds=dc.GetCachedDataset(sqlGetRptSource);
			if(ds==null) return null;
			return ds.Tables[0];
		}

		#region WinForm设计工具生成的代码 
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintingForm));
			this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
			this.SuspendLayout();
			this.crystalReportViewer1.ActiveViewIndex = -1;
			this.crystalReportViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.crystalReportViewer1.DisplayGroupTree = false;
			this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.crystalReportViewer1.Location = new System.Drawing.Point(0, 0);
			this.crystalReportViewer1.Name = "crystalReportViewer1";
			this.crystalReportViewer1.SelectionFormula = "";
			this.crystalReportViewer1.Size = new System.Drawing.Size(820, 561);
			this.crystalReportViewer1.TabIndex = 0;
			this.crystalReportViewer1.ViewTimeSelectionFormula = "";
			// 
			// PrintingForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(820, 561);
			this.Controls.Add(this.crystalReportViewer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PrintingForm";
			this.ShowInTaskbar = false;
			this.Text = "PrintingForm";
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Writes Paras entries into named text objects of the given section. Each report reads its
		/// own indices, e.g. 3103 reads Paras[4] and Paras[5], so the array must be at least that
		/// long. Report IDs not listed leave the section untouched, and the method is virtual so
		/// derived forms can handle other IDs.
		/// </summary>
		protected virtual void SetReportParas(CrystalDecisions.CrystalReports.Engine.Section S2)
		{
			switch(ReportID)
			{
				case 3101:
					(S2.ReportObjects["txtFormDateS"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtFormDateE"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 3102:
					(S2.ReportObjects["txtShipDateS"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[2];
					(S2.ReportObjects["txtShipDateE"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[3];
					break;
				case 3103:
					(S2.ReportObjects["txtCustomerNO"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[4];
					(S2.ReportObjects["txtCustomerName"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[5];
					break;
				case 3901:
					(S2.ReportObjects["txtShipDateS"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtShipDateE"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
					
				case 3904:
					(S2.ReportObjects["txtShipDateS"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[2];
					(S2.ReportObjects["txtShipDateE"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[3];
					break;
				case 3905:
					(S2.ReportObjects["txtShipDateS"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[2];
					(S2.ReportObjects["txtShipDateE"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[3];
					break;
				case 4001:
					(S2.ReportObjects["txtMaterialNO"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtMaterialName"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 6004:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					(S2.ReportObjects["txtStorehouseName"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[2];
					break;
				case 6005:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 6006:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 6007:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 6008:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 6009:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 6010:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 7906:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					(S2.ReportObjects["txtWorkCenter"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[2];
					break;
				case 7907:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 7908:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 7909:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 7910:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 7911:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 7912:
					(S2.ReportObjects["txtBDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtEDate"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
				case 9001:
					(S2.ReportObjects["txtUserName"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[0];
					(S2.ReportObjects["txtGroupName"] as CrystalDecisions.CrystalReports.Engine.TextObject).Text=Paras[1];
					break;
			}
		}
	}
}
