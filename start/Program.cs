// The start: a stand-in for the menu program, which signs the user in and opens this screen from
// its DLL and is not part of this repository. There is no sign-in here: the company, user, access
// flags, menu description, branch and connection that the menu would hand the screen are read
// from App.config and stand in for the signed-in user.
using System;
using System.Configuration;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using modADAcctsRestricted;
using MODADACCTSRESTRICTED;

namespace StartADAcctsRestricted
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			DBFunctions.dsnCompType = ConfigurationManager.AppSettings["dsnCompType"];
			DBFunctions.dsnCompStr = ConfigurationManager.AppSettings["dsnCompStr"];
			ADModule.sCompName = ConfigurationManager.AppSettings["sCompName"];
			ADModule.sUserId = ConfigurationManager.AppSettings["sUserId"];
			ADModule.sBranCode = Conversions.ToDouble(ConfigurationManager.AppSettings["sBranCode"]);
			SysModule.sAccess = ConfigurationManager.AppSettings["sAccess"];
			SysModule.sMenudesc = ConfigurationManager.AppSettings["sMenudesc"];
			SysModule.sComponentPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
			ADModule.InitBranch();
			Application.Run(new ADAcctsRestricted());
		}
	}
}
