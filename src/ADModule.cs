using System.Data;
using Microsoft.VisualBasic.CompilerServices;

namespace modADAcctsRestricted
{
	/// <summary>
	/// The signed-in company, user and current branch, and the branch's accounts.
	/// </summary>
	public static class ADModule
	{
		public static string sCompName = "";
		public static string sUserId = "";
		public static double sBranCode;
		public static string sBranDesc = "";

		/// <summary>
		/// Every account of the chart of accounts with its alowview in ADUserAccts for the
		/// branch, DBNull where the branch has none.
		/// </summary>
		public static DataTable Get_Branch_Accounts(double brancode)
		{
			return DBFunctions.Get_DataTable(DBFunctions.dsnCompType, DBFunctions.dsnCompStr,
				"select a.acctcode, a.acctdesc, u.alowview from GLAccounts a " +
				"left join ADUserAccts u on u.acctcode = a.acctcode and u.brancode = @p0 order by a.acctcode", brancode);
		}

		/// <summary>
		/// Reads the description of the current branch sBranCode into sBranDesc.
		/// </summary>
		public static void InitBranch()
		{
			DataTable dataTable = DBFunctions.Get_DataTable(DBFunctions.dsnCompType, DBFunctions.dsnCompStr,
				"select brandesc from ADBranch where brancode = @p0", sBranCode);
			sBranDesc = dataTable.Rows.Count > 0 ? Conversions.ToString(dataTable.Rows[0]["brandesc"]) : "";
		}
	}
}
