/*
 * Checks that PrintingForm loads a report into its Crystal Reports viewer from a form id, an id
 * list, SQL text or a DataTable, and checks the codes LoadForm returns. Viewer reads the private
 * viewer field by reflection, and Rows takes the single ListView inside it, which holds one item
 * per shown row. Ids reads the ids of sample_report_view in order so the tests use real records.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using Npgsql;
using Xunit;

namespace CommonForms.Tests
{
	[Collection("Database")]
	public class PrintingFormTests
	{
		private DbFixture db;
		private PrintingForm form=new PrintingForm();

		public PrintingFormTests(DbFixture fixture)
		{
			db=fixture;
		}

		private CrystalReportViewer Viewer
		{
			// Reflection is used because the viewer field is non-public; the field name must match
			// PrintingForm's field exactly.
			get { return (CrystalReportViewer)typeof(PrintingForm).GetField("crystalReportViewer1",BindingFlags.NonPublic|BindingFlags.Instance).GetValue(form); }
		}

		private ListView.ListViewItemCollection Rows
		{
			get { return Viewer.Controls.OfType<ListView>().Single().Items; }
		}

		private int[] Ids()
		{
			return db.Db.GetCachedDataset("select id from sample_report_view order by id").Tables[0].Rows.Cast<DataRow>().Select(r => (int)r[0]).ToArray();
		}

		[Fact]
		public void E7_ShowsTheReportViewRowsOfOneForm()
		{
			int id=Ids()[0];
			// The first argument is the report id, and 0 means the load succeeded.
			Assert.Equal(0,form.LoadForm(1,id));
			Assert.Equal("Reports.SampleReport",Viewer.ReportSource.GetType().FullName);
			Assert.Equal(1,Rows.Count);
			Assert.Equal(id.ToString(),Rows[0].Text);
		}

		[Fact]
		public void IdListShowsEveryForm()
		{
			int[] ids=Ids();
			Assert.Equal(0,form.LoadForm(1,ids));
			Assert.Equal(ids.Select(i => i.ToString()),Rows.Cast<ListViewItem>().Select(r => r.Text));
		}

		[Fact]
		public void SqlAndTableAreShownAsGiven()
		{
			Assert.Equal(0,form.LoadForm(1,"select formno from sample_orders order by id"));
			Assert.Equal(db.Scalar("select formno from sample_orders order by id"),Rows[0].Text);
			DataTable dt=new DataTable();
			dt.Columns.Add("name");
			dt.Rows.Add("given");
			Assert.Equal(0,form.LoadForm(1,dt));
			Assert.Equal("given",Rows.Cast<ListViewItem>().Single().Text);
		}

		[Fact]
		public void ParasFillThePageHeader()
		{
			// The on-conflict clause keeps the insert from failing when row 6005 already exists.
			db.Db.ExecuteNonQuery("insert into systemreports(id,templatename,papername,reportview) values (@id,'SampleReport','','sample_report_view') on conflict (id) do nothing",new NpgsqlParameter("id",6005));
			Assert.Equal(0,form.LoadForm(6005,Ids()[0],new string[] {"2024-03-01","2024-03-31"}));
			// The strings passed after the id fill txtBDate and txtEDate in this section, in that
			// order.
			Section header=((ReportClass)Viewer.ReportSource).ReportDefinition.Sections[1];
			Assert.Equal("2024-03-01",header.ReportObjects["txtBDate"].Text);
			Assert.Equal("2024-03-31",header.ReportObjects["txtEDate"].Text);
			db.Db.ExecuteNonQuery("delete from systemreports where id=@id",new NpgsqlParameter("id",6005));
		}

		[Fact]
		public void UnknownReportIsMinusOneAndBadSqlMinusTwo()
		{
			// An unknown report id gives -1, and SQL that fails gives -2.
			Assert.Equal(-1,form.LoadForm(999,1));
			Assert.Equal(-2,form.LoadForm(1,"select * from no_such_table"));
		}
	}
}
