/*
 * Runs the screen against a freshly seeded database and drives it through its own message loop.
 * The constructor resets the tables and the static session values the screen reads. OnScreen then
 * runs each test step from a timer inside Application.Run. Clicks that open modal windows go
 * through Answering, which closes message boxes and records their text, and hands any other dialog
 * to a callback. Mouse and key input that must pass through the desktop goes through xdotool.
 * Results are read back from the grid with Rows and from the tables with Query.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using MODADACCTSRESTRICTED;
using modADAcctsRestricted;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The screen's jobs, run on the real form against the MariaDB that ADACCTS_DB names: the test
/// hands the screen what the menu would, clicks its buttons and reads back its grid and the database.
/// </summary>
public class ScreenTests
{
	/// <summary>
	/// Falls back to a local MariaDB when ADACCTS_DB is unset.
	/// </summary>
	static readonly string Db = Environment.GetEnvironmentVariable("ADACCTS_DB")
		?? "Server=127.0.0.1;Port=3306;Database=adaccts;User ID=adaccts;Password=adaccts";

	public ScreenTests()
	{
		// The trigger is dropped first because FailInsert, if left behind, would refuse the seed
		// rows for ADUserAccts. 'O''NEIL\\\\1' is stored as O'NEIL\1, a code with a quote and a
		// backslash. In the seed, branch 1 restricts 2000 and branch 2 restricts 1000.
		Sql("drop trigger if exists FailInsert", "delete from ADUserAccts", "delete from GLAccounts", "delete from ADBranch",
			"insert into ADBranch values (1, 'Head Office'), (2, 'North Branch')",
			"insert into GLAccounts values ('1000', 'Cash'), ('2000', 'Payables'), ('O''NEIL\\\\1', 'Loan')",
			"insert into ADUserAccts values (1, '2000', 1), (2, '1000', 1)");
		DBFunctions.dsnCompType = "MariaDB";
		DBFunctions.dsnCompStr = Db;
		ADModule.sCompName = "Test Co";
		ADModule.sUserId = "TESTER";
		ADModule.sBranCode = 1;
		SysModule.sMenudesc = "Users Accounts Access";
		SysModule.sAccess = "1111";
		SysModule.sComponentPath = Path.GetDirectoryName(typeof(ADAcctsRestricted).Assembly.Location);
		// InitBranch runs after sBranCode is set so the screen opens on branch 1.
		ADModule.InitBranch();
	}

	[Fact]
	public void OpenShowsTitleBranchAndEmptyGrid()
	{
		OnScreen(form =>
		{
			string dll = Path.Combine(SysModule.sComponentPath, "modADAcctsRestricted.dll");
			Assert.Equal("Users Accounts Access @ Test Co (TESTER) Ver. " + FileVersionInfo.GetVersionInfo(dll).FileVersion, form.Text);
			Assert.Equal("1", Find<TextBox>(form, "brancode").Text);
			DataGridView grid = Find<DataGridView>(form, "DataGridView1");
			Assert.Equal(new[] { "#.", "Accounts Code", "Description", "Restricted Accounts" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
			Assert.Equal(0, grid.Rows.Count);
		});
	}

	[Fact]
	public void RefreshListsTheBranchAccountsWithTheirTicks()
	{
		OnScreen(form =>
		{
			Find<Button>(form, "cmdRefr").PerformClick();
			// Each row reads "#. code description tick", and only 2000 is ticked because only it
			// is stored for branch 1.
			Assert.Equal(new[] { "1 1000 Cash False", "2 2000 Payables True", "3 O'NEIL\\1 Loan False" }, Rows(form));
			Assert.Equal(new object[] { false, true, false }, Find<DataGridView>(form, "DataGridView1").Rows.Cast<DataGridViewRow>().Select(row => row.Cells[3].Value));
		});
	}

	[Fact]
	public void SaveStoresExactlyTheTickedAccounts()
	{
		OnScreen(form =>
		{
			Find<Button>(form, "cmdRefr").PerformClick();
			DataGridView grid = Find<DataGridView>(form, "DataGridView1");
			// Column 3 of row 2 is the tick box of O'NEIL\1. It is clicked with the real mouse,
			// and the save waits for the next step so that the click is processed first.
			Rectangle tick = grid.GetCellDisplayRectangle(3, 2, false);
			Point at = grid.PointToScreen(new Point(tick.X + tick.Width / 2, tick.Y + tick.Height / 2));
			Xdotool("mousemove " + at.X + " " + at.Y + " click 1");
		}, form =>
		{
			Item(form, "cmdSav").PerformClick();
			Assert.Empty(Rows(form));
		});
		// Branch 1 now holds 2000 plus the new tick, and branch 2 is untouched.
		Assert.Equal(new[] { "1 2000 1", "1 O'NEIL\\1 1", "2 1000 1" }, Query("select brancode, acctcode, alowview from ADUserAccts order by brancode, acctcode"));
	}

	[Fact]
	public void SaveWarnsOnAnEmptyGridAndReportsDatabaseErrors()
	{
		OnScreen(form =>
		{
			// Saving an empty grid only warns; the two seeded rows stay.
			Assert.Equal(new[] { "No Child Transactions exist, save will not process further" }, Answering(() => Item(form, "cmdSav").PerformClick()));
			Assert.Equal(2, Query("select * from ADUserAccts").Count);

			// With every insert refused, the save reports the database message twice and the grid
			// keeps its three rows.
			Sql("create trigger FailInsert before insert on ADUserAccts for each row signal sqlstate '45000' set message_text = 'insert refused'");
			Find<Button>(form, "cmdRefr").PerformClick();
			Assert.Equal(new[] { "insert refused", "Saving Failed...insert refused" }, Answering(() => Item(form, "cmdSav").PerformClick()));
			Assert.Equal(3, Rows(form).Count);
		});
	}

	[Theory]
	[InlineData("cmdNew")]
	[InlineData("cmdRev")]
	public void NewAndUndoEmptyTheGridAndStoreNothing(string button)
	{
		OnScreen(form =>
		{
			Find<Button>(form, "cmdRefr").PerformClick();
			Item(form, button).PerformClick();
			Assert.Empty(Rows(form));
		});
		// Whichever button is pressed, the seeded rows come back unchanged.
		Assert.Equal(new[] { "1 2000 1", "2 1000 1" }, Query("select brancode, acctcode, alowview from ADUserAccts order by brancode"));
	}

	[Fact]
	public void SwitchBranchPicksFromTheBranchesOrKeepsTheBranchOnCancel()
	{
		OnScreen(form =>
		{
			ToolStripItem switchBranch = Item(form, "cmdSwBranch");
			string selected = null;
			Answering(() => switchBranch.PerformClick(), list =>
			{
				// The list opens with the current branch, 1, selected.
				selected = list.Controls.OfType<ListView>().Single().SelectedItems[0].Text;
				list.CancelButton.PerformClick();
			});
			Assert.Equal("1", selected);
			Assert.Equal("1", Find<TextBox>(form, "brancode").Text);
			Assert.Equal(1, ADModule.sBranCode);
			Assert.Empty(Rows(form));

			List<string> listed = null;
			Answering(() => switchBranch.PerformClick(), list =>
			{
				ListView branches = list.Controls.OfType<ListView>().Single();
				listed = branches.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToList();
				branches.SelectedItems.Clear();
				// The selection is cleared first so that branch 2 is the only selected item when
				// OK is pressed.
				branches.Items[1].Selected = true;
				list.AcceptButton.PerformClick();
			});
			Assert.Equal(new[] { "1 Head Office", "2 North Branch" }, listed);
			Assert.Equal("2", Find<TextBox>(form, "brancode").Text);
			Assert.Equal(2, ADModule.sBranCode);
			Assert.Equal("2 - North Branch", switchBranch.Text);
			// The grid reloads with branch 2's restriction, so 1000 is ticked.
			Assert.Equal(new[] { "1 1000 Cash True", "2 2000 Payables False", "3 O'NEIL\\1 Loan False" }, Rows(form));
		});
	}

	[Theory]
	[InlineData("cmdExt")]
	[InlineData("ExitToolStripMenuItem")]
	[InlineData("ExitToolStripMenuItem2")]
	public void CloseExitAndFileExitCloseTheForm(string item)
	{
		OnScreen(form =>
		{
			Item(form, item).PerformClick();
			// The form was shown by Application.Run, so closing it also disposes it.
			Assert.True(form.IsDisposed);
		});
	}

	[Fact]
	public void EnterInATextBoxMovesToTheNextControl()
	{
		TextBox box = null;
		OnScreen(form =>
		{
			box = Find<TextBox>(form, "brancode");
			box.Focus();
			Assert.Same(box, form.ActiveControl);
			// The key is sent through the desktop so the form's own key handling sees it, and
			// focus is checked in the next step, after the key has been processed.
			Xdotool("key Return");
		}, form => Assert.NotSame(box, form.ActiveControl));
	}

	/// <summary>
	/// Opens the screen and runs each step from its message loop, as the menu's Application.Run
	/// would, one after the other; then closes it.
	/// </summary>
	static void OnScreen(params Action<ADAcctsRestricted>[] steps)
	{
		// Each 300 ms tick stops the timer, runs one step and restarts the timer only if steps
		// remain, so no two steps overlap. With two steps, tick one runs step 0, and tick two runs
		// step 1 and closes the form. A failure skips the remaining steps and is rethrown after
		// the loop ends, keeping its stack trace. The form is closed only if no step has already
		// disposed it.
		using (ADAcctsRestricted form = new ADAcctsRestricted())
		using (Timer timer = new Timer { Interval = 300 })
		{
			Exception failure = null;
			int next = 0;
			timer.Tick += (sender, e) =>
			{
				timer.Stop();
				try
				{
					steps[next++](form);
				}
				catch (Exception ex)
				{
					failure = ex;
					next = steps.Length;
				}
				if (next < steps.Length)
					timer.Start();
				else if (!form.IsDisposed)
					form.Close();
			};
			timer.Start();
			Application.Run(form);
			if (failure != null)
				ExceptionDispatchInfo.Capture(failure).Throw();
		}
	}

	static void Xdotool(string arguments)
	{
		// Returns once xdotool exits, but the form receives the input only when its message loop
		// next runs.
		Process.Start("xdotool", arguments).WaitForExit();
	}

	static T Find<T>(Form form, string name) where T : Control
	{
		// Searches nested controls; Single throws if the name is missing or appears twice.
		return (T)form.Controls.Find(name, true).Single();
	}

	static ToolStripItem Item(Form form, string name)
	{
		// Covers the items of every top-level ToolStrip and one level of their drop-down items;
		// deeper submenus are not searched.
		return form.Controls.OfType<ToolStrip>().SelectMany(strip => strip.Items.Cast<ToolStripItem>())
			.SelectMany(item => new[] { item }.Concat((item as ToolStripMenuItem)?.DropDownItems.Cast<ToolStripItem>() ?? new ToolStripItem[0]))
			.Single(item => item.Name == name);
	}

	static List<string> Rows(Form form)
	{
		// Cell values are joined with spaces, and a null value becomes an empty string.
		return Find<DataGridView>(form, "DataGridView1").Rows.Cast<DataGridViewRow>()
			.Select(row => string.Join(" ", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value))).ToList();
	}

	static void Pump(int milliseconds)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (watch.ElapsedMilliseconds < milliseconds)
			Application.DoEvents();
	}

	/// <summary>
	/// Runs a click that opens modal windows, answers each with answer (a message box is closed),
	/// and returns the messages that the message boxes showed.
	/// </summary>
	static List<string> Answering(Action click, Action<Form> answer = null)
	{
		// The timer keeps firing while the modal window's own message loop runs inside click. Each
		// visible modal form is handled once, tracked by answered.
		List<string> shown = new List<string>();
		HashSet<Form> answered = new HashSet<Form>();
		using (Timer timer = new Timer { Interval = 100 })
		{
			timer.Tick += (sender, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
				if (dialog == null) return;
				answered.Add(dialog);
				// Forms with a non-public msgbox_text field are treated as message boxes: their
				// text is recorded and they are closed. Any other dialog needs an answer.
				FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				if (text != null)
				{
					shown.Add((string)text.GetValue(dialog));
					dialog.Close();
				}
				else
					answer(dialog);
			};
			timer.Start();
			click();
		}
		return shown;
	}

	static void Sql(params string[] statements)
	{
		using (MySqlConnection connection = new MySqlConnection(Db))
		{
			connection.Open();
			// Statements run in order on one connection, and the first failure throws and stops
			// the rest.
			foreach (string statement in statements)
				new MySqlCommand(statement, connection).ExecuteNonQuery();
		}
	}

	static List<string> Query(string query)
	{
		List<string> rows = new List<string>();
		using (MySqlConnection connection = new MySqlConnection(Db))
		{
			connection.Open();
			using (MySqlDataReader reader = new MySqlCommand(query, connection).ExecuteReader())
				while (reader.Read())
					rows.Add(string.Join(" ", Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue)));
		}
		return rows;
	}
}
