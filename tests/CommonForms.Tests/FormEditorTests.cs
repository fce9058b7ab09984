/*
 * Exercises the example program's order editor against a shared database fixture, driving it with
 * Alt key shortcuts instead of toolbar clicks. TestOrderEditor makes the editor's protected state
 * and text boxes public and opens a record through LoadForm with full permissions.
 * CustomOrderEditor adds one toolbar button so the toolbar layout can be checked. Each test resets
 * the database, then edits, saves, checks, deletes, adds or prints, and asserts both the form
 * state and the rows and log entries written.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CommonFormsExample;
using Xunit;

namespace CommonForms.Tests
{
	/// <summary>
	/// The example's order editor, driven by its Alt keys.
	/// </summary>
	public class TestOrderEditor : OrderEditor
	{
		/// <summary>
		/// The new modifier hides the protected base members so tests can read them; the
		/// EditingStatus setter lets Dispose leave edit mode.
		/// </summary>
		public new int FormID { get { return base.FormID; } }
		public new int EditingStatus { get { return base.EditingStatus; } set { base.EditingStatus=value; } }
		public TextBox FormNoBox { get { return txtFormNo; } }
		public TextBox CustomerBox { get { return txtCustomer; } }
		public TextBox AmountBox { get { return txtAmount; } }

		public void Alt(Keys key)
		{
			// Combining Keys.Alt with the key forms the shortcut, and calling OnKeyDown directly
			// needs neither focus nor a message loop.
			OnKeyDown(new KeyEventArgs(Keys.Alt|key));
		}

		public void Key(Keys key)
		{
			OnKeyDown(new KeyEventArgs(key));
		}

		/// <summary>
		/// A form passed in is reused, so a subclass such as CustomOrderEditor can be opened.
		/// reportID picks the systemreports row that Print uses; E5 passes 99 to reach its error
		/// paths.
		/// </summary>
		public static TestOrderEditor Open(int id,int reportID=1,TestOrderEditor f=null)
		{
			f=f??new TestOrderEditor();
			f.FormsObjectID=Program.OrdersObjectID;
			f.ModuleID=2;
			f.LoadForm(0,id,reportID,Program.FullPermissions());
			return f;
		}
	}

	/// <summary>
	/// The order editor with a button of its own, which goes between Print and the navigation buttons.
	/// </summary>
	public class CustomOrderEditor : TestOrderEditor
	{
		protected override void InitCustomizedToolbarButtons()
		{
			// The Copy tag shows up between Cancel and Exit in the enabled tag list of the add
			// test.
			toolBar1.Buttons.Add(new ToolBarButton("Copy") { Tag="Copy" });
		}
	}

	[Collection("Database")]
	public class FormEditorTests : IDisposable
	{
		private DbFixture db;
		private TestOrderEditor f;

		public FormEditorTests(DbFixture db)
		{
			this.db=db;
			// Resetting before each test gives every test the same starting rows, such as SO-0001
			// for id 1.
			db.Reset();
		}

		public void Dispose()
		{
			// ToArray takes a copy because closing a form changes Application.OpenForms while it
			// is being iterated.
			foreach (Form p in Application.OpenForms.OfType<PrintingForm>().ToArray())
				p.Close();
			if (f!=null && !f.IsDisposed)
			{
				// Clearing the editing status first lets Close go through without the quit prompt
				// that E4_DeleteAddAndClosingWhileEditingAsks shows.
				f.EditingStatus=0;
				f.Close();
			}
		}

		[Fact]
		public void E4_AltKeysEditSaveCheckAndLogFormNo()
		{
			f=TestOrderEditor.Open(1);
			Assert.Equal("Orders--[查看]",f.Text);
			Assert.Equal("SO-0001",f.FormNoBox.Text);
			f.Alt(Keys.E);
			Assert.Equal("Orders--[修改]",f.Text);
			Assert.False(f.CustomerBox.ReadOnly);
			// Pressing Return in the customer box moves focus on to the amount box.
			f.ActiveControl=f.CustomerBox;
			f.Key(Keys.Return);
			Assert.Same(f.AmountBox,f.ActiveControl);
			f.CustomerBox.Text="Initech";
			f.Alt(Keys.S);
			Assert.Equal("Initech",db.Scalar("select customer from sample_orders where id=1"));
			// In these tests the log action is 2 after saving an edit, 3 after a check, 0 after a
			// delete and 1 after an add, and brief holds the form number.
			Assert.Equal(2,db.LastLog()["action"]);
			Assert.Equal("SO-0001",db.LastLog()["brief"]);
			f.Alt(Keys.C);
			Assert.Equal(1,db.Scalar("select checked from sample_orders where id=1"));
			Assert.Equal(3,db.LastLog()["action"]);
			Assert.Equal("SO-0001",db.LastLog()["brief"]);
			// Once the record is checked, Alt+E only shows the checked message and the form stays
			// out of edit mode.
			Assert.Equal(new[]{DbFixture.Texts["Msg_RecordIsChecked"]},DbFixture.Answer(DialogResult.OK,()=>f.Alt(Keys.E)));
			Assert.Equal(0,f.EditingStatus);
		}

		[Fact]
		public void E4_OnlyTheCheckerMayUnCheck()
		{
			// With checker 2 recorded, Alt+C leaves checked at 1 and adds no log row.
			db.Db.ExecuteNonQuery("update sample_orders set checked=1,checker=2 where id=1");
			int logs=db.Count("select count(*) from systemlogs");
			f=TestOrderEditor.Open(1);
			f.Alt(Keys.C);
			Assert.Equal(1,db.Scalar("select checked from sample_orders where id=1"));
			Assert.Equal(logs,db.Count("select count(*) from systemlogs"));
		}

		[Fact]
		public void E4_DeleteAddAndClosingWhileEditingAsks()
		{
			f=TestOrderEditor.Open(2,1,new CustomOrderEditor());
			DbFixture.Answer(DialogResult.Yes,()=>f.Alt(Keys.D));
			Assert.Equal(0,db.Count("select count(*) from sample_orders where id=2"));
			// After id 2 is deleted, the form shows id 1.
			Assert.Equal(1,f.FormID);
			Assert.Equal(0,db.LastLog()["action"]);
			Assert.Equal("SO-0002",db.LastLog()["brief"]);
			f.Alt(Keys.A);
			Assert.Equal("Orders--[新增]",f.Text);
			// In add mode the enabled buttons are Save, Cancel, the custom Copy and Exit, in
			// toolbar order.
			Assert.Equal(new[]{"Save","Cancel","Copy","Exit"},DbFixture.EnabledTags(f));
			f.FormNoBox.Text="SO-0004";
			f.AmountBox.Text="12.5";
			f.Alt(Keys.S);
			Assert.Equal(1,db.LastLog()["action"]);
			Assert.Equal("SO-0004",db.LastLog()["brief"]);
			f.Alt(Keys.E);
			// Answering No to the quit query keeps the form open while it is still editing.
			Assert.Equal(new[]{DbFixture.Texts["Msg_QuitingQuery"]},DbFixture.Answer(DialogResult.No,f.Close));
			Assert.True(f.Visible);
			// Alt+U leaves edit mode and keeps the saved form number on screen.
			f.Alt(Keys.U);
			Assert.Equal(0,f.EditingStatus);
			Assert.Equal("SO-0004",f.FormNoBox.Text);
			f.Alt(Keys.X);
			Assert.True(f.IsDisposed);
		}

		[Fact]
		public void E5_PrintOpensReportOrSaysWhyNot()
		{
			f=TestOrderEditor.Open(1);
			f.Alt(Keys.P);
			Assert.Single(Application.OpenForms.OfType<PrintingForm>());
			f.Close();
			// Report 99 first has no template; the insert below then gives it a template whose
			// view does not exist.
			f=TestOrderEditor.Open(1,99);
			Assert.Equal(new[]{DbFixture.Texts["Msg_ReportTemplateError"]},DbFixture.Answer(DialogResult.OK,()=>f.Alt(Keys.P)));
			db.Db.ExecuteNonQuery("delete from systemreports where id=99;insert into systemreports(id,templatename,papername,reportview) values(99,'SampleReport','A4','no_such_view')");
			Assert.Equal(new[]{DbFixture.Texts["Msg_ReportDataSourceErr"]},DbFixture.Answer(DialogResult.OK,()=>f.Alt(Keys.P)));
			db.Db.ExecuteNonQuery("delete from systemreports where id=99");
		}
	}
}
