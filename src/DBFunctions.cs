using System;
using System.Data;
using Microsoft.VisualBasic;
using MySqlConnector;

namespace modADAcctsRestricted
{
	/// <summary>
	/// Access to the company database. dsnCompType names the kind of database that dsnCompStr
	/// connects to; the company database is MariaDB.
	/// </summary>
	public static class DBFunctions
	{
		public static string dsnCompType = "MariaDB";
		public static string dsnCompStr = "";

		private static MySqlConnection Connect(string dsnType, string dsnStr)
		{
			if (Strings.UCase(dsnType) != "MARIADB")
				throw new NotSupportedException("Database type " + dsnType + " is not supported");
			MySqlConnection connection = new MySqlConnection(dsnStr);
			connection.Open();
			return connection;
		}

		/// <summary>
		/// Runs a statement; returns "" when it succeeds, else the error's message.
		/// </summary>
		public static string Exec_SQL(string dsnType, string dsnStr, string sQuery)
		{
			try
			{
				using (MySqlConnection connection = Connect(dsnType, dsnStr))
				using (MySqlCommand command = new MySqlCommand(sQuery, connection))
					command.ExecuteNonQuery();
				return "";
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}

		/// <summary>
		/// Runs a query whose values are passed as the parameters @p0, @p1 and so on.
		/// </summary>
		public static DataTable Get_DataTable(string dsnType, string dsnStr, string sQuery, params object[] values)
		{
			DataTable dataTable = new DataTable();
			using (MySqlConnection connection = Connect(dsnType, dsnStr))
			using (MySqlCommand command = new MySqlCommand(sQuery, connection))
			{
				for (int i = 0; i < values.Length; i++)
					command.Parameters.AddWithValue("@p" + i, values[i]);
				new MySqlDataAdapter(command).Fill(dataTable);
			}
			return dataTable;
		}
	}
}
