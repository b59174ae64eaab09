namespace modADAcctsRestricted
{
	/// <summary>
	/// The menu program's settings for the screen it opens: where its components lie, the
	/// menu entry's description and the signed-in user's access flags for that entry.
	/// </summary>
	public static class SysModule
	{
		public static string sComponentPath = "";
		public static string sMenudesc = "";
		public static string sAccess = "";
	}
}
