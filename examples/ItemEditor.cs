/*
 * A WinForms editor for one row of sample_items, with a name box and a price box on top of the
 * base Editor. The overrides below all work on the inherited ID and on one clsDbCommon. Loading
 * clears and refills the boxes from row ID, and saving inserts or updates through Program.Save and
 * then adopts the returned id. Navigation and printing also key off ID.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CommonForms;
using DbCommon;
using Npgsql;

namespace CommonFormsExample
{
	/// <summary>
	/// Editor over sample_items: one item with its name and price.
	/// </summary>
	public class ItemEditor : Editor
	{
		protected TextBox txtName;
		protected TextBox txtPrice;
		/// <summary>
		/// Each call on this object opens and disposes its own connection.
		/// </summary>
		private clsDbCommon db=new clsDbCommon();

		public ItemEditor()
		{
			Label lblName=new Label();
			lblName.Text="Item";
			lblName.SetBounds(20,70,80,20);
			txtName=new TextBox();
			txtName.SetBounds(110,68,200,20);
			txtName.TabIndex=1;
			Label lblPrice=new Label();
			lblPrice.Text="Price";
			lblPrice.SetBounds(20,110,80,20);
			txtPrice=new TextBox();
			txtPrice.SetBounds(110,108,120,20);
			txtPrice.TabIndex=2;
			Controls.AddRange(new Control[]{lblName,txtName,lblPrice,txtPrice});
			Text="Items";
		}

		protected override void LoadData()
		{
			// The boxes are cleared first, so a missing row or a failed query (null DataSet)
			// leaves them empty instead of showing the previous item.
			txtName.Text="";
			txtPrice.Text="";
			DataSet ds=db.GetCachedDataset("select itemname,price from sample_items where id=@id",new NpgsqlParameter("id",ID));
			if (ds==null || ds.Tables[0].Rows.Count==0)
				return;
			txtName.Text=ds.Tables[0].Rows[0]["itemname"].ToString();
			txtPrice.Text=ds.Tables[0].Rows[0]["price"].ToString();
		}

		protected override void ChangeToolbarStatus()
		{
			base.ChangeToolbarStatus();
			// EditingStatus 0 locks both boxes; any other status unlocks them, and SaveData treats
			// 1 as adding.
			txtName.ReadOnly=EditingStatus==0;
			txtPrice.ReadOnly=EditingStatus==0;
		}

		protected override bool SaveData()
		{
			decimal price;
			// A price that does not parse as decimal, e.g. "abc", fails the save before any SQL
			// runs.
			if (!decimal.TryParse(txtPrice.Text,out price))
				return false;
			// EditingStatus 1 runs the insert, whose RETURNING gives the new id; otherwise the
			// update on row ID runs.
			int id=Program.Save(db,EditingStatus==1,"insert into sample_items(itemname,price) values(@name,@price) returning id",
				"update sample_items set itemname=@name,price=@price where id=@id",ID,
				new NpgsqlParameter("name",txtName.Text),new NpgsqlParameter("price",price),new NpgsqlParameter("id",ID));
			// 0 means the insert returned no row or the update did not change exactly one row.
			if (id==0)
				return false;
			// After an insert, ID becomes the new row's id, so later loads, navigation and
			// printing use it.
			ID=id;
			return true;
		}

		protected override int GetNextID(int Direction)
		{
			return Program.NextID(db,"sample_items",ID,Direction);
		}

		protected override string GetBrief()
		{
			return txtName.Text;
		}

		protected override void DoPrint()
		{
			DataSet ds=db.GetCachedDataset("select id,itemname,price from sample_items where id=@id",new NpgsqlParameter("id",ID));
			if (ds==null)
				return;
			PrintingForm frm=new PrintingForm();
			// The report form is shown only when LoadForm returns 0.
			if (frm.LoadForm(ReportID,ds.Tables[0])==0)
				frm.Show();
		}
	}
}
