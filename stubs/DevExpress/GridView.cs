// Stand-in for the grid library Query uses: the views. A GridView makes one column per column of the
// bound DataTable; a row handle is the row's index in that table.
namespace DevExpress.XtraGrid.Views.Base
{
	using System.ComponentModel;
	using System.Data;

	public abstract class BaseView : Component, ISupportInitialize
	{
		public GridControl GridControl { get; set; }

		public string Name { get; set; }

		internal abstract void Bind(DataTable table);

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Windows.Forms;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Views.Base;

	public class GridView : BaseView
	{
		private DataTable table;
		private ComboBox editor;
		private GridColumn editColumn;
		private int editRow;
		private bool filling;

		public List<GridColumn> Columns { get; } = new List<GridColumn>();

		public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

		public GridOptionsView OptionsView { get; } = new GridOptionsView();

		public int RowCount
		{
			get { return table == null ? 0 : table.Rows.Count; }
		}

		public int FocusedRowHandle
		{
			get { return GridControl.Grid.CurrentCell == null ? -1 : GridControl.Grid.CurrentCell.RowIndex; }
		}

		public object GetRowCellValue(int rowHandle, GridColumn column)
		{
			return table.Rows[rowHandle][column.FieldName];
		}

		public void SetRowCellValue(int rowHandle, GridColumn column, object value)
		{
			// Handles outside the rows are ignored.
			if (rowHandle < 0 || rowHandle >= table.Rows.Count)
				return;
			table.Rows[rowHandle][column.FieldName] = value;
		}

		internal override void Bind(DataTable table)
		{
			DataGridView grid = GridControl.Grid;
			this.table = table;
			Columns.Clear();
			grid.Columns.Clear();
			grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
			foreach (DataColumn dc in table.Columns)
			{
				DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
				c.DataPropertyName = dc.ColumnName;
				c.HeaderText = dc.ColumnName;
				c.SortMode = OptionsCustomization.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
				grid.Columns.Add(c);
				Columns.Add(new GridColumn(dc.ColumnName, c));
			}
			grid.DataSource = table;
			if (editor == null)
			{
				editor = new ComboBox();
				editor.Visible = false;
				grid.Controls.Add(editor);
				grid.CellBeginEdit += Grid_CellBeginEdit;
				grid.CellClick += Grid_CellClick;
				editor.TextChanged += Editor_TextChanged;
				editor.SelectedIndexChanged += Editor_SelectedIndexChanged;
				editor.Leave += delegate
				{
					editColumn = null;
					editor.Visible = false;
				};
			}
		}

		private void Grid_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex].ColumnEdit != null)
				GridControl.Grid.BeginEdit(false);
		}

		// A column with a ColumnEdit is edited in a combo box laid over the cell.
		private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			GridColumn column = Columns[e.ColumnIndex];
			if (column.ColumnEdit == null)
				return;
			e.Cancel = true;
			filling = true;
			editColumn = column;
			editRow = e.RowIndex;
			editor.Items.Clear();
			editor.Items.AddRange(column.ColumnEdit.Items.ToArray());
			editor.Text = GetRowCellValue(editRow, column).ToString();
			editor.Bounds = GridControl.Grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
			editor.Visible = true;
			editor.Focus();
			filling = false;
		}

		// Typed text goes to the cell at once, so OK reads it even when pressed by Enter.
		private void Editor_TextChanged(object sender, EventArgs e)
		{
			if (!filling && editColumn != null)
				SetRowCellValue(editRow, editColumn, editor.Text);
		}

		private void Editor_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (filling || editColumn == null || editor.SelectedIndex < 0)
				return;
			SetRowCellValue(editRow, editColumn, editor.SelectedItem);
			editColumn.ColumnEdit.RaiseSelectedIndexChanged(editor);
		}
	}

	public class GridOptionsCustomization
	{
		public bool AllowColumnMoving { get; set; } = true;

		// The hosted grid has no filter row, so this is only kept.
		public bool AllowFilter { get; set; } = true;

		public bool AllowSort { get; set; } = true;
	}

	public class GridOptionsView
	{
		// The hosted grid has no group panel, so this is only kept.
		public bool ShowGroupPanel { get; set; } = true;
	}
}
