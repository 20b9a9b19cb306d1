/*
 * Runs queued scripts through MESSForm's execution handlers against a local PostgreSQL database
 * and checks the result log, the queue items and the tables the scripts touch. StartOn points the
 * single database column at a database, AddScript writes a script file and its grid row, and Queue
 * selects that row and calls AddQueueScript once per queue item. Tests then call
 * ExecuteAllScripts, whose worker thread is read from thrdExecute and waited on with WaitUntil, or
 * ExecuteScripts, checked as soon as it returns; Query reads the database through Npgsql.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Npgsql;
using Xunit;

namespace MESS.Tests
{
	/// <summary>
	/// Running the queue: each queued script goes through MESSForm's own execution path (the
	/// SQL-DMO stand-in) to the local PostgreSQL, which needs the login mess/mess and the database
	/// mess_test owned by it.
	/// </summary>
	public class ExecuteTests
	{
		private const string SERVER = "localhost";
		private const string DATABASE = "mess_test";
		private const string USER = "mess";
		private const string PASSWORD = "mess";
		private const int DB_COLUMN = 5;
		/// <summary>
		/// Text a queue item's start and end time columns hold before the item has run.
		/// </summary>
		private const string DEFAULT_TIME = "- - - - - -";
		/// <summary>
		/// Success line of the results log; the error tests check it is absent.
		/// </summary>
		private const string SUCCESS = "The command(s) completed successfully.";

		private static SourceGrid2.Grid Grid(MESSForm vfrmMain)
		{
			return FormHarness.Get<SourceGrid2.Grid>(vfrmMain, "grdScripts");
		}

		private static KeyListItem QueueItem(MESSForm vfrmMain, int vintIndex)
		{
			return (KeyListItem)FormHarness.Get<ListView>(vfrmMain, "lvwQueue").Items[vintIndex];
		}

		private static string Results(MESSForm vfrmMain)
		{
			return FormHarness.Get<RichTextBox>(vfrmMain, "rtxResult").Text;
		}

		/// <summary>
		/// Runs vstrSql in the test database as the test login and returns the first value.
		/// </summary>
		private static object Query(string vstrSql)
		{
			// Opens a new connection per call; ExecuteScalar gives the first column of the first
			// row the statements return.
			using (NpgsqlConnection cnnTest = new NpgsqlConnection("Host=" + SERVER + ";Username=" + USER + ";Password=" + PASSWORD + ";Database=" + DATABASE))
			{
				cnnTest.Open();
				using (NpgsqlCommand cmdTest = new NpgsqlCommand(vstrSql, cnnTest))
				{
					return cmdTest.ExecuteScalar();
				}
			}
		}

		/// <summary>
		/// The main window with its one server.database column pointed at vstrDatabase on the
		/// local server.
		/// </summary>
		private static MESSForm StartOn(string vstrDatabase)
		{
			MESSForm frmMain = FormHarness.Start();
			// Row 0 of the column is the server header and row 1 the database header; the run
			// connects with these names.
			Grid(frmMain)[0, DB_COLUMN].ServerDB = SERVER;
			Grid(frmMain)[1, DB_COLUMN].ServerDB = vstrDatabase;
			return frmMain;
		}

		/// <summary>
		/// Writes the script file, adds its row at the end of the grid with the test user and
		/// vstrPassword, checked for the database column, and returns the row.
		/// </summary>
		private static int AddScript(MESSForm vfrmMain, string vstrDirectory, string vstrName, string vstrText, string vstrPassword)
		{
			SourceGrid2.Grid grdScripts = Grid(vfrmMain);
			// RowsCount before adding is the index the new row gets.
			int intRow = grdScripts.RowsCount;
			File.WriteAllText(Path.Combine(vstrDirectory, vstrName), vstrText);
			FormHarness.Call(vfrmMain, "AddGridScript", vstrName, vstrDirectory + "/", intRow);
			grdScripts[intRow, 3].Value = USER;
			grdScripts[intRow, 4].Value = vstrPassword;
			// Ticks the script for the database column so a queued run targets that database.
			grdScripts[intRow, DB_COLUMN].Value = true;
			return intRow;
		}

		/// <summary>
		/// Queues grid row vintRow vintTimes times, through the selection as the user does.
		/// </summary>
		private static void Queue(MESSForm vfrmMain, int vintRow, int vintTimes)
		{
			SourceGrid2.Grid grdScripts = Grid(vfrmMain);
			// Queuing works from the selection; the row is deselected afterwards so the next Queue
			// call adds only its own row.
			grdScripts.Rows[vintRow].Select = true;
			for (int intTime = 0; intTime < vintTimes; intTime++)
			{
				// Each call adds one queue item, so the same script is queued vintTimes times.
				FormHarness.Call(vfrmMain, "AddQueueScript");
			}
			grdScripts.Rows[vintRow].Select = false;
		}

		/// <summary>
		/// Lets the window's thread work (the worker waits on it) until vfncDone holds, or 30 s pass.
		/// </summary>
		private static void WaitUntil(Func<bool> vfncDone)
		{
			// 600 polls of 50 ms give the 30 s limit; DoEvents pumps the message loop so the
			// worker's waits on the window can finish.
			for (int intWait = 0; intWait < 600 && !vfncDone(); intWait++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		[Fact]
		public void ExecuteAllRunsTheQueuedScriptBatchByBatchOnItsWorkerThread()
		{
			// Dropped first so CREATE TABLE succeeds on a rerun.
			Query("DROP TABLE IF EXISTS exec_ok");
			MESSForm frmMain = StartOn(DATABASE);
			string strDirectory = FormHarness.TempDirectory();
			try
			{
				// Three batches split by a lowercase go and by an uppercase GO padded with spaces,
				// with CRLF line ends; the final row check shows all three ran.
				int intRow = AddScript(frmMain, strDirectory, "ok.sql", "CREATE TABLE exec_ok (id int, name text);\r\ngo\r\nINSERT INTO exec_ok VALUES (1, 'one');\r\n  GO  \r\nINSERT INTO exec_ok VALUES (2, 'two');\r\n", PASSWORD);
				Queue(frmMain, intRow, 1);

				FormHarness.Call(frmMain, "ExecuteAllScripts", null, null);
				Thread thrdExecute = FormHarness.Get<Thread>(frmMain, "thrdExecute");
				// Waits through WaitUntil, not Thread.Join, which would block the message loop the
				// worker waits on.
				WaitUntil(delegate { return !thrdExecute.IsAlive; });

				Assert.False(thrdExecute.IsAlive);
				string strResults = Results(frmMain);
				Assert.Contains("Processing ok.sql", strResults);
				Assert.Contains("Connecting to server: localhost.", strResults);
				Assert.Contains("Connecting to database: mess_test.", strResults);
				Assert.Contains(SUCCESS, strResults);
				Assert.DoesNotContain("Error Occurred", strResults);
				KeyListItem lviOk = QueueItem(frmMain, 0);
				Assert.Equal(KeyListItem.ScriptStatus.Complete, lviOk.Status);
				// SubItems 2 and 3 are the start and end times, filled once the item runs.
				Assert.NotEqual(DEFAULT_TIME, lviOk.SubItems[2].Text);
				Assert.NotEqual(DEFAULT_TIME, lviOk.SubItems[3].Text);
				Assert.Equal("1:one,2:two", Query("SELECT string_agg(id || ':' || name, ',' ORDER BY id) FROM exec_ok"));
			}
			finally
			{
				frmMain.Dispose();
				Directory.Delete(strDirectory, true);
			}
		}

		[Fact]
		public void QueueChangedDuringARunIsNeitherSkippedNorRunTwice()
		{
			MESSForm frmMain = StartOn(DATABASE);
			string strDirectory = FormHarness.TempDirectory();
			try
			{
				Queue(frmMain, AddScript(frmMain, strDirectory, "done.sql", "SELECT 1;", PASSWORD), 1);
				Queue(frmMain, AddScript(frmMain, strDirectory, "slow.sql", "SELECT pg_sleep(1);", PASSWORD), 1);
				Queue(frmMain, AddScript(frmMain, strDirectory, "last.sql", "SELECT 1;", PASSWORD), 1);
				KeyListItem lviDone = QueueItem(frmMain, 0);
				KeyListItem lviLast = QueueItem(frmMain, 2);
				// Marking the first item Complete makes the run start at slow.sql, whose
				// one-second sleep leaves time to act while it executes.
				lviDone.Status = KeyListItem.ScriptStatus.Complete;

				FormHarness.Call(frmMain, "ExecuteAllScripts", null, null);
				Thread thrdExecute = FormHarness.Get<Thread>(frmMain, "thrdExecute");
				WaitUntil(delegate { return QueueItem(frmMain, 1).Status == KeyListItem.ScriptStatus.Executing; });
				// While slow.sql runs: F5 again, and the finished item above it is removed.
				FormHarness.Call(frmMain, "ProcessCmdKey", Message.Create(frmMain.Handle, 0x0100, (IntPtr)Keys.F5, IntPtr.Zero), Keys.F5);
				// Removing the finished item shifts the rest up by one while the run is on item 1.
				lviDone.Selected = true;
				FormHarness.Call(frmMain, "RemoveQueueScript");
				WaitUntil(delegate { return !thrdExecute.IsAlive; });

				// The same Thread object shows F5 started no second worker; splitting the log on
				// "Processing slow.sql" and subtracting one counts its runs, which must be one;
				// last.sql completing shows the shift skipped nothing.
				Assert.Same(thrdExecute, FormHarness.Get<Thread>(frmMain, "thrdExecute"));
				Assert.Equal(1, Results(frmMain).Split(new string[] {"Processing slow.sql"}, StringSplitOptions.None).Length - 1);
				Assert.Equal(KeyListItem.ScriptStatus.Complete, lviLast.Status);
			}
			finally
			{
				frmMain.Dispose();
				Directory.Delete(strDirectory, true);
			}
		}

		[Fact]
		public void SqlErrorEndsTheItemInErrorAndStopOnErrorLeavesTheNextItemReady()
		{
			Query("DROP TABLE IF EXISTS exec_err; DROP TABLE IF EXISTS exec_err_next");
			MESSForm frmMain = StartOn(DATABASE);
			string strDirectory = FormHarness.TempDirectory();
			try
			{
				// The batch after the failing one still runs: the program executes with
				// ContinueOnError.
				int intBad = AddScript(frmMain, strDirectory, "bad.sql", "CREATE TABLE exec_err (id int);\nGO\nINSERT INTO exec_missing VALUES (1);\nGO\nINSERT INTO exec_err VALUES (2);\n", PASSWORD);
				// next.sql creates exec_err_next, so its absence afterwards shows it never ran.
				int intNext = AddScript(frmMain, strDirectory, "next.sql", "CREATE TABLE exec_err_next (id int);", PASSWORD);
				Queue(frmMain, intBad, 1);
				Queue(frmMain, intNext, 1);
				// StopOnError is on by default, which stops the queue after bad.sql fails.
				Assert.True(FormHarness.Get<Options>(frmMain, "mclsDefault").StopOnError);

				// ExecuteScripts runs on this thread, so results are checked as soon as it
				// returns.
				FormHarness.Call(frmMain, "ExecuteScripts");

				string strResults = Results(frmMain);
				Assert.Contains("Error Occurred: \n\trelation \"exec_missing\" does not exist", strResults);
				Assert.DoesNotContain(SUCCESS, strResults);
				Assert.DoesNotContain("Processing next.sql", strResults);
				Assert.Equal(KeyListItem.ScriptStatus.Error, QueueItem(frmMain, 0).Status);
				Assert.Equal(KeyListItem.ScriptStatus.Ready, QueueItem(frmMain, 1).Status);
				Assert.Equal(DEFAULT_TIME, QueueItem(frmMain, 1).SubItems[2].Text);
				// The value 2 comes from the third batch, run after the failed second one.
				Assert.Equal(2, Query("SELECT max(id) FROM exec_err"));
				// to_regclass gives null for a table that does not exist.
				Assert.Equal(true, Query("SELECT to_regclass('exec_err_next') IS NULL"));
			}
			finally
			{
				frmMain.Dispose();
				Directory.Delete(strDirectory, true);
			}
		}

		/// <summary>
		/// One case has a wrong password for an existing database, the other the right password for
		/// a missing database; each expects the server's message.
		/// </summary>
		[Theory]
		[InlineData("wrong", DATABASE, "password authentication failed for user \"mess\"")]
		[InlineData(PASSWORD, "mess_no_such_db", "database \"mess_no_such_db\" does not exist")]
		public void FailedLoginOrUnknownDatabaseIsLoggedInRedAndEndsTheItemInError(string vstrPassword, string vstrDatabase, string vstrMessage)
		{
			MESSForm frmMain = StartOn(vstrDatabase);
			string strDirectory = FormHarness.TempDirectory();
			try
			{
				Queue(frmMain, AddScript(frmMain, strDirectory, "login.sql", "SELECT 1;", vstrPassword), 1);

				FormHarness.Call(frmMain, "ExecuteScripts");

				RichTextBox rtxResult = FormHarness.Get<RichTextBox>(frmMain, "rtxResult");
				int intAt = rtxResult.Text.IndexOf("Error Occurred: \n\t" + vstrMessage);
				// Passing the log as the failure message shows it when the check fails.
				Assert.True(intAt >= 0, rtxResult.Text);
				// Selecting the message text exposes its colour, which must be red.
				rtxResult.Select(intAt, vstrMessage.Length);
				Assert.Equal(Color.Red.ToArgb(), rtxResult.SelectionColor.ToArgb());
				Assert.DoesNotContain(SUCCESS, rtxResult.Text);
				Assert.Equal(KeyListItem.ScriptStatus.Error, QueueItem(frmMain, 0).Status);
			}
			finally
			{
				frmMain.Dispose();
				Directory.Delete(strDirectory, true);
			}
		}

		[Fact]
		public void TrialModeRunsOnlyThreeQueuedScriptsAndSaysSo()
		{
			// Recreated empty so the count afterwards holds only this run's inserts.
			Query("DROP TABLE IF EXISTS exec_trial; CREATE TABLE exec_trial (id int)");
			MESSForm frmMain = StartOn(DATABASE);
			string strDirectory = FormHarness.TempDirectory();
			try
			{
				Assert.False(frmMain.Registered);
				// Four queue items of the same script, one more than the three the trial run
				// takes.
				Queue(frmMain, AddScript(frmMain, strDirectory, "trial.sql", "INSERT INTO exec_trial VALUES (1);", PASSWORD), 4);
				string strShown = null;
				// Answers whatever form opens next, recording its type and caption and closing it
				// with OK.
				FormHarness.Answer<Form>(delegate(Form frmBox)
				{
					strShown = frmBox.GetType().Name + ": " + frmBox.Text;
					frmBox.DialogResult = DialogResult.OK;
				});

				FormHarness.Call(frmMain, "ExecuteScripts");

				Assert.Equal("MessageBoxForm: MESS", strShown);
				for (int intItem = 0; intItem < 3; intItem++)
				{
					Assert.Equal(KeyListItem.ScriptStatus.Complete, QueueItem(frmMain, intItem).Status);
				}
				Assert.Equal(KeyListItem.ScriptStatus.Ready, QueueItem(frmMain, 3).Status);
				// count(*) is bigint in PostgreSQL and comes back as a long; three rows means the
				// fourth item never ran.
				Assert.Equal(3L, Query("SELECT count(*) FROM exec_trial"));
			}
			finally
			{
				frmMain.Dispose();
				Directory.Delete(strDirectory, true);
			}
		}
	}
}
