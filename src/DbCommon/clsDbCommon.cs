using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace DbCommon
{
	/// <summary>
	/// Runs SQL on the database named by the connection string "DbCommon" in the program's configuration.
	/// </summary>
	public class clsDbCommon
	{
		protected static string ConnectionString
		{
			get{return ConfigurationManager.ConnectionStrings["DbCommon"].ConnectionString;}
		}

		/// <summary>
		/// Runs a command and returns the number of rows it changed, or -1 when it fails.
		/// </summary>
		public int ExecuteNonQuery(string sql,params NpgsqlParameter[] parameters)
		{
			try
			{
				using (NpgsqlConnection conn=new NpgsqlConnection(ConnectionString))
				using (NpgsqlCommand cmd=new NpgsqlCommand(sql,conn))
				{
					cmd.Parameters.AddRange(parameters);
					conn.Open();
					return cmd.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("DbCommon: "+ex.Message);
				return -1;
			}
		}

		/// <summary>
		/// Reads the result of a query, one table per statement (statements separated by ';'), or null when it fails.
		/// </summary>
		public DataSet GetCachedDataset(string sql,params NpgsqlParameter[] parameters)
		{
			try
			{
				using (NpgsqlConnection conn=new NpgsqlConnection(ConnectionString))
				using (NpgsqlCommand cmd=new NpgsqlCommand(sql,conn))
				{
					cmd.Parameters.AddRange(parameters);
					DataSet ds=new DataSet();
					new NpgsqlDataAdapter(cmd).Fill(ds);
					return ds;
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("DbCommon: "+ex.Message);
				return null;
			}
		}
	}
}
