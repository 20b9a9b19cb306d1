/*
 * Exercises plan files, the recent-plans menu, change prompts and saving results through the main
 * window's private handlers. Each dialog or message box a handler will open is answered before the
 * call. The answers wait by form type, so a file answer and a message answer can be queued
 * together. The title shows the plan's path, or Untitled, with a trailing asterisk while changes
 * are unsaved. The tests read the title to see whether a save or a discard took effect.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MESS.Tests
{
	/// <summary>
	/// Plans (new, open, save, save as, recent list, prompts), saving the results, and exit.
	/// </summary>
	public class PlanTests
	{
		[Fact]
		public void SavedPlanOpensAgainWithSameRowsUsersPasswordsAndChecks()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = FormHarness.Get<SourceGrid2.Grid>(frmMain, "grdScripts");
				// A fresh temporary folder, so the plan file does not exist yet.
				string strPlan = Path.Combine(FormHarness.TempDirectory(), "saved.xpl");
				FormHarness.Call(frmMain, "AddGridScript", "one.sql", @"C:\scripts\", 2);
				FormHarness.Call(frmMain, "AddGridScript", "two.sql", @"C:\scripts\", 3);
				grdScripts[2, 3].Value = "sa";
				grdScripts[2, 4].Value = "secret";
				grdScripts[3, 5].Value = true;

				FormHarness.AnswerFile(strPlan);
				// Save As writes to the chosen path, and the title takes that path without the
				// asterisk.
				FormHarness.Call(frmMain, "SaveExecutionPlanAs", null, null);
				Assert.Equal("MESS - " + strPlan, frmMain.Text);
				// The password typed into column 4 does not appear as written in the plan file.
				Assert.DoesNotContain("secret", File.ReadAllText(strPlan));

				FormHarness.Call(frmMain, "NewExecutionPlan", null, null);
				Assert.Equal("MESS - Untitled", frmMain.Text);
				// After the save, New needs no prompt and leaves only the two header rows.
				Assert.Equal(2, grdScripts.RowsCount);

				FormHarness.AnswerFile(strPlan);
				FormHarness.Call(frmMain, "OpenExecutionPlan", null, null);
				Assert.Equal(4, grdScripts.RowsCount);
				Assert.Equal("one.sql", grdScripts[2, 1].DisplayText);
				Assert.Equal(@"C:\scripts\", grdScripts[2, 2].DisplayText);
				Assert.Equal("sa", grdScripts[2, 3].DisplayText);
				// The password is back after reopening even though the file does not hold it as
				// typed.
				Assert.Equal("secret", grdScripts[2, 4].Value);
				Assert.Equal(false, grdScripts[2, 5].Value);
				Assert.Equal("two.sql", grdScripts[3, 1].DisplayText);
				Assert.Equal(true, grdScripts[3, 5].Value);
				Assert.Equal("MESS - " + strPlan, frmMain.Text);
				// Opening puts the plan at the top of the recent list, numbered &1.
				Assert.Equal("&1 " + strPlan, FormHarness.Get<MenuItem>(frmMain, "mnuRecent1").Text);

				// A change marks the plan again, and Save then writes to the same file without a dialog.
				grdScripts[2, 5].Value = true;
				Assert.EndsWith("*", frmMain.Text);
				// With a path already known, Save writes to it and clears the asterisk.
				FormHarness.Call(frmMain, "SaveExecutionPlan", null, null);
				Assert.Equal("MESS - " + strPlan, frmMain.Text);
				Assert.Contains("checked=\"True\"", File.ReadAllText(strPlan).Substring(File.ReadAllText(strPlan).IndexOf("one.sql")));

				// A recent plan asks first, as Open does: Cancel keeps the changed plan.
				grdScripts[2, 5].Value = false;
				// The recent item prompts about the change, and Cancel keeps the unchecked cell
				// and the asterisk.
				FormHarness.AnswerMessage(DialogResult.Cancel);
				FormHarness.Call(frmMain, "mnuRecent1_Click", null, null);
				Assert.Equal(false, grdScripts[2, 5].Value);
				Assert.EndsWith("*", frmMain.Text);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void RecentPlansMoveToTopDropTheOldestAndComeBackInTheirOrder()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				// A four-entry list with no names, so the menu starts empty.
				FormHarness.Set(frmMain, "mastrRecentPlans", new string[4]);
				FormHarness.Call(frmMain, "AddToRecentPlanList", "A");
				// With one entry, only mnuRecent1 is shown.
				Assert.False(FormHarness.Get<MenuItem>(frmMain, "mnuRecent2").Visible);
				// B is added twice and its second add moves it to the top instead of duplicating
				// it; the fifth distinct name pushes out A, the oldest. Trace: A; B A; C B A; D C
				// B A; B D C A; E B D C.
				foreach (string strPlan in new string[] {"B", "C", "D", "B", "E"})
				{
					FormHarness.Call(frmMain, "AddToRecentPlanList", strPlan);
				}
				Assert.Equal(new string[] {"E", "B", "D", "C"}, FormHarness.Get<string[]>(frmMain, "mastrRecentPlans"));
				Assert.Equal("&1 E", FormHarness.Get<MenuItem>(frmMain, "mnuRecent1").Text);
				Assert.True(FormHarness.Get<MenuItem>(frmMain, "mnuRecent4").Visible);

				// Saved to the registry and read back, as the next start reads it.
				FormHarness.Call(frmMain, "SaveRecentPlanList");
				FormHarness.Set(frmMain, "mastrRecentPlans", new string[4]);
				FormHarness.Call(frmMain, "LoadRecentPlanList");
				Assert.Equal(new string[] {"E", "B", "D", "C"}, FormHarness.Get<string[]>(frmMain, "mastrRecentPlans"));
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void ChangedPlanPromptCancelKeepsItAndNoDiscardsIt()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = FormHarness.Get<SourceGrid2.Grid>(frmMain, "grdScripts");
				FormHarness.Call(frmMain, "AddGridScript", "one.sql", @"C:\scripts\", 2);
				// One added row marks the untitled plan as changed.
				Assert.Equal("MESS - Untitled*", frmMain.Text);

				FormHarness.AnswerMessage(DialogResult.Cancel);
				FormHarness.Call(frmMain, "NewExecutionPlan", null, null);
				// Cancel on the save prompt keeps the row: three rows, counting the two headers.
				Assert.Equal(3, grdScripts.RowsCount);

				FormHarness.AnswerMessage(DialogResult.Cancel);
				CancelEventArgs objClosing = new CancelEventArgs();
				FormHarness.Call(frmMain, "MESSForm_Closing", null, objClosing);
				// Cancel on the close prompt sets Cancel on the event, so the window stays open.
				Assert.True(objClosing.Cancel);

				FormHarness.AnswerMessage(DialogResult.Cancel);
				FormHarness.Call(frmMain, "mnuExit_Click", null, null);
				// Exit answered with Cancel leaves the window shown.
				Assert.True(frmMain.Visible);

				// Yes, then Cancel in the Save As dialog, keeps the unsaved plan too.
				FormHarness.AnswerMessage(DialogResult.Yes);
				// AnswerFile(null) presses Cancel in the Save As dialog.
				FormHarness.AnswerFile(null);
				FormHarness.Call(frmMain, "NewExecutionPlan", null, null);
				Assert.Equal(3, grdScripts.RowsCount);

				FormHarness.AnswerMessage(DialogResult.No);
				// No discards the changes, and New starts over with only the header rows.
				FormHarness.Call(frmMain, "NewExecutionPlan", null, null);
				Assert.Equal(2, grdScripts.RowsCount);
				Assert.Equal("MESS - Untitled", frmMain.Text);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void ResultsAreSavedToTheChosenFile()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				RichTextBox rtxResult = FormHarness.Get<RichTextBox>(frmMain, "rtxResult");
				string strFile = Path.Combine(FormHarness.TempDirectory(), "results.rtf");
				// Appending text marks the results as unsaved.
				FormHarness.Call(frmMain, "AppendToResults", "Executing one.sql", false, System.Drawing.Color.Black);
				Assert.True(FormHarness.Get<bool>(frmMain, "mblnDirtyResults"));

				FormHarness.AnswerFile(strFile);
				FormHarness.Call(frmMain, "mnuSaveResults_Click", null, null);
				// The saved file holds exactly the result box's text.
				Assert.Equal(rtxResult.Text, File.ReadAllText(strFile));
				Assert.Contains("Executing one.sql", File.ReadAllText(strFile));
				Assert.False(FormHarness.Get<bool>(frmMain, "mblnDirtyResults"));

				// New results, with the plan unchanged, are offered for saving on close.
				FormHarness.Call(frmMain, "AppendToResults", "Executing two.sql", false, System.Drawing.Color.Black);
				// Closing with only new results unsaved prompts about them, and No still clears
				// the flag.
				FormHarness.AnswerMessage(DialogResult.No);
				FormHarness.Call(frmMain, "MESSForm_Closing", null, new CancelEventArgs());
				Assert.False(FormHarness.Get<bool>(frmMain, "mblnDirtyResults"));
			}
			finally
			{
				frmMain.Dispose();
			}
		}
	}
}
