/*
 * An editor for a sample_orders header, built on FormEditor, which keys everything on FormID and
 * FormDate. The order lines from sample_orderlines are shown read-only in a grid. Saving writes
 * only the header, through Program.Save. The check flag is a toggle: FormIsChecked reads it,
 * CanBeUnChecked lets only the recorded checker clear it, and CheckForm flips it and stamps the
 * current user. Deleting removes the lines and then the header in one command.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CommonForms;
using DbCommon;
using Npgsql;
using SystemFramework;

namespace CommonFormsExample
{
	/// <summary>
	/// FormEditor over sample_orders: one order with its lines from sample_orderlines.
	/// </summary>
	public class OrderEditor : FormEditor
	{
		protected TextBox txtFormNo;
		protected TextBox txtCustomer;
		protected TextBox txtAmount;
		protected DataGrid gridLines;
		private clsDbCommon db=new clsDbCommon();

		public OrderEditor()
		{
			string[] captions={"Order No","Customer","Amount"};
			// Each assignment inside the initializer fills a field and an array slot at once. The
			// loop then puts row i at y 60+32i, so row 2 has its label at y 124 and its box at
			// 122, with TabIndex i.
			TextBox[] boxes={txtFormNo=new TextBox(),txtCustomer=new TextBox(),txtAmount=new TextBox()};
			for (int i=0;i<boxes.Length;i++)
			{
				Label lbl=new Label();
				lbl.Text=captions[i];
				lbl.SetBounds(20,60+i*32,80,20);
				boxes[i].SetBounds(110,58+i*32,200,20);
				boxes[i].TabIndex=i;
				Controls.Add(lbl);
				Controls.Add(boxes[i]);
			}
			gridLines=new DataGrid();
			gridLines.SetBounds(20,160,700,230);
			// Lines are only displayed here; no method writes sample_orderlines except DeleteData.
			gridLines.ReadOnly=true;
			Controls.Add(gridLines);
			Text="Orders";
		}

		protected override void LoadForm()
		{
			txtFormNo.Text="";
			txtCustomer.Text="";
			txtAmount.Text="";
			// FormDate defaults to today and keeps that value when no row is found, as for a new
			// order or a failed query.
			FormDate=DateTime.Today;
			DataSet ds=db.GetCachedDataset("select formno,formdate,customer,amount from sample_orders where id=@id",new NpgsqlParameter("id",FormID));
			if (ds!=null && ds.Tables[0].Rows.Count>0)
			{
				DataRow row=ds.Tables[0].Rows[0];
				txtFormNo.Text=row["formno"].ToString();
				txtCustomer.Text=row["customer"].ToString();
				txtAmount.Text=row["amount"].ToString();
				FormDate=(DateTime)row["formdate"];
			}
		}

		protected override void ChangeToolbarStatus()
		{
			base.ChangeToolbarStatus();
			// The chained assignment gives all three boxes the same read-only state.
			txtFormNo.ReadOnly=txtCustomer.ReadOnly=txtAmount.ReadOnly=EditingStatus==0;
		}

		protected override void LoadDetails()
		{
			DataSet ds=db.GetCachedDataset("select itemname,quantity from sample_orderlines where formid=@id order by id",new NpgsqlParameter("id",FormID));
			// On a failed query the grid keeps its previous DataSource.
			if (ds!=null)
				gridLines.DataSource=ds.Tables[0];
		}

		protected override bool SaveData()
		{
			decimal amount;
			if (!decimal.TryParse(txtAmount.Text,out amount))
				return false;
			// FormDate goes to the database as held by the base class; the boxes provide the other
			// fields.
			int id=Program.Save(db,EditingStatus==1,"insert into sample_orders(formno,formdate,customer,amount) values(@formno,@formdate,@customer,@amount) returning id",
				"update sample_orders set formno=@formno,formdate=@formdate,customer=@customer,amount=@amount where id=@id",FormID,
				new NpgsqlParameter("formno",txtFormNo.Text),new NpgsqlParameter("formdate",FormDate),
				new NpgsqlParameter("customer",txtCustomer.Text),new NpgsqlParameter("amount",amount),new NpgsqlParameter("id",FormID));
			if (id==0)
				return false;
			// After an insert, FormID moves to the new order's id.
			FormID=id;
			return true;
		}

		protected override int GetNextFormID(int Direction)
		{
			return Program.NextID(db,"sample_orders",FormID,Direction);
		}

		protected override bool FormIsChecked()
		{
			DataSet ds=db.GetCachedDataset("select checked from sample_orders where id=@id",new NpgsqlParameter("id",FormID));
			// The result is false when the query fails or the order is missing. The check flag is
			// stored as int, with 1 meaning checked.
			return ds!=null && ds.Tables[0].Rows.Count>0 && (int)ds.Tables[0].Rows[0][0]==1;
		}

		/// <summary>
		/// A checked order can be unchecked only by the user who checked it.
		/// </summary>
		protected override bool CanBeUnChecked()
		{
			DataSet ds=db.GetCachedDataset("select checked,checker from sample_orders where id=@id",new NpgsqlParameter("id",FormID));
			if (ds==null || ds.Tables[0].Rows.Count==0)
				return false;
			DataRow row=ds.Tables[0].Rows[0];
			// An unchecked order always passes. A checked one passes only for its checker: with
			// checker 5 and Global.UserID 1 the result is false.
			return (int)row["checked"]==0 || row["checker"].Equals(Global.UserID);
		}

		protected override void CheckForm()
		{
			// Because 1-checked flips 0 and 1, this one statement both checks and unchecks, and
			// records the current user either way.
			db.ExecuteNonQuery("update sample_orders set checked=1-checked,checker=@user,checkeddate=getdate() where id=@id",
				new NpgsqlParameter("user",Global.UserID),new NpgsqlParameter("id",FormID));
		}

		protected override void DeleteData()
		{
			// The lines are removed before their header, and both statements share the single @id
			// parameter.
			db.ExecuteNonQuery("delete from sample_orderlines where formid=@id;delete from sample_orders where id=@id",new NpgsqlParameter("id",FormID));
		}
	}
}
