// Stand-in for the grid library Query uses: the grid control. It hosts a DataGridView bound to the
// DataTable given as DataSource; its main view builds the columns and answers for the cells.
namespace DevExpress.XtraGrid
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Windows.Forms;
	using DevExpress.XtraGrid.Views.Base;

	public class GridControl : Control, ISupportInitialize
	{
		internal readonly DataGridView Grid = new DataGridView();
		private object dataSource;

		public GridControl()
		{
			Grid.Dock = DockStyle.Fill;
			Grid.AutoGenerateColumns = false;
			Grid.AllowUserToAddRows = false;
			Grid.AllowUserToDeleteRows = false;
			// Typed text is kept when the focus goes elsewhere, e.g. to the OK button.
			Grid.Leave += delegate { Grid.EndEdit(); };
			Controls.Add(Grid);
		}

		public BaseView MainView { get; set; }

		public ViewCollection ViewCollection { get; } = new ViewCollection();

		public EmbeddedNavigator EmbeddedNavigator { get; } = new EmbeddedNavigator();

		public object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				MainView.Bind(value as DataTable);
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class ViewCollection : List<BaseView>
	{
	}

	public class EmbeddedNavigator
	{
		public string Name { get; set; }
	}
}
