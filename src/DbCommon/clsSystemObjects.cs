/*
 * Loads the metadata of one system object: its base table name, and its columns with their filter
 * flag and data type. Both statements run in one batch, so ds.Tables[0] holds the object and
 * Tables[1] its columns in id order.
 */
using System;
using System.Data;
using Npgsql;

namespace DbCommon
{
	public enum CustomDataType
	{
		dtString,
		dtDate,
		dtDateTime,
		dtDouble,
		dtBool
	}

	/// <summary>
	/// One column of a system object, as listed in systemcolumns.
	/// </summary>
	public class clsSystemColumn
	{
		public string Name;
		public string columnName;
		public bool isFilterKey;
		public CustomDataType dataType;
	}

	/// <summary>
	/// A system object (a screen's table) from systemobjects, with its columns from systemcolumns.
	/// </summary>
	public class clsSystemObjects : clsDbCommon
	{
		/// <summary>
		/// These defaults stay when the query fails or objectID is unknown, so callers get "" and
		/// an empty array, never null.
		/// </summary>
		public string BaseTable="";
		public clsSystemColumn[] Columns=new clsSystemColumn[0];

		public clsSystemObjects(int objectID,string languageTag,int securityLevel,string companyCode)
		{
			DataSet ds=GetCachedDataset("select tablename from systemobjects where id=@id;"+
				"select name,columnname,isfilterkey,datatype from systemcolumns where objectid=@id order by id",
				new NpgsqlParameter("id",objectID));
			if (ds==null || ds.Tables[0].Rows.Count==0)
				return;
			BaseTable=ds.Tables[0].Rows[0][0].ToString();
			DataTable dt=ds.Tables[1];
			Columns=new clsSystemColumn[dt.Rows.Count];
			for (int i=0;i<dt.Rows.Count;i++)
			{
				Columns[i]=new clsSystemColumn();
				Columns[i].Name=dt.Rows[i]["name"].ToString();
				Columns[i].columnName=dt.Rows[i]["columnname"].ToString();
				Columns[i].isFilterKey=(bool)dt.Rows[i]["isfilterkey"];
				// Enum.Parse maps the stored name, e.g. "dtDate" to dtDate; text that matches no
				// member throws ArgumentException.
				Columns[i].dataType=(CustomDataType)Enum.Parse(typeof(CustomDataType),dt.Rows[i]["datatype"].ToString());
			}
		}
	}
}
