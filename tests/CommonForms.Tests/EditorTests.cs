/*
 * xUnit tests that drive the example's item editor by clicking toolbar buttons by tag against the
 * shared database, which is reloaded from sample.sql before each test. TestItemEditor exposes the
 * form's protected ID, status, text boxes and handlers so tests can act and check. Each test opens
 * an editor, clicks buttons, answers any message boxes through DbFixture.Answer, and then checks
 * the title, the fields, the sample_items rows and the newest systemlogs row. The tests show the
 * logged action codes: 1 for add, 2 for edit, 0 for delete and 3 for check.
 */
using System;
using System.Windows.Forms;
using CommonFormsExample;
using SystemFramework;
using Xunit;

namespace CommonForms.Tests
{
	/// <summary>
	/// The example's item editor, with the toolbar clicked by the button's tag.
	/// </summary>
	public class TestItemEditor : ItemEditor
	{
		public new int ID { get { return base.ID; } }
		public new int EditingStatus { get { return base.EditingStatus; } set { base.EditingStatus=value; } }
		public TextBox NameBox { get { return txtName; } }
		public TextBox PriceBox { get { return txtPrice; } }
		/// <summary>
		/// Reads the button at toolbar index 7. The tests expect its text to change between 审核 and
		/// 反审 as the record is checked and unchecked.
		/// </summary>
		public string CheckText { get { return toolBar1.Buttons[7].Text; } }

		/// <summary>
		/// Calls OnKeyDown directly, so the form's key handling runs without a real keyboard.
		/// </summary>
		public void Key(Keys key)
		{
			OnKeyDown(new KeyEventArgs(key));
		}

		/// <summary>
		/// Fires the click handler for every button whose Tag equals tag. An unknown tag does
		/// nothing and raises no error.
		/// </summary>
		public void Click(string tag)
		{
			foreach (ToolBarButton b in toolBar1.Buttons)
				if (tag.Equals(b.Tag))
					toolBar1_ButtonClick(toolBar1,new ToolBarButtonClickEventArgs(b));
		}

		/// <summary>
		/// allowed=false loads an empty UserPermissions, so every guarded action is refused. A
		/// reportID of 0 leaves no report for Print. Passing f loads a subclass such as
		/// CustomItemEditor instead of a new TestItemEditor.
		/// </summary>
		public static TestItemEditor Open(int id,bool allowed=true,int reportID=1,TestItemEditor f=null)
		{
			UserPermissions p=allowed?Program.FullPermissions():new UserPermissions();
			f=f??new TestItemEditor();
			f.LoadForm(0,Program.ItemsObjectID,reportID,id,p,1);
			return f;
		}
	}

	/// <summary>
	/// The item editor with a button of its own, which goes between Print and the navigation buttons.
	/// </summary>
	public class CustomItemEditor : TestItemEditor
	{
		/// <summary>
		/// While adding, the enabled tags are expected to be Save, Cancel, Copy and Exit, so this
		/// button stays enabled while navigation is disabled.
		/// </summary>
		protected override void InitCustomizedToolbarButtons()
		{
			toolBar1.Buttons.Add(new ToolBarButton("Copy") { Tag="Copy" });
		}
	}

	[Collection("Database")]
	public class EditorTests : IDisposable
	{
		private DbFixture db;
		private TestItemEditor f;

		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from a freshly reloaded
		/// sample.sql.
		/// </summary>
		public EditorTests(DbFixture db)
		{
			this.db=db;
			db.Reset();
		}

		/// <summary>
		/// Sets EditingStatus to 0 before Close so that closing does not show the save question and
		/// block the test.
		/// </summary>
		public void Dispose()
		{
			if (f!=null && !f.IsDisposed)
			{
				f.EditingStatus=0;
				f.Close();
			}
		}

		[Fact]
		public void E1_ShowsRecordAndMovesThroughGetNextID()
		{
			f=TestItemEditor.Open(1);
			Assert.Equal("Items--[查看]",f.Text);
			Assert.Equal("Bolt",f.NameBox.Text);
			Assert.Equal("审核",f.CheckText);
			// Previous on the first record stays on ID 1.
			f.Click("Previous");
			Assert.Equal(1,f.ID);
			f.Click("Next");
			Assert.Equal("Nut",f.NameBox.Text);
			f.Click("Bottom");
			Assert.Equal("Washer",f.NameBox.Text);
			f.Click("Top");
			Assert.Equal("Bolt",f.NameBox.Text);
		}

		[Fact]
		public void E1_SaveLogsAddAndEditWithBrief()
		{
			f=TestItemEditor.Open(1);
			f.Click("Add");
			Assert.Equal("Items--[新增]",f.Text);
			Assert.Equal("",f.NameBox.Text);
			f.ActiveControl=f.NameBox;
			f.Key(Keys.Return);
			Assert.Same(f.PriceBox,f.ActiveControl);
			f.NameBox.Text="Screw";
			f.PriceBox.Text="0.30";
			f.Click("Save");
			Assert.Equal("Items--[查看]",f.Text);
			// The sample holds three items, so the new row gets ID 4.
			Assert.Equal(4,f.ID);
			Assert.Equal("Screw",db.Scalar("select itemname from sample_items where id=4"));
			Assert.Equal(1,db.LastLog()["action"]);
			Assert.Equal("Screw",db.LastLog()["brief"]);
			f.Click("Edit");
			Assert.Equal("Items--[修改]",f.Text);
			f.NameBox.Text="Screw M4";
			f.Click("Save");
			Assert.Equal("Screw M4",db.Scalar("select itemname from sample_items where id=4"));
			Assert.Equal(2,db.LastLog()["action"]);
			Assert.Equal("Screw M4",db.LastLog()["brief"]);
			Assert.Equal(1,db.LastLog()["userid"]);
		}

		[Fact]
		public void E1_OwnButtonLeavesNavigationDisabledWhileAdding()
		{
			f=TestItemEditor.Open(1,true,1,new CustomItemEditor());
			f.Click("Add");
			Assert.Equal(new[]{"Save","Cancel","Copy","Exit"},DbFixture.EnabledTags(f));
		}

		[Fact]
		public void E1_CancelReturnsAndClosingWithEditsAsks()
		{
			f=TestItemEditor.Open(2);
			f.Click("Add");
			f.Click("Cancel");
			Assert.Equal(2,f.ID);
			Assert.Equal("Nut",f.NameBox.Text);
			f.Click("Next");
			f.Click("Edit");
			f.Click("Cancel");
			Assert.Equal("Washer",f.NameBox.Text);
			f.Click("Edit");
			f.NameBox.Text="Changed";
			// Cancel on the save question keeps the form open. No then closes it without saving,
			// so the row keeps Washer.
			Assert.Equal(new[]{"数据有更新,是否保存"},DbFixture.Answer(DialogResult.Cancel,f.Close));
			Assert.True(f.Visible);
			DbFixture.Answer(DialogResult.No,f.Close);
			Assert.False(f.Visible);
			Assert.Equal("Washer",db.Scalar("select itemname from sample_items where id=3"));
		}

		[Fact]
		public void E1_RefusalsChangeNothing()
		{
			int logs=db.Count("select count(*) from systemlogs");
			f=TestItemEditor.Open(1,false);
			foreach (string tag in new[]{"Add","Edit","Delete","Check"})
			{
				// Each refusal shows exactly one permission message and leaves the editor in
				// status 0.
				Assert.Equal(new[]{DbFixture.Texts["Msg_PermissionLimit"]},DbFixture.Answer(DialogResult.OK,()=>f.Click(tag)));
				Assert.Equal(0,f.EditingStatus);
			}
			Assert.Equal(3,db.Count("select count(*) from sample_items where checked=0"));
			// A refused action writes no log row.
			Assert.Equal(logs,db.Count("select count(*) from systemlogs"));
			f.Close();
			f=TestItemEditor.Open(1,true,0);
			Assert.Equal(new[]{DbFixture.Texts["Msg_NoReportSetted"]},DbFixture.Answer(DialogResult.OK,()=>f.Click("Print")));
		}

		[Fact]
		public void E2_DeletePicksNeighbourAndLogs0()
		{
			f=TestItemEditor.Open(2);
			DbFixture.Answer(DialogResult.No,()=>f.Click("Delete"));
			Assert.Equal(3,db.Count("select count(*) from sample_items"));
			// Deleting ID 2 moves the editor to ID 1. Deleting ID 1 next moves it to ID 3, since
			// nothing precedes it.
			DbFixture.Answer(DialogResult.Yes,()=>f.Click("Delete"));
			Assert.Equal(0,db.Count("select count(*) from sample_items where id=2"));
			Assert.Equal(1,f.ID);
			Assert.Equal("Bolt",f.NameBox.Text);
			Assert.Equal(0,db.LastLog()["action"]);
			Assert.Equal("Nut",db.LastLog()["brief"]);
			DbFixture.Answer(DialogResult.Yes,()=>f.Click("Delete"));
			Assert.Equal(3,f.ID);
		}

		[Fact]
		public void E3_CheckFlipsStampsAndLogs3()
		{
			// Using a non-default user shows that the checker stamp takes Global.UserID. The next
			// test's Reset sets it back to 1.
			Global.UserID=7;
			f=TestItemEditor.Open(1);
			f.Click("Check");
			Assert.Equal(1,db.Scalar("select checked from sample_items where id=1"));
			Assert.Equal(7,db.Scalar("select checker from sample_items where id=1"));
			Assert.Equal(1,db.Count("select count(*) from sample_items where id=1 and checkeddate>now()-interval '1 minute'"));
			Assert.Equal(3,db.LastLog()["action"]);
			Assert.Equal("反审",f.CheckText);
			// A checked record refuses Edit and Delete with Msg_RecordIsChecked.
			foreach (string tag in new[]{"Edit","Delete"})
				Assert.Equal(new[]{DbFixture.Texts["Msg_RecordIsChecked"]},DbFixture.Answer(DialogResult.OK,()=>f.Click(tag)));
			Assert.Equal(0,f.EditingStatus);
			Assert.Equal(3,db.Count("select count(*) from sample_items"));
			// A second Check clears the flag again.
			f.Click("Check");
			Assert.Equal(0,db.Scalar("select checked from sample_items where id=1"));
			Assert.Equal("审核",f.CheckText);
		}
	}
}
