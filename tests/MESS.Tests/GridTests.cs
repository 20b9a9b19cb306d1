/*
 * Exercises the main window's script grid by calling its private handlers through FormHarness on a
 * freshly started window, then reading cells of grdScripts back. Each test starts its own window
 * and disposes it in finally, so the next test again begins from the shipped option files with the
 * user's recent-plans list put back. Any dialog or message box a handler opens is answered before
 * the call with AnswerFile, AnswerMessage or Answer, because the call does not return until that
 * box closes. Data rows start below two header rows. Column 0 holds the row number, 1 the script
 * name, 2 its folder, 3 a user and 4 a password. Column 5 onward hold one check per server and
 * database.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MESS.Tests
{
	/// <summary>
	/// The script grid of the main window: adding, deleting, moving, cutting, copying and pasting
	/// scripts, the script viewer, and the server.database column menu.
	/// </summary>
	public class GridTests
	{
		/// <summary>
		/// Reads the window's private grid field by reflection each time it is asked.
		/// </summary>
		private static SourceGrid2.Grid Grid(MESSForm frmMain)
		{
			return FormHarness.Get<SourceGrid2.Grid>(frmMain, "grdScripts");
		}

		private static void AddScripts(MESSForm frmMain, params string[] vastrScripts)
		{
			foreach (string strScript in vastrScripts)
			{
				// Passing RowsCount as the row index appends each script after the last row, so
				// the scripts keep the order given. The folder need not exist for these tests.
				FormHarness.Call(frmMain, "AddGridScript", strScript, @"C:\scripts\", Grid(frmMain).RowsCount);
			}
		}

		/// <summary>
		/// Returns the column 1 name of every data row, skipping the FixedRows header rows. With
		/// two header rows and three scripts, RowsCount is 5 and the array has 3 entries.
		/// </summary>
		private static string[] Scripts(SourceGrid2.Grid grdScripts)
		{
			string[] astrScripts = new string[grdScripts.RowsCount - grdScripts.FixedRows];
			for (int intRow = grdScripts.FixedRows; intRow < grdScripts.RowsCount; intRow++)
			{
				astrScripts[intRow - grdScripts.FixedRows] = grdScripts[intRow, 1].DisplayText;
			}
			return astrScripts;
		}

		[Fact]
		public void InsertScriptsAddsNumberedUncheckedRowsInOrderUpToTheTrialCap()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				string strDirectory = FormHarness.TempDirectory();
				string strFiles = "";
				foreach (string strName in new string[] {"f.sql", "b.sql", "a.sql", "e.sql", "c.sql", "d.sql"})
				{
					File.WriteAllText(Path.Combine(strDirectory, strName), "select 1;");
					// Each path is quoted and followed by a space, the several-file form that
					// AnswerFile types into the file name box.
					strFiles += "\"" + Path.Combine(strDirectory, strName) + "\" ";
				}
				FormHarness.AnswerFile(strFiles);
				FormHarness.AnswerMessage(DialogResult.OK);
				// Both answers wait on timers for their own kind of form, so the order in which
				// they were queued does not matter.
				FormHarness.Call(frmMain, "InsertScripts", null, null);

				SourceGrid2.Grid grdScripts = Grid(frmMain);
				Assert.Equal(new string[] {"a.sql", "b.sql", "c.sql", "d.sql", "e.sql"}, Scripts(grdScripts));
				// Row numbers count from 1 at grid row 2, so grid row 6 shows 5.
				Assert.Equal("1", grdScripts[2, 0].DisplayText);
				Assert.Equal("5", grdScripts[6, 0].DisplayText);
				// The folder column keeps a trailing backslash after the folder path.
				Assert.Equal(strDirectory + @"\", grdScripts[2, 2].DisplayText);
				// Column 5, the first server.database check, starts unchecked for inserted
				// scripts.
				Assert.Equal(false, grdScripts[2, 5].Value);
				Assert.Equal("Script Count: 5", FormHarness.Get<StatusBarPanel>(frmMain, "sbrScripts").Text);
				// The trailing asterisk marks the untitled plan as changed.
				Assert.Equal("MESS - Untitled*", frmMain.Text);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void DeleteRemovesSelectedRowsOnlyAfterConfirmation()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				AddScripts(frmMain, "a.sql", "b.sql", "c.sql");
				// Rows 2 and 4 hold a.sql and c.sql, so only b.sql should survive the confirmed
				// delete.
				grdScripts.Rows[2].Select = true;
				grdScripts.Rows[4].Select = true;

				// Cancel on the confirmation must leave all three rows.
				FormHarness.AnswerMessage(DialogResult.Cancel);
				FormHarness.Call(frmMain, "DeleteSelectedFromGrid", null, null);
				Assert.Equal(3, Scripts(grdScripts).Length);

				FormHarness.AnswerMessage(DialogResult.OK);
				FormHarness.Call(frmMain, "DeleteSelectedFromGrid", null, null);
				Assert.Equal(new string[] {"b.sql"}, Scripts(grdScripts));
				// The remaining row is renumbered from 1.
				Assert.Equal("1", grdScripts[2, 0].DisplayText);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void FocusedScriptMovesUpAndDownWithinTheDataRows()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				AddScripts(frmMain, "a.sql", "b.sql", "c.sql");
				// The focused row, b.sql, is the script the moves act on, and it stays the moved
				// one afterwards.
				grdScripts.Rows[3].Focus();
				FormHarness.Call(frmMain, "MoveScriptUp");
				Assert.Equal(new string[] {"b.sql", "a.sql", "c.sql"}, Scripts(grdScripts));
				// b.sql is already the first data row, so a second move up must not cross into the
				// header rows.
				FormHarness.Call(frmMain, "MoveScriptUp");
				Assert.Equal(new string[] {"b.sql", "a.sql", "c.sql"}, Scripts(grdScripts));
				// Two moves down take b.sql from first to last.
				FormHarness.Call(frmMain, "MoveScriptDown");
				FormHarness.Call(frmMain, "MoveScriptDown");
				Assert.Equal(new string[] {"a.sql", "c.sql", "b.sql"}, Scripts(grdScripts));
				// Already last, so a further move down leaves the order as it is.
				FormHarness.Call(frmMain, "MoveScriptDown");
				Assert.Equal(new string[] {"a.sql", "c.sql", "b.sql"}, Scripts(grdScripts));
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void CutCopyPasteAndSelectAllActOnTheSelectedRows()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				AddScripts(frmMain, "a.sql", "b.sql", "c.sql");
				// A user and a check are set on a.sql so that the paste can be seen to carry them
				// over.
				grdScripts[2, 3].Value = "sa";
				grdScripts[2, 5].Value = true;
				grdScripts.Rows[2].Select = true;
				FormHarness.Call(frmMain, "cmnuCut_Click", null, null);
				Assert.Equal(new string[] {"b.sql", "c.sql"}, Scripts(grdScripts));
				// Cutting a row enables Paste in the main menu.
				Assert.True(FormHarness.Get<MenuItem>(frmMain, "mnuPaste").Enabled);

				FormHarness.Call(frmMain, "cmnuPaste_Click", null, null);
				// The cut row comes back at the end, with its user in column 3 and its check in
				// column 5.
				Assert.Equal(new string[] {"b.sql", "c.sql", "a.sql"}, Scripts(grdScripts));
				Assert.Equal("sa", grdScripts[4, 3].DisplayText);
				Assert.Equal(true, grdScripts[4, 5].Value);

				// The grid is made the window's active control so that SelectAll is aimed at it.
				frmMain.ActiveControl = grdScripts;
				FormHarness.Call(frmMain, "SelectAll", null, null);
				Assert.Equal(3, grdScripts.Selection.SelectedRows.Length);

				grdScripts.Rows[3].Focus();
				// With row 3 focused, the copy of c.sql is pasted directly below it rather than at
				// the end.
				FormHarness.Call(frmMain, "cmnuCopy_Click", null, null);
				FormHarness.Call(frmMain, "cmnuPaste_Click", null, null);
				Assert.Equal(new string[] {"b.sql", "c.sql", "c.sql", "a.sql"}, Scripts(grdScripts));
				// The pasted copy gets its own row key, so the two c.sql rows stay distinct.
				Assert.NotEqual(grdScripts.Rows[3].Key, grdScripts.Rows[4].Key);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void ViewerShowsTheSelectedScriptOrFileNotFound()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				string strDirectory = FormHarness.TempDirectory();
				File.WriteAllText(Path.Combine(strDirectory, "view.sql"), "select 42;");
				// Explicit row indexes 2 and 3 place the scripts; gone.sql is never written to
				// disk.
				FormHarness.Call(frmMain, "AddGridScript", "view.sql", strDirectory + @"\", 2);
				FormHarness.Call(frmMain, "AddGridScript", "gone.sql", strDirectory + @"\", 3);

				// Focusing a row loads its file into the viewer and its name and modification time
				// into the header.
				grdScripts.Rows[2].Focus();
				Assert.Equal("select 42;", FormHarness.Get<RichTextBox>(frmMain, "rtxScript").Text);
				Assert.StartsWith("view.sql - Last Modified - ", FormHarness.Get<Label>(frmMain, "lblScriptHeader").Text);

				grdScripts.Rows[3].Focus();
				// A missing file empties the viewer and marks the header instead of raising an
				// error.
				Assert.Equal("", FormHarness.Get<RichTextBox>(frmMain, "rtxScript").Text);
				Assert.Equal("gone.sql - *** FILE NOT FOUND ***", FormHarness.Get<Label>(frmMain, "lblScriptHeader").Text);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void ColumnMenuChecksUnchecksAndRemovesColumnsButKeepsTheLast()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				AddScripts(frmMain, "a.sql", "b.sql");
				// mintColIndex is the column the menu acts on; 5 is the only server.database
				// column at first.
				FormHarness.Set(frmMain, "mintColIndex", 5);
				FormHarness.Call(frmMain, "cmnuGridCheckAll_Click", null, null);
				Assert.Equal(true, grdScripts[2, 5].Value);
				Assert.Equal(true, grdScripts[3, 5].Value);
				FormHarness.Call(frmMain, "cmnuGridUnCheckAll_Click", null, null);
				Assert.Equal(false, grdScripts[3, 5].Value);

				// With a single server and a single database, removal is refused after the
				// message, so the count stays at 6.
				FormHarness.AnswerMessage(DialogResult.OK);
				FormHarness.Call(frmMain, "RemoveDatabaseColumn", null, null);
				Assert.Equal(6, grdScripts.ColumnsCount);
				FormHarness.AnswerMessage(DialogResult.OK);
				FormHarness.Call(frmMain, "RemoveServerColumn", null, null);
				Assert.Equal(6, grdScripts.ColumnsCount);

				// A second database of the server, then a second server: each is removed again.
				FormHarness.Answer<EditServerDBForm>(delegate(EditServerDBForm frmEdit) { frmEdit.DialogResult = DialogResult.Cancel; });
				// The edit dialog is cancelled, yet a database column is still added, and the
				// server header in row 0 now spans both database columns.
				FormHarness.Call(frmMain, "InsertDatabaseColumn", null, null);
				Assert.Equal(2, grdScripts[0, 5].ColumnSpan);
				FormHarness.Call(frmMain, "RemoveDatabaseColumn", null, null);
				Assert.Equal(6, grdScripts.ColumnsCount);
				// Removing that column shrinks the span back to 1, and the server keeps its name.
				Assert.Equal(1, grdScripts[0, 5].ColumnSpan);
				Assert.Equal("NewServer", grdScripts[0, 5].DisplayText);

				// The column index is set again so that the server insert starts from column 5,
				// whatever the earlier calls left in it.
				FormHarness.Set(frmMain, "mintColIndex", 5);
				FormHarness.Answer<EditServerDBForm>(delegate(EditServerDBForm frmEdit) { frmEdit.DialogResult = DialogResult.Cancel; });
				FormHarness.Call(frmMain, "InsertServerColumn", null, null);
				// A new server adds column 6, unchecked on the rows already there.
				Assert.Equal(7, grdScripts.ColumnsCount);
				Assert.Equal(false, grdScripts[3, 6].Value);
				FormHarness.Call(frmMain, "RemoveServerColumn", null, null);
				Assert.Equal(6, grdScripts.ColumnsCount);
				// Row 1 of the header holds the database name of the column that remains.
				Assert.Equal("NewDatabase", grdScripts[1, 5].DisplayText);
				// Column changes mark the plan as changed.
				Assert.EndsWith("*", frmMain.Text);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void ScriptHeaderClickSortsOnlyWhenTheOptionAllowsIt()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				AddScripts(frmMain, "b.sql", "c.sql", "a.sql");
				// A left click just right of column 0, at one and a half header rows down, where a
				// header row is taken as the font height plus 6. For a 13-pixel font, y = 19 * 3 /
				// 2 = 28, which lies inside the second header row.
				MouseEventArgs objClick = new MouseEventArgs(MouseButtons.Left, 1, grdScripts.Columns[0].Width + 5, (grdScripts.Font.Height + 6) * 3 / 2, 0);

				// The option is changed on mclsDefault and is pushed to the grid by
				// RefreshUserOptions.
				FormHarness.Get<Options>(frmMain, "mclsDefault").AllowGridSort = false;
				FormHarness.Call(frmMain, "RefreshUserOptions");
				// OnMouseDown is called directly, as a real click would raise it.
				FormHarness.Call(grdScripts, "OnMouseDown", objClick);
				Assert.Equal(new string[] {"b.sql", "c.sql", "a.sql"}, Scripts(grdScripts));

				FormHarness.Get<Options>(frmMain, "mclsDefault").AllowGridSort = true;
				FormHarness.Call(frmMain, "RefreshUserOptions");
				FormHarness.Call(grdScripts, "OnMouseDown", objClick);
				Assert.Equal(new string[] {"a.sql", "b.sql", "c.sql"}, Scripts(grdScripts));
				// A second click on the same header reverses the sort.
				FormHarness.Call(grdScripts, "OnMouseDown", objClick);
				Assert.Equal(new string[] {"c.sql", "b.sql", "a.sql"}, Scripts(grdScripts));
			}
			finally
			{
				frmMain.Dispose();
			}
		}
	}
}
