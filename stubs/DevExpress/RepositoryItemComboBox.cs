// Stand-in for the grid library Query uses: the combo box editor a grid column edits its cells with.
namespace DevExpress.XtraEditors.Repository
{
	using System;
	using System.Collections.Generic;

	public class RepositoryItemComboBox
	{
		public List<object> Items { get; } = new List<object>();

		public event EventHandler SelectedIndexChanged;

		// Raised by the grid when the user picks an item in a cell's editor.
		internal void RaiseSelectedIndexChanged(object editor)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(editor, EventArgs.Empty);
		}
	}
}
