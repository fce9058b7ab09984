/*
 * A base WinForms window for working on one record at a time, driven by a toolbar whose buttons
 * carry string tags that toolBar1_ButtonClick switches on. Derived forms supply the data work by
 * overriding the virtual hooks for loading, saving, deleting, checking and navigating. This class
 * keeps the shared state in EditingStatus, FormID and OldFormID and decides when each hook runs. A
 * caller passes permissions, status, record and report ids to the public LoadForm overload, which
 * shows the window; the Load handler then rebuilds the toolbar and calls DoSomething, LoadForm,
 * LoadDetails, InitUI and InitGrid in that order. Delete, Save and Check each write a row to
 * systemlogs, and both the toolbar enabling and the Alt shortcuts rely on fixed button positions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommonForms
{
	public class FormEditor : System.Windows.Forms.Form
	{

		#region ----------变量声明-----------

		//装载资源文件的程序集
		private static System.Reflection.Assembly asm=System.Reflection.Assembly.LoadFrom(SystemFramework.Global.ResourceDll);
		/// <summary>
		/// Both static fields are built once, when the class is first used, and are shared by every
		/// editor window. The assembly comes from the path in SystemFramework.Global.ResourceDll,
		/// and every caption, title and message in this class is read from Dictionary by key. An
		/// exception in either initializer surfaces as a TypeInitializationException.
		/// </summary>
		protected static SystemFramework.Dictionary.Dictionary Dictionary=new SystemFramework.Dictionary.Dictionary(asm,SystemFramework.Global.LanguageTag);
		//用于工具栏图标
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		//订单状态
		private int editingStatus=0;
		/// <summary>
		/// Id of the record on screen. Add sets it to 0 before LoadForm, and navigation, Delete and
		/// Cancel replace it before reloading.
		/// </summary>
		private int formID=0;
		/// <summary>
		/// Record to go back to on Cancel. It is copied from FormID on Load, Add and Edit.
		/// </summary>
		private int oldFormID=0;
		protected System.DateTime FormDate;
		/// <summary>
		/// Assigned only by the public LoadForm overload; the Add, Edit, Delete and Check branches
		/// read its flags.
		/// </summary>
		protected SystemFramework.UserPermissions Permissions;
		/// <summary>
		/// A value of 0 makes Print refuse with a message instead of calling DoPrint.
		/// </summary>
		private int reportID=0;
		private int moduleID=0;
		/// <summary>
		/// GetFormNO looks this id up in systemobjects to find the table that holds this form's
		/// records.
		/// </summary>
		private int formObjectID=0;
		private System.Windows.Forms.Panel panel1;
		protected System.Windows.Forms.ToolBar toolBar1;
		/// <summary>
		/// Captured from Text by the public LoadForm. ChangeToolbarStatus appends a status suffix
		/// to it, so it stays empty unless that method ran first.
		/// </summary>
		private string Caption="";

		#endregion

		#region ------------构造函数--------------
        
		public FormEditor()
		{
			// Windows Form Designer support
			InitializeComponent();

		}

		/// <summary>
		/// Disposes the designer container, which also owns the image list, before the base form is
		/// disposed.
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

		#endregion

		#region ----------属性-------------
		/// <summary>
		/// Add sets it to 1 and Edit to 2, while Save and Cancel return it to 0. Any nonzero value
		/// disables navigation and makes closing ask for confirmation.
		/// </summary>
		protected int EditingStatus
		{
			get{return editingStatus;}
			set{editingStatus=value;}
		}

		protected int FormID
		{
			get{return formID;}
			set{formID=value;}
		}

		protected int OldFormID
		{
			get{return oldFormID;}
			set{oldFormID=value;}
		}

		protected int ReportID
		{
			get{return reportID;}
			set{reportID=value;}
		}

		public int ModuleID
		{
			get{return moduleID;}
			set{moduleID=value;}
		}

		public int FormsObjectID
		{
			get{return formObjectID;}
			set{formObjectID=value;}
		}

		#endregion

		#region ----------抽象方法------------
		
		/// <summary>
		/// 读取表单
		/// </summary>
		protected virtual void LoadForm()
		{
		}

		/// <summary>
		/// 读取表格式子表
		/// </summary>
		protected virtual void LoadDetails()
		{
		}

		/// <summary>
		/// Called last by the Load handler, after LoadForm, LoadDetails and InitUI.
		/// </summary>
		protected virtual void InitGrid()
		{
		}

		/// <summary>
		/// 是否可反审
		/// </summary>
		protected virtual bool CanBeUnChecked()
		{
			// Gate for the Check button: a false result makes Check do nothing, with no message.
			return true;
		}

		/// <summary>
		/// 表单是否已审核
		/// </summary>
		protected virtual bool FormIsChecked()
		{
			// The base answer, true, makes Edit and Delete refuse with a message and gives button
			// 7 the uncheck caption, unless a derived form overrides it.
			return true;
		}

		/// <summary>
		/// 审核表单
		/// </summary>
		protected virtual void CheckForm()
		{
		}

		/// <summary>
		/// 删除数据
		/// </summary>
		protected virtual void DeleteData()
		{
		}

		/// <summary>
		/// 取得记录ID
		/// </summary>
		/// <param name="Direction">0-最上，1-上一条，2-下一条，3-最下</param>
		protected virtual int GetNextFormID( int Direction )
		{
			// A result of 0 or less means there is no such record. Navigation then keeps the
			// current record, and Delete falls back to the other direction.
			return 0;
		}

		/// <summary>
		/// 保存数据
		/// </summary>
		protected virtual bool SaveData()
		{
			// Returning false leaves the form in its editing state and writes no log.
			return true;
		}

		/// <summary>
		/// 定制工具栏
		/// </summary>
		protected virtual void InitCustomizedToolbarButtons()
		{
		}

		/// <summary>
		/// 数据检验
		/// </summary>
		protected virtual bool IsValidated()
		{
			// Runs before SaveData; returning false ends Save with nothing saved or logged.
			return true;
		}

		#endregion

		#region -----------一般方法-------------

		//改变工具栏按钮状态
		protected virtual void ChangeToolbarStatus()
		{
			// The title suffix follows EditingStatus: 1 and 2 each get their own suffix, and any
			// other value gets the view suffix.
			if( this.editingStatus==1 )
			{
				this.Text=Caption+"--[新增]";
			}
			else if( this.editingStatus==2 )
			{
				this.Text=Caption+"--[修改]";
			}
			else
			{
				this.Text=Caption+"--[查看]";
			}

			// These indices assume the button order built in InitToolbar, where separators sit at
			// 3, 6, 8 and 10. Buttons from InitCustomizedToolbarButtons follow index 10, so the
			// navigation buttons are counted from the end.
			if( EditingStatus!=0 )
			{
				// While adding or editing, only Save and Cancel stay usable. Exit and any custom
				// buttons are not touched by this method.
				toolBar1.Buttons[0].Enabled=false;	//新增
				toolBar1.Buttons[1].Enabled=false;	//编辑
				toolBar1.Buttons[2].Enabled=false;	//删除
				toolBar1.Buttons[4].Enabled=true;	//保存
				toolBar1.Buttons[5].Enabled=true;	//取消
				toolBar1.Buttons[7].Enabled=false;	//反审
				toolBar1.Buttons[9].Enabled=false;	//打印
				toolBar1.Buttons[toolBar1.Buttons.Count-6].Enabled=false;	//首张
				toolBar1.Buttons[toolBar1.Buttons.Count-5].Enabled=false;	//上张
				toolBar1.Buttons[toolBar1.Buttons.Count-4].Enabled=false;	//下张
				toolBar1.Buttons[toolBar1.Buttons.Count-3].Enabled=false;	//末尾
			}
			else
			{
				toolBar1.Buttons[0].Enabled=true;	//新增
				toolBar1.Buttons[1].Enabled=true;	//编辑
				toolBar1.Buttons[2].Enabled=true;	//删除
				toolBar1.Buttons[4].Enabled=false;	//保存
				toolBar1.Buttons[5].Enabled=false;	//取消
				toolBar1.Buttons[7].Enabled=true;	//反审
				toolBar1.Buttons[9].Enabled=true;	//打印
				// With no custom buttons there are 17 buttons, so Count-6 is index 11, the Top
				// button. Two custom buttons make it index 13.
				toolBar1.Buttons[toolBar1.Buttons.Count-6].Enabled=true;	//首张
				toolBar1.Buttons[toolBar1.Buttons.Count-5].Enabled=true;	//上张
				toolBar1.Buttons[toolBar1.Buttons.Count-4].Enabled=true;	//下张
				toolBar1.Buttons[toolBar1.Buttons.Count-3].Enabled=true;	//末尾
			}
			
			// Button 7 keeps its Check tag either way; only its caption switches between check and
			// uncheck.
			if( this.FormIsChecked() )
			{
				toolBar1.Buttons[7].Text=Dictionary["btnUnCheck_Text"];
			}
			else
			{
				toolBar1.Buttons[7].Text=Dictionary["btnCheck_Text"];
			}
		}

		/// <summary>
		/// 打印单据
		/// </summary>
		protected virtual void DoPrint()
		{
			//如果找不到表单解析模板，要报错
			PrintingForm frm=new PrintingForm();
			// Sharing the editor's MDI parent opens the print window as a sibling child in the
			// same container.
			frm.MdiParent=this.MdiParent;

			// A result of 0 shows the print window. A result of -1, and every other value, each
			// show their own error and then close the window without showing it.
			int Result=frm.LoadForm(this.ReportID,this.FormID);
			if( Result==0 )
			{
				frm.Show();
			}
			else if( Result==-1 )
			{
				MessageBox.Show(Dictionary["Msg_ReportTemplateError"],Dictionary["Cap_PrintErr"],MessageBoxButtons.OK,MessageBoxIcon.Error);
				frm.Close();
			}
			else
			{
				MessageBox.Show(Dictionary["Msg_ReportDataSourceErr"],Dictionary["Cap_PrintErr"],MessageBoxButtons.OK,MessageBoxIcon.Error);
				frm.Close();
			}
		}

		/// <summary>
		/// Hook run by the Load handler after the toolbar is built and before the record is loaded.
		/// </summary>
		protected virtual void DoSomething()
		{
		}

		/// <summary>
		/// Runs after LoadForm and LoadDetails, before InitGrid.
		/// </summary>
		protected virtual void InitUI()
		{
		}

		#endregion

		#region ----------Windows 窗体设计器生成的代码---------
		/// <summary>
		/// Setting KeyPreview here lets FormEditor_KeyDown see keystrokes before the focused
		/// control does. The toolbar click, KeyDown, Closing and Load handlers are wired here as
		/// well.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormEditor));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.toolBar1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(744, 40);
			this.panel1.TabIndex = 4;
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
			this.toolBar1.Size = new System.Drawing.Size(744, 28);
			this.toolBar1.TabIndex = 2;
			this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// FormEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(744, 413);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FormEditor";
			this.Text = "FormEditor";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEditor_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormEditor_Closing);
			this.Load += new System.EventHandler(this.FormEditor_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region ----------事件处理---------

		protected virtual void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Dispatch uses each button's Tag string, not its position. Custom buttons with other
			// tags reach the default branch and do nothing here unless a derived form overrides
			// this handler.
			switch( e.Button.Tag.ToString() )
			{
				case "Add":
					//判断有否权限
					if( !this.Permissions.IsAddable )
					{
						MessageBox.Show(Dictionary["Msg_PermissionLimit"],Dictionary["Cap_PermissionLimit"],MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
					
					// Keeping the old id lets Cancel return to the record shown before Add.
					// LoadForm and LoadDetails then run with FormID 0.
					OldFormID=FormID;
					FormID=0;
					EditingStatus=1;

					LoadForm();
					LoadDetails();
					ChangeToolbarStatus();
					break;
				case "Edit":
					if( this.Permissions.IsEditable )
					{
						// A checked record can't be edited; the state stays at viewing.
						if( FormIsChecked() )
						{
							MessageBox.Show(Dictionary["Msg_RecordIsChecked"],Dictionary["Cap_OperationTip"],MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
						else
						{
							OldFormID=FormID;
							EditingStatus=2;
							ChangeToolbarStatus();
						}
					}
					else
					{
						MessageBox.Show(Dictionary["Msg_PermissionLimit"],Dictionary["Cap_PermissionLimit"],MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
					break;
				case "Delete":
					if( Permissions.IsDeleteable )
					{
						if( FormIsChecked() )
						{
							MessageBox.Show(Dictionary["Msg_RecordIsChecked"],Dictionary["Cap_OperationTip"],MessageBoxButtons.OK,MessageBoxIcon.Error);
							return;
						}

						//删除确认
						if( MessageBox.Show(Dictionary["Msg_DeletionQuery"],Dictionary["Cap_OperationQuery"],MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes )
						{
							// The neighbour is picked before DeleteData runs, because afterwards
							// the current record no longer exists to step from. It tries the
							// previous record first, then the next one (0 or less is no such
							// record). If both are 0, FormID becomes 0 and the reload shows no record.
							int NewFormID=this.GetNextFormID(1);
							if( NewFormID<=0 )
							{
								NewFormID=this.GetNextFormID(2);
							}

							//写操作记录(删除前写,GetFormNO 还能查到单号)
							WriteLogs(0);

							DeleteData();

							FormID=NewFormID;
							LoadForm();
							LoadDetails();
							ChangeToolbarStatus();
						}
					}
					else
					{
						MessageBox.Show(Dictionary["Msg_PermissionLimit"],Dictionary["Cap_PermissionLimit"],MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
					break;
				case "Save":
					//检验必输项
					if( !this.IsValidated() )
					{
						return;
					}

			        //保存数据
					if( SaveData() )
					{
						//写操作记录
						WriteLogs(this.EditingStatus);
					
						// The log call above records 1 for a saved new record and 2 for a saved
						// edit, so it must run before EditingStatus is reset to 0 here.
						EditingStatus=0;
						LoadForm();
						LoadDetails();
						ChangeToolbarStatus();
					}
					break;
				case "Cancel":
					// OldFormID was set on Load, by Add or by Edit, so cancelling returns to the
					// record shown before it.
					FormID=OldFormID;
					EditingStatus=0;
					LoadForm();
					LoadDetails();
					ChangeToolbarStatus();
					break;
				case "Check":
					if( this.Permissions.IsCheckable )
					{
						// Checking and unchecking share this branch. When CanBeUnChecked returns
						// false, the click is ignored without a message.
						if( this.CanBeUnChecked() )
						{
							// After CheckForm the log action is 3, alongside 0 for Delete and 1 or
							// 2 for Save.
							CheckForm();
							//写操作记录
							WriteLogs(3);
							ChangeToolbarStatus();
							LoadForm();
							LoadDetails();
						}
					}
					else
					{
						MessageBox.Show(Dictionary["Msg_PermissionLimit"],Dictionary["Cap_PermissionLimit"],MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
					break;
				case "Print":
					//检查表单有否设置单据打印
					if( this.ReportID==0 )
					{
						MessageBox.Show(Dictionary["Msg_NoReportSetted"],Dictionary["Cap_PrintErr"],MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}

					//打印表单
					this.DoPrint();
					break;
				case "Top":
					int FirstFormID=0;
					// On success GetNextFormID runs twice, once to test and once to use the
					// result. A result of 0 or less keeps the current FormID, so the reload stays
					// on the same record. Previous, Next and Bottom follow the same pattern with
					// directions 1, 2 and 3.
					if( GetNextFormID(0)>0 )
					{
						FirstFormID=GetNextFormID(0);
					}
					else
					{
						FirstFormID=FormID;
					}

					FormID=FirstFormID;
					LoadForm();
					LoadDetails();
					ChangeToolbarStatus();
					break;
				case "Previous":
					int PriorFormID=0;
					if( GetNextFormID(1)>0 )
					{
						PriorFormID=GetNextFormID(1);
					}
					else
					{
						PriorFormID=FormID;
					}

					FormID=PriorFormID;
					LoadForm();
					LoadDetails();
					ChangeToolbarStatus();
					break;
				case "Next":
					int NextFormID=0;
					if( GetNextFormID(2)>0 )
					{
						NextFormID=GetNextFormID(2);
					}
					else
					{
						NextFormID=FormID;
					}

					FormID=NextFormID;
					LoadForm();
					LoadDetails();
					ChangeToolbarStatus();
					break;
				case "Bottom":
					int LastFormID=0;
					if( GetNextFormID(3)>0 )
					{
						LastFormID=GetNextFormID(3);
					}
					else
					{
						LastFormID=FormID;
					}

					FormID=LastFormID;
					LoadForm();
					LoadDetails();
					ChangeToolbarStatus();
					break;
				case "Exit":
					// Close raises Closing, so leaving while adding or editing still asks first.
					Close();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Stores permissions, status and ids, takes the current Text as Caption, builds the
		/// toolbar and then shows the window. Showing raises Load the first time, which rebuilds
		/// the toolbar, copies FormID into OldFormID and loads the record.
		/// </summary>
		public void LoadForm( int editingStatus,int formID,int reportID,SystemFramework.UserPermissions p )
		{
			this.Permissions=p;
			this.EditingStatus=editingStatus;
			this.FormID=formID;
			this.ReportID=reportID;
			this.Caption=this.Text;

			this.InitToolbar();
			ChangeToolbarStatus();
			this.Show();

		}

		private void FormEditor_Load(object sender, System.EventArgs e)
		{
			// With this copy taken, Cancel right after opening returns to the record that was
			// opened.
			OldFormID=FormID;

			this.InitToolbar();
			ChangeToolbarStatus();
			DoSomething();
			LoadForm();
			LoadDetails();
			InitUI();
			this.InitGrid();
		}

		private void InitToolbar()
		{
			// Clearing first means the two builds, one from the public LoadForm and one from Load,
			// don't stack duplicate buttons.
			toolBar1.Buttons.Clear();
			
			ToolBarButton toolBarButton1=new ToolBarButton(Dictionary["btnAdd_Text"]);
			toolBarButton1.Tag="Add";
			toolBarButton1.ImageIndex=0;
			toolBar1.Buttons.Add(toolBarButton1);
			
			toolBarButton1=new ToolBarButton(Dictionary["btnEdit_Text"]);
			toolBarButton1.Tag="Edit";
			toolBarButton1.ImageIndex=1;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton(Dictionary["btnDelete_Text"]);
			toolBarButton1.Tag="Delete";
			toolBarButton1.ImageIndex=2;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton();
			toolBarButton1.Style=ToolBarButtonStyle.Separator;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton(Dictionary["btnSave_Text"]);
			toolBarButton1.Tag="Save";
			toolBarButton1.ImageIndex=3;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton(Dictionary["btnCancel_Text"]);
			toolBarButton1.Tag="Cancel";
			toolBarButton1.ImageIndex=4;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton();
			toolBarButton1.Style=ToolBarButtonStyle.Separator;
			toolBar1.Buttons.Add(toolBarButton1);

			// The caption depends on FormIsChecked at build time; ChangeToolbarStatus updates it
			// later.
			if( FormIsChecked() )
			{
				toolBarButton1=new ToolBarButton(Dictionary["btnUnCheck_Text"]);
			}
			else
			{
				toolBarButton1=new ToolBarButton(Dictionary["btnCheck_Text"]);
			}
			
			toolBarButton1.Tag="Check";
			toolBarButton1.ImageIndex=5;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton();
			toolBarButton1.Style=ToolBarButtonStyle.Separator;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton(Dictionary["btnPrint_Text"]);
			toolBarButton1.Tag="Print";
			toolBarButton1.ImageIndex=6;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton();
			toolBarButton1.Style=ToolBarButtonStyle.Separator;
			toolBar1.Buttons.Add(toolBarButton1);

			// Custom buttons go after the fourth separator and before navigation, which is why
			// ChangeToolbarStatus counts the navigation buttons from the end.
			InitCustomizedToolbarButtons();
			
			toolBarButton1=new ToolBarButton(Dictionary["btnTop_Text"]);
			toolBarButton1.Tag="Top";
			toolBarButton1.ImageIndex=9;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton(Dictionary["btnPrevious_Text"]);
			toolBarButton1.Tag="Previous";
			toolBarButton1.ImageIndex=10;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton(Dictionary["btnNext_Text"]);
			toolBarButton1.Tag="Next";
			toolBarButton1.ImageIndex=11;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton(Dictionary["btnLast_Text"]);
			toolBarButton1.Tag="Bottom";
			toolBarButton1.ImageIndex=12;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton();
			toolBarButton1.Style=ToolBarButtonStyle.Separator;
			toolBar1.Buttons.Add(toolBarButton1);

			toolBarButton1=new ToolBarButton(Dictionary["btnExit_Text"]);
			toolBarButton1.Tag="Exit";
			toolBarButton1.ImageIndex=8;
			toolBar1.Buttons.Add(toolBarButton1);
		}

		//写操作日志
		private void WriteLogs( int editingStatus )
		{
			// The action column gets the status code passed in. The brief gets the form number
			// from GetFormNO, with single quotes doubled to fit inside the quoted SQL value.
			string ActionString="insert into systemlogs(userid,moduleid,action,brief) values("
				+ SystemFramework.Global.UserID.ToString()+","
				+ this.ModuleID.ToString()+","
				+ editingStatus.ToString()+",'"
				+ this.GetFormNO().Replace("'","''")+"')";

			DbCommon.clsDbCommon dbCommon=new DbCommon.clsDbCommon();
			dbCommon.ExecuteNonQuery(ActionString);
		}

		//获得当前单据编码
		private string GetFormNO()
		{
			// Two lookups are made: first the table name for FormsObjectID in systemobjects, then
			// that table's formno for FormID. A null dataset, or an empty first table at either
			// step, yields an empty string.
			string FormNO="";

			//获得表单对应的表名
			string GetTableNameString="select tablename from systemobjects where id="+this.FormsObjectID.ToString();
			DbCommon.clsDbCommon dbCommon=new DbCommon.clsDbCommon();
			System.Data.DataSet ds=dbCommon.GetCachedDataset(GetTableNameString);

			if( ds==null )
			{
				return "";
			}
			if( ds.Tables[0].Rows.Count==0 )
			{
				return "";
			}
			else
			{
				string TableName=ds.Tables[0].Rows[0][0].ToString();

				//获得表单编码
				string GetFormNOString="select formno from "+TableName+" where id="+this.FormID.ToString();
				ds=dbCommon.GetCachedDataset(GetFormNOString);

				if( ds==null )
				{
					return "";
				}
				if( ds.Tables[0].Rows.Count==0 )
				{
					return "";
				}
				else
				{
					return ds.Tables[0].Rows[0][0].ToString();
				}

			}
			
		}

		#region --------------子表编辑------------
		private void FormEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Alt shortcuts reuse the toolbar handler by passing the button at a fixed index, so
			// they follow the same layout as ChangeToolbarStatus; Exit is the last button.
			if( e.Alt==true )
			{
				// The lowercased name of the key is matched, so Keys.S gives "s". Alt+S runs Save
				// and Alt+U runs Cancel, through buttons 4 and 5.
				switch( e.KeyCode.ToString().ToLower() )
				{
					case "a":
						this.toolBar1_ButtonClick(toolBar1.Buttons[0],new System.Windows.Forms.ToolBarButtonClickEventArgs(toolBar1.Buttons[0]));
						break;
					case "e":
						this.toolBar1_ButtonClick(toolBar1.Buttons[1],new System.Windows.Forms.ToolBarButtonClickEventArgs(toolBar1.Buttons[1]));
						break;
					case "d":
						this.toolBar1_ButtonClick(toolBar1.Buttons[2],new System.Windows.Forms.ToolBarButtonClickEventArgs(toolBar1.Buttons[2]));
						break;
					case "s":
						this.toolBar1_ButtonClick(toolBar1.Buttons[4],new System.Windows.Forms.ToolBarButtonClickEventArgs(toolBar1.Buttons[4]));
						break;
					case "u":
						this.toolBar1_ButtonClick(toolBar1.Buttons[5],new System.Windows.Forms.ToolBarButtonClickEventArgs(toolBar1.Buttons[5]));
						break;
					case "c":
						this.toolBar1_ButtonClick(toolBar1.Buttons[7],new System.Windows.Forms.ToolBarButtonClickEventArgs(toolBar1.Buttons[7]));
						break;
					case "p":
						this.toolBar1_ButtonClick(toolBar1.Buttons[9],new System.Windows.Forms.ToolBarButtonClickEventArgs(toolBar1.Buttons[9]));
						break;
					case "x":
						this.toolBar1_ButtonClick(toolBar1.Buttons[toolBar1.Buttons.Count-1],new System.Windows.Forms.ToolBarButtonClickEventArgs(toolBar1.Buttons[toolBar1.Buttons.Count-1]));
						break;
				}
			}// Alt Key
			else if( e.Control==true )
			{
				// Control combinations are passed over without any handling here.
				return;
			}
			else
			{
				// Enter removes any trailing CR or LF it put into the active control, then moves
				// focus to the next field.
				if( e.KeyCode==System.Windows.Forms.Keys.Return )
				{
					this.ActiveControl.Text=this.ActiveControl.Text.TrimEnd(new char[]{'\r','\n',});
					this.SelectNextControl(this.ActiveControl,true,true,true,true);
				}
			}

		}

		#endregion

		//询问是否退出
		private void FormEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only adding or editing asks for confirmation; any answer other than Yes cancels the
			// close.
			if( EditingStatus!=0 )
			{
				if( MessageBox.Show(Dictionary["Msg_QuitingQuery"],Dictionary["Cap_QuitingQuery"],MessageBoxButtons.YesNo,MessageBoxIcon.Question)!=DialogResult.Yes )
				{
					e.Cancel=true;
				}
			}
		}

		#endregion
	}
}
