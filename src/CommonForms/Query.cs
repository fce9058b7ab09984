/*
 * Shows a modal grid of 13 rows in which the user builds a filter row by row from brackets, a
 * field, an operator, a value and an and/or. The form turns those rows into a condition string and
 * also into a saved form that can refill the grid later. LoadForm sets the object id, fills the
 * grid through LoadData, restores any saved form through LoadOldCondition and then shows the
 * dialog. The OK handler reads the rows in order and turns each valid row into text according to
 * the column's data type. It joins the rows by the previous row's and/or and stores both strings
 * in fields that LoadForm hands back once the dialog closes.
 */
namespace CommonForms
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Reflection;
	using DbCommon;
	using SystemFramework;
	
	/// <summary>
	/// Query 的摘要说明。
	/// </summary>
	public class Query : System.Windows.Forms.Form
	{
		private DevExpress.XtraGrid.GridControl gridControl1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Condition text built by the OK handler and returned by LoadForm; it stays empty when the
		/// dialog is closed without pressing OK.
		/// </summary>
		string ConditionString = "";
        /// <summary>
        /// Saved grid form: each used row becomes bracket^field^operator^value^bracket^, and rows
        /// are joined by the and/or followed by '|'. LoadOldCondition reads it back, and LoadForm
        /// passes it out through its ref argument.
        /// </summary>
        string cs = "";


		private int ObjectID = 0;

		private static readonly string[] Operators = new string[] { "like", "=", "<>", ">", ">=", "<", "<=" };

		/// <summary>
		/// True when every char of s is c, so "((" passes and "(a" fails; an empty string also
		/// passes, which lets rows with no brackets through.
		/// </summary>
		private static bool IsRepeated(string s, char c)
		{
			foreach (char ch in s)
			{
				if (ch != c)
					return false;
			}
			return true;
		}

		public Query()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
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
		/// Blocks until the dialog closes. On cancel, cs still holds the incoming saved form, so
		/// cs1 comes back unchanged and the result is empty. LoadData must run before
		/// LoadOldCondition, because restoring needs the grid's rows and columns.
		/// </summary>
		public string LoadForm(int objectID,ref string cs1)
		{
			this.ObjectID = objectID;
			this.LoadData();
            if (cs1 != "")
            {
                cs = cs1;
                LoadOldCondition();
            }
			this.ShowDialog();
            cs1 = this.cs;
			return this.ConditionString;
		}

        private void LoadOldCondition()
        {
            // Segments map to grid rows in order. For example, "(^Name^=^x^^and|^Qty^>^5^^" gives
            // six cells for row 0, with "and" landing in the and/or column, and six cells for row
            // 1, the last of them empty. Rows that were skipped when saving leave no gap.
            string[] s_para1 = cs.Split('|');
            for (int i = 0; i < s_para1.Length; i++)
            {
                string[] s_para2 = s_para1[i].Split('^');
                for (int j = 0; j < s_para2.Length; j++)
                {

                    gridView1.SetRowCellValue(i, gridView1.Columns[j], s_para2[j]);
                }
            }
        }

		private void LoadData()
		{
			clsSystemObjects obj = new clsSystemObjects(ObjectID,Global.LanguageTag,Global.SecurityLevel,Global.CompanyCode);

            DataTable iDataTable = new System.Data.DataTable();
            DataColumn iDataColumn = new DataColumn("leftparenthesis");
            iDataTable.Columns.Add(iDataColumn);
            iDataColumn = new DataColumn("fields");
            iDataTable.Columns.Add(iDataColumn);
            iDataColumn = new DataColumn("operator");
            iDataTable.Columns.Add(iDataColumn);
            iDataColumn = new DataColumn("queryvalues");
            iDataTable.Columns.Add(iDataColumn);
            iDataColumn = new DataColumn("rightparenthesis");
            iDataTable.Columns.Add(iDataColumn);
            iDataColumn = new DataColumn("andor");
            iDataTable.Columns.Add(iDataColumn);

            // These blank rows are the entries offered for conditions; LoadOldCondition also
            // writes into them by index.
            for (int i = 0; i < 13; i++)
            {
                DataRow iDataRow = iDataTable.NewRow();
                iDataTable.Rows.Add(iDataRow);
            }
            this.gridControl1.DataSource = iDataTable;

			for (int i = 0; i<this.gridView1.Columns.Count;i++)
			{
				this.gridView1.Columns[i].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			}

			DevExpress.XtraEditors.Repository.RepositoryItemComboBox riComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			// Editors are bound by index, so the table's column order above must hold: 0 left
			// brackets, 1 field, 2 operator, 3 value, 4 right brackets, 5 and/or. The OK handler
			// reads the cells by the same indexes.
			gridView1.Columns[0].ColumnEdit = riComboBox;
			riComboBox.Items.Clear();
			string s="(";
			// Offers runs of one to ten '(' characters.
			for (int i = 0;i<10;i++)
			{
				riComboBox.Items.Add(s);
				s+="(";
			}

			DevExpress.XtraEditors.Repository.RepositoryItemComboBox riComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			gridView1.Columns[1].ColumnEdit = riComboBox1;
			riComboBox1.Items.Clear();
			// Only columns flagged as filter keys are offered. The list shows each column's Name,
			// which the OK handler maps back to the column.
			for (int i = 0; i < obj.Columns.Length; i++)
			{
				if (obj.Columns[i].isFilterKey == true)
					riComboBox1.Items.Add(obj.Columns[i].Name);
			}
			riComboBox1.SelectedIndexChanged+=new EventHandler(riComboBox1_SelectedIndexChanged);


			riComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			gridView1.Columns[2].ColumnEdit = riComboBox;
			// These items match the Operators array that the OK handler checks against.
			riComboBox.Items.Add("like");
			riComboBox.Items.Add("=");
			riComboBox.Items.Add("<>");
			riComboBox.Items.Add(">");
			riComboBox.Items.Add(">=");
			riComboBox.Items.Add("<");
			riComboBox.Items.Add("<=");


			riComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			gridView1.Columns[4].ColumnEdit = riComboBox;
			s=")";
			// Offers runs of one to ten ')' characters.
			for (int i = 0;i<10;i++)
			{
				riComboBox.Items.Add(s);
				s+=")";
			}

			riComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			gridView1.Columns[5].ColumnEdit = riComboBox;
			riComboBox.Items.Add("and");
			riComboBox.Items.Add("or");


			this.gridView1.Columns[0].Width=40;
			this.gridView1.Columns[4].Width=40;
			this.gridView1.Columns[5].Width=30;
			this.gridView1.Columns[1].Width=50;
			this.gridView1.Columns[2].Width=30;
			this.InitGridHeaders();

		}

		private void riComboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Choosing a field resets the focused row's operator to like, whatever was chosen
			// before.
			int iSelectRow = gridView1.FocusedRowHandle;
			gridView1.SetRowCellValue(iSelectRow,gridView1.Columns[2],"like");
		}

		private void InitGridHeaders()
		{
			// Captions come from a dictionary in the resource assembly. Both bracket columns share
			// one key, and the and/or caption is fixed text.
			Assembly asm = Assembly.LoadFrom(Global.ResourceDll);
			SystemFramework.Dictionary.Dictionary dic = new SystemFramework.Dictionary.Dictionary(asm,"sc");
			this.gridView1.Columns[0].Caption = dic["Query_Parenthesis"];
			this.gridView1.Columns[1].Caption = dic["Query_Fields"];
			this.gridView1.Columns[2].Caption = dic["Query_Operator"];
			this.gridView1.Columns[3].Caption = dic["Query_Value"];
			this.gridView1.Columns[4].Caption = dic["Query_Parenthesis"];
			this.gridView1.Columns[5].Caption = "连接";

		}


		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Query));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(482, 268);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(133, 273);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(84, 24);
            this.button1.TabIndex = 1;
            this.button1.Text = "确定";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(253, 273);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(84, 24);
            this.button2.TabIndex = 2;
            this.button2.Text = "取消";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // Query
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(482, 300);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.gridControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Query";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "通用查询";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			
			clsSystemObjects obj = new clsSystemObjects(ObjectID,Global.LanguageTag,Global.SecurityLevel,Global.CompanyCode);
			// Keyed by display Name so that a row's field text can be looked up; a later column
			// with the same Name replaces an earlier one.
			Hashtable ht = new Hashtable();
			for (int i = 0; i < obj.Columns.Length; i++)
			{
				ht[obj.Columns[i].Name] = obj.Columns[i];

			}

			// Both outputs are rebuilt from scratch on each press.
			ConditionString = "";
            cs = "";

			DevExpress.XtraGrid.Columns.GridColumn iColumn0 = gridView1.Columns[0];
			DevExpress.XtraGrid.Columns.GridColumn iColumn1 = gridView1.Columns[1];
			DevExpress.XtraGrid.Columns.GridColumn iColumn2 = gridView1.Columns[2];
			DevExpress.XtraGrid.Columns.GridColumn iColumn3 = gridView1.Columns[3];
			DevExpress.XtraGrid.Columns.GridColumn iColumn4 = gridView1.Columns[4];
			DevExpress.XtraGrid.Columns.GridColumn iColumn5 = gridView1.Columns[5];
			// The and/or of the last row that added a condition, written before the next one.
			string andor = "";

			for (int i =0; i < this.gridView1.RowCount;i++)
			{
				// Blank cells hold DBNull, whose ToString gives an empty string; the checks below
				// compare against that.
				string l_tag = gridView1.GetRowCellValue(i,iColumn0).ToString();
				string l_field = gridView1.GetRowCellValue(i,iColumn1).ToString();
				string l_oper = gridView1.GetRowCellValue(i,iColumn2).ToString();
				string l_val = gridView1.GetRowCellValue(i,iColumn3).ToString();
				string r_tag = gridView1.GetRowCellValue(i,iColumn4).ToString();
				string and = gridView1.GetRowCellValue(i,iColumn5).ToString();
				// A row is used only when it has a field that names a column and an operator, its
				// bracket cells hold nothing but '(' or ')', and the operator is in Operators in any
				// case. Rows failing this add no condition and no and/or.
				int l_len = ConditionString.Length;
				int cs_len = cs.Length;
				if (l_field != "" && ht[l_field] != null && l_oper != "" && IsRepeated(l_tag, '(') && IsRepeated(r_tag, ')') && Array.IndexOf(Operators, l_oper.ToLower()) >= 0)
				{
					if ( (ht[l_field] as clsSystemColumn).dataType == CustomDataType.dtString )
					{
						// "like" matches as a prefix. For example, ab becomes 'ab%'. Single quotes
						// are doubled in the condition; the saved form keeps the value as typed.
						if (l_oper.ToLower() == "like" )
						{
							ConditionString += l_tag+ (ht[l_field] as clsSystemColumn).columnName +" "+ l_oper +" '"+ l_val.Replace("'","''") +"%'"+r_tag;
						}
						else
						{
							ConditionString += l_tag+ (ht[l_field] as clsSystemColumn).columnName +" "+ l_oper +" '"+ l_val.Replace("'","''") +"'"+r_tag;
						}
                        cs += l_tag + "^" + l_field + "^" + l_oper + "^" + l_val + "^" + r_tag + "^";
					}
					else if ( (ht[l_field] as clsSystemColumn).dataType == CustomDataType.dtDate || (ht[l_field] as clsSystemColumn).dataType == CustomDataType.dtDateTime  )
					{
						// Date rows using like add nothing. A value that fails to parse falls back
						// to the fixed default in the catch. The value is written as
						// year-month-day without leading zeros, and the saved form keeps that text
						// rather than what was typed.
						if(l_oper.ToLower() != "like")
						{
							DateTime dt;
							try
							{
								dt = DateTime.Parse(l_val);
							}
							catch
							{
								dt = DateTime.Parse("1900-01-01");
							}
							ConditionString += l_tag+ (ht[l_field] as clsSystemColumn).columnName +" "+ l_oper +" '"+ dt.Year.ToString()  + "-"+ dt.Month.ToString()+"-"+ dt.Day.ToString() +"'"+r_tag;
                            cs += l_tag + "^" + l_field + "^" + l_oper + "^" + dt.Year.ToString() + "-" + dt.Month.ToString() + "-" + dt.Day.ToString() + "^" + r_tag + "^";
						}
					}
					else if( (ht[l_field] as clsSystemColumn).dataType == CustomDataType.dtDouble )
					{
						// A value that fails to convert becomes 0. No space separates the operator
						// from the number, so a column amount with >= and 12.5 gives amount>=12.5.
						// Rows using like add nothing.
						double iValue = 0;
						try
						{
							iValue = Convert.ToDouble(l_val);
						}
						catch{}
						if(l_oper.ToLower() != "like")
						{
							ConditionString += l_tag+ (ht[l_field] as clsSystemColumn).columnName +" "+ l_oper + iValue + r_tag;
							cs += l_tag+"^"+l_field+"^"+l_oper+"^"+ iValue +"^"+r_tag+"^";
						}
					}
					else if( (ht[l_field] as clsSystemColumn).dataType == CustomDataType.dtBool)
					{
						// Only = and <> are used. The values y, 1 or true, in any case, mean 1 and
						// are saved as Y; anything else means 0 and is saved as N.
						if(l_oper == "=" || l_oper == "<>")
						{
						bool bValue = false;
						if(l_val.ToLower() == "y" || l_val.ToLower() == "1" || l_val.ToLower() == "true")
						{
							bValue = true;
						}
						if(bValue)
						{
							ConditionString += l_tag+ (ht[l_field] as clsSystemColumn).columnName +" "+ l_oper + "1" + r_tag;
                                cs += l_tag + "^" + l_field + "^" + l_oper + "^" + "Y" + "^" + r_tag + "^";
						}
						else
						{
							ConditionString += l_tag+ (ht[l_field] as clsSystemColumn).columnName +" "+ l_oper + "0" + r_tag;
                                cs += l_tag + "^" + l_field + "^" + l_oper + "^" + "N" + "^" + r_tag + "^";
						}
						}
					}
				}
				// A row that added a condition is joined to the last such row by that row's and/or.
				if (ConditionString.Length > l_len)
				{
					// The first used row has no earlier and/or, so nothing is inserted before it.
					// The joiner goes in front of this row's text, so A then B joined by and gives
					// "A and B". In cs the joiner fills the sixth cell of the previous row's
					// segment.
					if (andor != "")
					{
						this.ConditionString = ConditionString.Insert(l_len, " "+andor+ " ");
						this.cs = cs.Insert(cs_len, andor + "|");
					}
					// Kept as typed; it joins the next used row and is dropped if no such row
					// follows.
					andor = and;
				}
				//如果连接符号为空，即处理完毕。最后一行不需要加and/or
				if (and.ToLower() != "and" && and.ToLower() != "or")
				{
					// Stops at the first row, used or not, whose and/or is neither and nor or in
					// any case. Later rows are ignored even when they are filled.
					break;
				}
			}
			// Closing hands control back to LoadForm, which reads the two fields.
			this.Close();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			// Leaves ConditionString empty and cs as it was loaded.
			this.Close();
		}


	}
}
