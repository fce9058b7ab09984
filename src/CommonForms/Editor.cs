/*
 * A base data-entry window for a single database record, whose toolbar drives an add, edit,
 * delete, save, cancel, check, print and navigate cycle. LoadForm stores the record context and
 * shows the form, and Editor_Load then builds the toolbar, sets button states and loads data
 * through virtual hooks that derived forms override. A toolbar click changes ID and EditingStatus,
 * calls the matching hooks, and always ends by calling ChangeToolbarStatus so the buttons match
 * the new state. Check, IsChecked and DeleteData issue SQL against the table named by ObjectID,
 * and WriteLogs adds a row to systemlogs after each delete, check or save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using SystemFramework;

namespace CommonForms
{
	/// <summary>
	/// Derived forms add their own controls below panel1 and override LoadData, SaveData,
	/// GetNextID, IsValidated, DoPrint and GetBrief; the base versions of these do nothing or
	/// report success.
	/// </summary>
	public class Editor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ImageList imageList1;
		protected System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.Panel panel1;
		
		/// <summary>
		/// Passed to clsSystemObjects in Check, IsChecked and DeleteData, whose BaseTable supplies
		/// the table name used in their SQL.
		/// </summary>
		protected int ObjectID
		{
			get{return objectID;}
			set{objectID=value;}
		}

		/// <summary>
		/// Key of the record shown; the default Check, IsChecked and DeleteData build their where
		/// clause from it, and navigation replaces it before LoadData runs.
		/// </summary>
		protected int ID
		{
			get{return id;}
			set{id=value;}
		}

		/// <summary>
		/// 0 means viewing, 1 adding and 2 editing, as the caption suffix in ChangeToolbarStatus
		/// shows; any nonzero value puts the toolbar in save/cancel mode.
		/// </summary>
		protected int EditingStatus
		{
			get{return editingStatus;}
			set{editingStatus=value;}
		}

		/// <summary>
		/// Holds the record to return to when Cancel is pressed; Add and Edit copy ID into it
		/// before changing state.
		/// </summary>
		protected int OldID
		{
			get{return oldID;}
			set{oldID=value;}
		}
		
		protected int ModuleID
		{
			get{return moduleID;}
			set{moduleID=value;}
		}

		protected int ReportID
		{
			get{return reportID;}
			set{reportID=value;}
		}

		protected UserPermissions Permissions;
		/// <summary>
		/// Window title captured by LoadForm; ChangeToolbarStatus appends a status suffix to this
		/// value rather than to Text, so the suffixes do not pile up.
		/// </summary>
		protected string Caption;
		/// <summary>
		/// Static, so the resource assembly is loaded once when Editor is first used, and every
		/// editor shares it and the Dictionary built from it.
		/// </summary>
		private static System.Reflection.Assembly asm=System.Reflection.Assembly.LoadFrom(Global.ResourceDll);
		protected static SystemFramework.Dictionary.Dictionary Dictionary=new SystemFramework.Dictionary.Dictionary(asm,Global.LanguageTag);

		private int editingStatus=0;
		private int moduleID=0;
		private int reportID=0;
		private int objectID=0;
		private int id=0;
		private int oldID=0;
		/// <summary>
		/// Set by any TextChanged on a top-level control and cleared by ChangeToolbarStatus;
		/// Editor_Closing reads it to decide whether to ask about saving.
		/// </summary>
		private bool modified=false;
		private System.ComponentModel.IContainer components;

		public Editor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary>
		/// Called first in Editor_Load, before the toolbar is built and before data is loaded.
		/// </summary>
		protected virtual void InitUI()
		{
		}

		/// <summary>
		/// The Add order here fixes the button indices that ChangeToolbarStatus uses, so inserting,
		/// removing or reordering buttons needs the same change there.
		/// </summary>
		protected virtual void InitToolbar()
		{
			toolBar1.Buttons.Clear();
			ToolBarButton toolBarButton1 = new ToolBarButton(Dictionary["btnAdd_Text"]);
			toolBarButton1.Tag="Add";
			toolBarButton1.ImageIndex=0;
			toolBar1.Buttons.Add(toolBarButton1);
			toolBarButton1 = new ToolBarButton(Dictionary["btnEdit_Text"]);
			toolBarButton1.Tag="Edit";
			toolBarButton1.ImageIndex=1;
			toolBar1.Buttons.Add(toolBarButton1);
			toolBarButton1 = new ToolBarButton(Dictionary["btnDelete_Text"]);
			toolBarButton1.Tag="Delete";
			toolBarButton1.ImageIndex=2;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton();
			toolBarButton1.Style=ToolBarButtonStyle.Separator;
			toolBar1.Buttons.Add(toolBarButton1);
			
			toolBarButton1 = new ToolBarButton(Dictionary["btnSave_Text"]);
			toolBarButton1.Tag="Save";
			toolBarButton1.ImageIndex=4;
			toolBar1.Buttons.Add(toolBarButton1);
			toolBarButton1 = new ToolBarButton(Dictionary["btnCancel_Text"]);
			toolBarButton1.Tag="Cancel";
			toolBarButton1.ImageIndex=5;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton();
			toolBarButton1.Style=ToolBarButtonStyle.Separator;
			toolBar1.Buttons.Add(toolBarButton1);
			
			toolBarButton1 = new ToolBarButton(Dictionary["btnCheck_Text"]);
			toolBarButton1.Tag="Check";
			toolBarButton1.ImageIndex=3;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton();
			toolBarButton1.Style=ToolBarButtonStyle.Separator;
			toolBar1.Buttons.Add(toolBarButton1);
			
			toolBarButton1 = new ToolBarButton(Dictionary["btnPrint_Text"]);
			toolBarButton1.Tag="Print";
			toolBarButton1.ImageIndex=6;
			toolBar1.Buttons.Add(toolBarButton1);
			
			toolBarButton1=new ToolBarButton();
			toolBarButton1.Style=ToolBarButtonStyle.Separator;
			toolBar1.Buttons.Add(toolBarButton1);

			// Custom buttons go between the separator after Print and Top, which keeps Top through
			// Exit as the last six entries whatever number of buttons an override adds.
			InitCustomizedToolbarButtons();

			toolBarButton1 = new ToolBarButton(Dictionary["btnTop_Text"]);
			toolBarButton1.Tag="Top";
			toolBarButton1.ImageIndex=9;
			toolBar1.Buttons.Add(toolBarButton1);
			toolBarButton1 = new ToolBarButton(Dictionary["btnPrevious_Text"]);
			toolBarButton1.Tag="Previous";
			toolBarButton1.ImageIndex=10;
			toolBar1.Buttons.Add(toolBarButton1);
			toolBarButton1 = new ToolBarButton(Dictionary["btnNext_Text"]);
			toolBarButton1.Tag="Next";
			toolBarButton1.ImageIndex=11;
			toolBar1.Buttons.Add(toolBarButton1);
			toolBarButton1 = new ToolBarButton(Dictionary["btnLast_Text"]);
			toolBarButton1.Tag="Bottom";
			toolBarButton1.ImageIndex=12;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton();
			toolBarButton1.Style=ToolBarButtonStyle.Separator;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1 = new ToolBarButton(Dictionary["btnExit_Text"]);
			toolBarButton1.Tag="Exit";
			toolBarButton1.ImageIndex=8;
			toolBar1.Buttons.Add(toolBarButton1);
		}

		protected virtual void InitCustomizedToolbarButtons()
		{
		}

		/// <summary>
		/// Only the form's direct children are searched, so a control nested in a panel never
		/// matches; if Focus throws, the loop goes on to the next control with TabIndex 1.
		/// </summary>
		private void FocusFirstControl()
		{
			for (int i=0;i<this.Controls.Count;i++)
			{
				if (this.Controls[i].TabIndex==1)
				{
					try
					{
						this.Controls[i].Focus();
						break;
					}
					catch{;}
				}
			}
		}

		/// <summary>
		/// Must run after InitToolbar, because it addresses buttons by position and Count-6 assumes
		/// the full set is present.
		/// </summary>
		protected virtual void ChangeToolbarStatus()
		{
			// Clears the flag here so that text set by the LoadData that comes just before each
			// call does not count as a user edit.
			modified=false;
			if (editingStatus==1)
			{
				this.Text=Caption+"--[新增]";
				FocusFirstControl();
			}
			else if (editingStatus==2)
			{
				this.Text=Caption+"--[修改]";
			}
			else
			{
				this.Text=Caption+"--[查看]";
			}

			if (EditingStatus!=0)
			{
				// The indices follow the order built in InitToolbar: 0 Add, 1 Edit, 2 Delete, 4
				// Save, 5 Cancel, 7 Check and 9 Print. Any button added by
				// InitCustomizedToolbarButtons takes index 11 and onward and pushes Top through Exit
				// later, so Top, Previous, Next and Bottom are counted from the end.
				toolBar1.Buttons[0].Enabled=false;
				toolBar1.Buttons[1].Enabled=false;
				toolBar1.Buttons[2].Enabled=false;
				toolBar1.Buttons[4].Enabled=true;
				toolBar1.Buttons[5].Enabled=true;
				toolBar1.Buttons[7].Enabled=false;
				toolBar1.Buttons[9].Enabled=false;
				// Count-2 is the last separator and Count-1 is Exit, so Exit stays enabled in
				// every state.
				toolBar1.Buttons[toolBar1.Buttons.Count-6].Enabled=false;
				toolBar1.Buttons[toolBar1.Buttons.Count-5].Enabled=false;
				toolBar1.Buttons[toolBar1.Buttons.Count-4].Enabled=false;
				toolBar1.Buttons[toolBar1.Buttons.Count-3].Enabled=false;
			}
			else
			{
				toolBar1.Buttons[0].Enabled=true;
				toolBar1.Buttons[1].Enabled=true;
				toolBar1.Buttons[2].Enabled=true;
				toolBar1.Buttons[4].Enabled=false;
				toolBar1.Buttons[5].Enabled=false;
				toolBar1.Buttons[7].Enabled=true;
				toolBar1.Buttons[9].Enabled=true;
				toolBar1.Buttons[toolBar1.Buttons.Count-6].Enabled=true;
				toolBar1.Buttons[toolBar1.Buttons.Count-5].Enabled=true;
				toolBar1.Buttons[toolBar1.Buttons.Count-4].Enabled=true;
				toolBar1.Buttons[toolBar1.Buttons.Count-3].Enabled=true;
			}

			// Runs a query every time the status changes, so the label on button 7 switches
			// between the check and uncheck texts when the record's flag changes.
			if (IsChecked())
			{
				toolBar1.Buttons[7].Text=Dictionary["btnUnCheck_Text"];
			}
			else
			{
				toolBar1.Buttons[7].Text=Dictionary["btnCheck_Text"];
			}
		}

		protected virtual void LoadData()
		{
			return;
		}
		
		protected virtual bool SaveData()
		{
			return true;
		}

		protected virtual void Check()
		{
			DbCommon.clsSystemObjects objTmp=new DbCommon.clsSystemObjects(ObjectID,Global.LanguageTag,Global.SecurityLevel,Global.CompanyCode);
			// abs(checked-1) toggles the flag: 0 becomes 1 and 1 becomes 0, so the one Check
			// button both checks and unchecks, and the checker and date are stamped either way.
			string strSql="update "+objTmp.BaseTable+" set checked=abs(checked-1),checker="+Global.UserID.ToString()+
				",checkeddate=getdate() where id="+ID.ToString();
			objTmp.ExecuteNonQuery(strSql);
		}

		protected virtual bool IsChecked()
		{
			DbCommon.clsSystemObjects objTmp=new DbCommon.clsSystemObjects(ObjectID,Global.LanguageTag,Global.SecurityLevel,Global.CompanyCode);
			// Matches a row only when the current record has checked=1; for ID 0, such as a new
			// record, no row is expected.
			string strSql="select id from "+objTmp.BaseTable+" where id="+ID.ToString()+" and checked=1";
			DataSet ds=objTmp.GetCachedDataset(strSql);
			// A null dataset or one with no rows both count as not checked, which lets Edit and
			// Delete go ahead.
			if (ds==null)
				return false;
			else if (ds.Tables[0].Rows.Count==0)
				return false;
			return true;
		}
 
		protected virtual void DeleteData()
		{
			DbCommon.clsSystemObjects objTmp=new DbCommon.clsSystemObjects(ObjectID,Global.LanguageTag,Global.SecurityLevel,Global.CompanyCode);
			string strSql="delete from "+objTmp.BaseTable+" where id="+ID.ToString();
			objTmp.ExecuteNonQuery(strSql);
		}

		/// <summary>
		/// Direction follows the button handler: 0 first, 1 previous, 2 next, 3 last; a result of 0
		/// or less means no such record, and the base version always returns 0.
		/// </summary>
		protected virtual int GetNextID(int Direction)
		{
			return 0;
		}

		protected virtual void DoPrint()
		{
			return;
		}

		protected virtual void DoSomething()
		{
			return;
		}

		/// <summary>
		/// Called by both the Save button and the closing prompt before SaveData; returning false
		/// stops the save and keeps the form in its editing state.
		/// </summary>
		protected virtual bool IsValidated()
		{
			return true;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Editor));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "");
			this.imageList1.Images.SetKeyName(7, "");
			this.imageList1.Images.SetKeyName(8, "");
			this.imageList1.Images.SetKeyName(9, "");
			this.imageList1.Images.SetKeyName(10, "");
			this.imageList1.Images.SetKeyName(11, "");
			this.imageList1.Images.SetKeyName(12, "");
			this.imageList1.Images.SetKeyName(13, "copy.png");
			this.imageList1.Images.SetKeyName(14, "paste.jpg");
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.toolBar1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(568, 44);
			this.panel1.TabIndex = 0;
			// 
			// toolBar1
			// 
			this.toolBar1.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(568, 42);
			this.toolBar1.TabIndex = 1;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// Editor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(568, 290);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Editor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Editor_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Editor_KeyDown);
			this.Load += new System.EventHandler(this.Editor_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Stores the context before Show, because Show raises Load, and Editor_Load reads these
		/// values through InitToolbar, ChangeToolbarStatus and LoadData.
		/// </summary>
		public virtual void LoadForm(int editingStatus,int objectID,int reportID,int id,UserPermissions p,int moduleID)
		{
			EditingStatus=editingStatus;
			ObjectID=objectID;
			ReportID=reportID;
			ID=id;
			// Sets OldID to the opening ID, so Cancel on a form opened for adding with id 0
			// returns to add mode.
			oldID=id;
			Permissions=p;
			this.ModuleID=moduleID;
			Caption=this.Text;
			Show();
		}

		private void Editor_Load(object sender, System.EventArgs e)
		{
			// Fixed order: the UI and toolbar come first so that ChangeToolbarStatus can index the
			// buttons, and LoadData comes before the TextChanged hookup so that filling the
			// controls does not mark the form modified.
			InitUI();
			InitToolbar();
			ChangeToolbarStatus();
			DoSomething();
			LoadData();
			// Only top-level controls are hooked, so edits in controls nested inside a panel or
			// group do not set modified.
			for (int i=0;i<this.Controls.Count;i++)
			{
				this.Controls[i].TextChanged+=new EventHandler(BeChanged);
			}
		}

		private void BeChanged(object sender,EventArgs e)
		{
			modified=true;
		}

		private void WriteLogs(int editingStatus)
		{
			// The action column gets 0 for delete, 3 for check, or the editing status 1 or 2 on
			// save; quotes in the brief are doubled so that text such as O'Neil is stored as the
			// literal O''Neil.
			string sqlCmd="insert into systemlogs(userid,moduleid,action,brief) values("+Global.UserID.ToString()+","+
				this.ModuleID.ToString()+","+editingStatus.ToString()+",'"+GetBrief().Replace("'","''")+"')";
			DbCommon.clsDbCommon objTmp=new DbCommon.clsDbCommon();
			objTmp.ExecuteNonQuery(sqlCmd);
		}

		protected virtual string GetBrief()
		{
			return "";
		}

		protected virtual void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Each button's Tag string set in InitToolbar selects the branch here; a Tag with no
			// matching case does nothing, which leaves custom buttons to an override.
			switch (e.Button.Tag.ToString())
			{
				case "Add":
					if (!this.Permissions.IsAddable)
					{
						MessageBox.Show(Dictionary["Msg_PermissionLimit"],Dictionary["Cap_PermissionLimit"],MessageBoxButtons.OK,MessageBoxIcon.Stop);
						return;
					}
					// ID is set to 0 so that LoadData shows an empty record, and OldID keeps the
					// record that Cancel goes back to.
					OldID=ID;
					ID=0;
					EditingStatus=1;
					LoadData();
					this.ChangeToolbarStatus();
					break;
				case "Edit":
					if (!this.Permissions.IsEditable)
					{
						MessageBox.Show(Dictionary["Msg_PermissionLimit"],Dictionary["Cap_PermissionLimit"],MessageBoxButtons.OK,MessageBoxIcon.Stop);
						return;
					}
					if (IsChecked())
					{
						MessageBox.Show(Dictionary["Msg_RecordIsChecked"],Dictionary["Cap_OperationTip"],MessageBoxButtons.OK,MessageBoxIcon.Stop);
						return;
					}
					OldID=ID;
					EditingStatus=2;
					ChangeToolbarStatus();
					break;
				case "Delete":
					if (!this.Permissions.IsDeleteable)
					{
						MessageBox.Show(Dictionary["Msg_PermissionLimit"],Dictionary["Cap_PermissionLimit"],MessageBoxButtons.OK,MessageBoxIcon.Stop);
						return;
					}
					if (IsChecked())
					{
						MessageBox.Show(Dictionary["Msg_RecordIsChecked"],Dictionary["Cap_OperationTip"],MessageBoxButtons.OK,MessageBoxIcon.Stop);
						return;
					}
					if (MessageBox.Show(Dictionary["Msg_DeletionQuery"],Dictionary["Cap_OperationQuery"],MessageBoxButtons.YesNo,MessageBoxIcon.Question)!=DialogResult.Yes)
						return;
					// Picks the record to show after deletion before the row is removed: the
					// previous one first, then the next; if both return 0 or less, ID ends up as
					// that value.
					int intID=GetNextID(1);
					if (intID<=0)
					{
						intID=GetNextID(2);
					}
					DeleteData();
					WriteLogs(0);
					ID=intID;
					LoadData();
					ChangeToolbarStatus();
					break;
				case "Save":
					if (!this.IsValidated())
						return;
					if(!SaveData())
						return;
					// Logs before EditingStatus is reset, so the action written is 1 for an add or
					// 2 for an edit.
					WriteLogs(EditingStatus);
					EditingStatus=0;
					LoadData();
					ChangeToolbarStatus();
					break;
				case "Cancel":
					ID=OldID;
					// An OldID of 0 means there was no record before, for example when Add was the
					// first action, so the form stays in add mode with an empty record.
					if (ID==0)
					{
						EditingStatus=1;
					}
					else
					{
						EditingStatus=0;
					}
					LoadData();
					ChangeToolbarStatus();
					break;
				case "Check":
					if (!this.Permissions.IsCheckable)
					{
						MessageBox.Show(Dictionary["Msg_PermissionLimit"],Dictionary["Cap_PermissionLimit"],MessageBoxButtons.OK,MessageBoxIcon.Stop);
						return;
					}
					// There is no edit-state check here; ChangeToolbarStatus afterwards re-reads
					// the flag to relabel the button.
					Check();
					WriteLogs(3);
					this.ChangeToolbarStatus();
					break;
				case "Print":
					if (ReportID==0)
					{
						MessageBox.Show(Dictionary["Msg_NoReportSetted"],Dictionary["Cap_PrintErr"],MessageBoxButtons.OK,MessageBoxIcon.Stop);
						return;
					}
					DoPrint();
					break;
				case "Top":
					int intTopID;
					intTopID=GetNextID(0);
					// If there is no target record, ID is kept, so LoadData reloads the current
					// record instead of clearing the form; the Previous, Next and Bottom cases
					// work the same way.
					if (intTopID<=0)
						intTopID=ID;
					ID=intTopID;
					LoadData();
					ChangeToolbarStatus();
					break;
				case "Previous":
					int intPreviousID;
					intPreviousID=GetNextID(1);
					if (intPreviousID<=0)
						intPreviousID=ID;
					ID=intPreviousID;
					LoadData();
					ChangeToolbarStatus();
					break;
				case "Next":
					int intNextID;
					intNextID=GetNextID(2);
					if (intNextID<=0)
						intNextID=ID;
					ID=intNextID;
					LoadData();
					ChangeToolbarStatus();
					break;
				case "Bottom":
					int intBottomID;
					intBottomID=GetNextID(3);
					if (intBottomID<=0)
						intBottomID=ID;
					ID=intBottomID;
					LoadData();
					ChangeToolbarStatus();
					break;

				case "Exit":
					Close();
					break;
			}
		}

		private void Editor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Asks only while adding or editing and after a top-level control's text has changed;
			// closing in view mode never prompts.
			if ((EditingStatus!=0) && modified)
			{
				// Yes saves, and the window stays open if validation or the save fails; No closes
				// without saving; Cancel keeps the window open.
				DialogResult res=MessageBox.Show("数据有更新,是否保存","操作询问",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
				if (res==DialogResult.Yes)
				{
					if (!IsValidated())
					{
						e.Cancel=true;
					}
					else
					{
						if(!SaveData())
						{
							e.Cancel=true;
						}
					}
				}
				else if (res==DialogResult.Cancel)
				{
					e.Cancel=true;
				}
			}
		}

		private void Editor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Control)
				return;
			// KeyPreview lets the form see keys before the control does; Enter is left alone in a
			// RichTextBox, and also when Ctrl is held, so Enter can still reach the control.
			if (this.ActiveControl.GetType().ToString()=="System.Windows.Forms.RichTextBox")
				return;
			// Enter moves focus to the next tab stop, wrapping at the end and including nested
			// controls.
			if (e.KeyCode==Keys.Return)
			{
				this.SelectNextControl(this.ActiveControl,true,true,true,true);
			}
		}

	}
}
