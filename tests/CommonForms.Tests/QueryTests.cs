using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonFormsExample;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace CommonForms.Tests
{
	/// <summary>
	/// Query on the example's orders object: Order No, Customer (strings), Order Date, Amount, Urgent (bool).
	/// </summary>
	[Collection("Database")]
	public class QueryTests
	{
		private DbFixture db;

		public QueryTests(DbFixture db)
		{
			this.db=db;
		}

		private static T Field<T>(Query q,string name)
		{
			return (T)typeof(Query).GetField(name,BindingFlags.NonPublic|BindingFlags.Instance).GetValue(q);
		}

		// Opens the query on a saved form; once shown, act works on the grid, then the button is clicked.
		private static string Run(ref string saved,Action<GridView,DataGridView> act=null,string button="button1")
		{
			Query q=new Query();
			q.Shown+=delegate
			{
				if (act!=null)
					act(Field<GridView>(q,"gridView1"),(DataGridView)Field<Control>(q,"gridControl1").Controls[0]);
				Field<Button>(q,button).Focus();
				Field<Button>(q,button).PerformClick();
			};
			return q.LoadForm(Program.OrdersObjectID,ref saved);
		}

		[Fact]
		public void E6_RestoresSavedFormAndTurnsEditedRowsIntoCondition()
		{
			string saved="(^Customer^like^Ac^^or|^Urgent^=^Y^)^and|";
			string cond=Run(ref saved,(gv,grid)=>
			{
				Assert.Equal("Urgent",gv.GetRowCellValue(1,gv.Columns[1]));
				Assert.Equal(DBNull.Value,gv.GetRowCellValue(2,gv.Columns[1]));
				// Pick a field in row 2: the list holds the filter keys only, and the operator resets to like.
				gv.SetRowCellValue(2,gv.Columns[2],"=");
				grid.CurrentCell=grid.Rows[2].Cells[1];
				grid.BeginEdit(false);
				ComboBox box=grid.Controls.OfType<ComboBox>().Single(c=>c.Visible);
				Assert.Equal(new object[]{"Order No","Customer","Order Date","Amount","Urgent"},box.Items.Cast<object>().ToArray());
				box.SelectedIndex=3;
				Assert.Equal("like",gv.GetRowCellValue(2,gv.Columns[2]));
				grid.CurrentCell=grid.Rows[2].Cells[2];
				grid.BeginEdit(false);
				grid.Controls.OfType<ComboBox>().Single(c=>c.Visible).Text=">=";
				grid.CurrentCell=grid.Rows[2].Cells[3];
				grid.BeginEdit(false);
				grid.EditingControl.Text="100";
			});
			Assert.Equal("(customer like 'Ac%' or urgent =1) and amount >=100",cond);
			Assert.Equal("(^Customer^like^Ac^^or|^Urgent^=^Y^)^and|^Amount^>=^100^^",saved);
			Assert.Equal(2,db.Count("select count(*) from sample_orders where "+cond));
		}

		[Theory]
		[InlineData("^Order No^=^O'B^^","formno = 'O''B'","^Order No^=^O'B^^")]
		[InlineData("^Customer^LIKE^a^^","customer LIKE 'a%'","^Customer^LIKE^a^^")]
		[InlineData("^Order Date^<^2024-03-05^^","formdate < '2024-3-5'","^Order Date^<^2024-3-5^^")]
		[InlineData("^Order Date^=^nonsense^^","formdate = '1900-1-1'","^Order Date^=^1900-1-1^^")]
		[InlineData("^Order Date^like^2024^^","","")]
		[InlineData("^Amount^>=^abc^^","amount >=0","^Amount^>=^0^^")]
		[InlineData("^Amount^like^1^^","","")]
		[InlineData("^Urgent^=^no^^","urgent =0","^Urgent^=^N^^")]
		[InlineData("^Urgent^>^1^^","","")]
		// Malformed rows (bad bracket, unknown operator, no field, unknown field) and dropped rows add no and/or either.
		[InlineData("(x^Customer^=^a^^and|^Customer^between^a^^or|^^=^a^^and|^Nobody^=^a^^and|^Customer^=^b^^","customer = 'b'","^Customer^=^b^^")]
		[InlineData("^Customer^=^a^^and|^Order Date^like^2024^^or|^Customer^=^b^^and|","customer = 'a' and customer = 'b'","^Customer^=^a^^and|^Customer^=^b^^")]
		// A row without and/or ends the condition.
		[InlineData("^Customer^=^a^^|^Customer^=^b^^","customer = 'a'","^Customer^=^a^^")]
		public void E6_RowRules(string saved,string expected,string expectedSaved)
		{
			Assert.Equal(expected,Run(ref saved));
			Assert.Equal(expectedSaved,saved);
		}

		[Fact]
		public void E6_CancelKeepsSavedForm()
		{
			string saved="^Customer^=^a^^";
			Assert.Equal("",Run(ref saved,null,"button2"));
			Assert.Equal("^Customer^=^a^^",saved);
		}
	}
}
