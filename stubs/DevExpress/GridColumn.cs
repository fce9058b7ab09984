// Stand-in for the grid library Query uses: a grid column, shown as a column of the hosted DataGridView.
namespace DevExpress.XtraGrid.Columns
{
	using System.Windows.Forms;
	using DevExpress.Utils;
	using DevExpress.XtraEditors.Repository;

	public class GridColumn
	{
		private readonly DataGridViewColumn column;

		internal GridColumn(string fieldName, DataGridViewColumn column)
		{
			FieldName = fieldName;
			this.column = column;
			AppearanceHeader = new AppearanceObject(column.HeaderCell.Style);
		}

		/// <summary>
		/// FieldName is internal and fixed at construction here, while the library's GridColumn
		/// exposes it as a public, settable property.
		/// </summary>
		internal string FieldName { get; }

		public string Caption
		{
			get { return column.HeaderText; }
			set { column.HeaderText = value; }
		}

		public int Width
		{
			get { return column.Width; }
			set { column.Width = value; }
		}

		public RepositoryItemComboBox ColumnEdit { get; set; }

		public AppearanceObject AppearanceHeader { get; }
	}
}

namespace DevExpress.Utils
{
	using System.Windows.Forms;

	public enum HorzAlignment
	{
		Default,
		Center
	}

	public class AppearanceObject
	{
		internal AppearanceObject(DataGridViewCellStyle style)
		{
			TextOptions = new TextOptions(style);
		}

		public TextOptions TextOptions { get; }
	}

	public class TextOptions
	{
		private readonly DataGridViewCellStyle style;
		private HorzAlignment hAlignment;

		internal TextOptions(DataGridViewCellStyle style)
		{
			this.style = style;
		}

		public HorzAlignment HAlignment
		{
			get { return hAlignment; }
			set
			{
				hAlignment = value;
				style.Alignment = value == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.NotSet;
			}
		}
	}
}
