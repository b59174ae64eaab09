/*
 * Builds a modal pick list from a fixed SQL query chosen by name and returns one column of the row
 * the user picks. The rows are loaded through DBFunctions with the current connection settings and
 * shown as a details ListView. The row whose returnField matches the current value starts out
 * selected. The dialog is rebuilt from the database on every call and disposed when it closes.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace modADAcctsRestricted
{
	/// <summary>
	/// The pick lists that a screen opens to choose a value.
	/// </summary>
	public static class HelpModule
	{
		/// <summary>
		/// Each query's column order becomes the list's column order, and returnField must name one
		/// of its columns. A helpName missing from this map throws KeyNotFoundException before any
		/// window is created.
		/// </summary>
		private static readonly Dictionary<string, string> helpQueries = new Dictionary<string, string>
		{
			{ "brancode", "select brancode, brandesc from ADBranch order by brancode" }
		};

		/// <summary>
		/// Shows the pick list helpName over the form formName with the row whose returnField is
		/// currentValue selected; returns the chosen row's returnField, or "" when cancelled.
		/// </summary>
		public static string HelpShow(string helpName, string formName, string currentValue, string returnField)
		{
			DataTable dataTable = DBFunctions.Get_DataTable(DBFunctions.dsnCompType, DBFunctions.dsnCompStr, helpQueries[helpName]);
			using (Form frmHelp = new Form { Name = "frmHelp", Text = "Help", Width = 400, Height = 300, StartPosition = FormStartPosition.CenterParent })
			{
				ListView lstHelp = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
				foreach (DataColumn column in dataTable.Columns)
					lstHelp.Columns.Add(column.ColumnName, 150);
				foreach (DataRow row in dataTable.Rows)
				{
					// The DataRow is kept in Tag so the result is read from the row's own value
					// rather than from the displayed text.
					ListViewItem item = new ListViewItem(row.ItemArray.Select(Conversions.ToString).ToArray()) { Tag = row };
					// Only currentValue is trimmed, so " 1 " selects the row whose brancode
					// converts to "1".
					lstHelp.Items.Add(item).Selected = Conversions.ToString(row[returnField]) == Strings.Trim(currentValue);
				}
				// Activating an item, by double-click or Enter, ends the dialog with OK just as
				// the OK button does.
				lstHelp.ItemActivate += (sender, e) => frmHelp.DialogResult = DialogResult.OK;
				Button cmdOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				Button cmdCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
				frmHelp.Controls.AddRange(new Control[] { lstHelp, cmdOk, cmdCancel });
				frmHelp.AcceptButton = cmdOk;
				frmHelp.CancelButton = cmdCancel;
				// Pressing OK with nothing selected returns "" as well, the same as cancelling.
				if (frmHelp.ShowDialog(Application.OpenForms[formName]) != DialogResult.OK || lstHelp.SelectedItems.Count == 0)
					return "";
				return Conversions.ToString(((DataRow)lstHelp.SelectedItems[0].Tag)[returnField]);
			}
		}
	}
}
