/*
 * Drives the main window's edit, insert, password, about and editor handlers and checks what they
 * leave in the script grid, the saved plan and the dialogs. Each test starts a window, registers
 * the dialog answer before calling the handler so it is in place when the dialog opens, then
 * checks grid cells: row 0 holds server headers, row 1 database headers, rows from 2 on scripts,
 * and columns 3 and 4 user id and password. Windows are disposed and temporary directories deleted
 * in finally blocks.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace MESS.Tests
{
	/// <summary>
	/// The program's own dialogs, driven through the main window's handlers: each dialog is
	/// answered from a timer by FormHarness.Answer.
	/// </summary>
	public class DialogTests
	{
		/// <summary>
		/// First server/database column; its header cells sit at row 0 (server) and row 1
		/// (database), and inserted columns land right after it.
		/// </summary>
		private const int FIRST_DB_COLUMN = 5;

		private static SourceGrid2.Grid Grid(MESSForm vfrmMain)
		{
			return FormHarness.Get<SourceGrid2.Grid>(vfrmMain, "grdScripts");
		}

		/// <summary>
		/// A null vstrDescription leaves the description box as the dialog set it, which is how the
		/// database dialog is answered.
		/// </summary>
		private static void AnswerServerDB(string vstrName, string vstrDescription)
		{
			FormHarness.Answer<EditServerDBForm>(delegate(EditServerDBForm frmEdit)
			{
				FormHarness.Get<TextBox>(frmEdit, "txtName").Text = vstrName;
				if (vstrDescription != null)
				{
					FormHarness.Get<TextBox>(frmEdit, "txtDescription").Text = vstrDescription;
				}
				FormHarness.Get<Button>(frmEdit, "cmdOK").PerformClick();
			});
		}

		/// <summary>
		/// The same form answers both the user id and the password handlers.
		/// </summary>
		private static void AnswerUserPassword(string vstrValue)
		{
			FormHarness.Answer<EditUserPasswordForm>(delegate(EditUserPasswordForm frmEdit)
			{
				FormHarness.Get<TextBox>(frmEdit, "txtValue").Text = vstrValue;
				FormHarness.Get<Button>(frmEdit, "cmdOK").PerformClick();
			});
		}

		/// <summary>
		/// Two script rows at 2 and 3, both selected.
		/// </summary>
		private static void AddSelectedRows(MESSForm vfrmMain, string vstrDirectory)
		{
			SourceGrid2.Grid grdScripts = Grid(vfrmMain);
			// Rows 0 and 1 are headers, so scripts start at 2; callers pass the directory with a
			// trailing '/', which the editor test expects joined directly to the file name.
			FormHarness.Call(vfrmMain, "AddGridScript", "one.sql", vstrDirectory, 2);
			FormHarness.Call(vfrmMain, "AddGridScript", "two.sql", vstrDirectory, 3);
			// Both rows are selected because the edit handlers act on every selected row.
			grdScripts.Rows[2].Select = true;
			grdScripts.Rows[3].Select = true;
		}

		[Fact]
		public void EditServerInformationRenamesServerHeader()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				// The handlers act on the column stored in mintColIndex, set here in place of
				// clicking a header.
				FormHarness.Set(frmMain, "mintColIndex", FIRST_DB_COLUMN);
				AnswerServerDB("name", "description");

				FormHarness.Call(frmMain, "EditServerInfo", null, null);

				// The header text joins name and description with " - ", while ServerDB and
				// Description keep them apart.
				Assert.Equal("name - description", grdScripts[0, FIRST_DB_COLUMN].DisplayText);
				Assert.Equal("name", grdScripts[0, FIRST_DB_COLUMN].ServerDB);
				Assert.Equal("description", grdScripts[0, FIRST_DB_COLUMN].Description);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void EditServerInformationCancelKeepsServerHeader()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				FormHarness.Set(frmMain, "mintColIndex", FIRST_DB_COLUMN);
				// Text typed before Cancel must not reach the grid; the header keeps "NewServer",
				// the name a new window gives it.
				FormHarness.Answer<EditServerDBForm>(delegate(EditServerDBForm frmEdit)
				{
					FormHarness.Get<TextBox>(frmEdit, "txtName").Text = "ignored";
					FormHarness.Get<Button>(frmEdit, "cmdCancel").PerformClick();
				});

				FormHarness.Call(frmMain, "EditServerInfo", null, null);

				Assert.Equal("NewServer", grdScripts[0, FIRST_DB_COLUMN].DisplayText);
				Assert.Equal("NewServer", grdScripts[0, FIRST_DB_COLUMN].ServerDB);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void EditDatabaseInformationRenamesDatabaseHeader()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				// Start as true and null so the assertions fail if the answer never ran.
				bool blnDescriptionEnabled = true;
				string strLabel = null;
				FormHarness.Set(frmMain, "mintColIndex", FIRST_DB_COLUMN);
				FormHarness.Answer<EditServerDBForm>(delegate(EditServerDBForm frmEdit)
				{
					// The database edit reuses EditServerDBForm; the answer records that its
					// description box is disabled and its label names a database.
					blnDescriptionEnabled = FormHarness.Get<TextBox>(frmEdit, "txtDescription").Enabled;
					strLabel = FormHarness.Get<Label>(frmEdit, "lblName").Text;
					FormHarness.Get<TextBox>(frmEdit, "txtName").Text = "dbname";
					FormHarness.Get<Button>(frmEdit, "cmdOK").PerformClick();
				});

				FormHarness.Call(frmMain, "EditDatabaseInfo", null, null);

				Assert.False(blnDescriptionEnabled);
				Assert.Equal("Database name:", strLabel);
				Assert.Equal("dbname", grdScripts[1, FIRST_DB_COLUMN].DisplayText);
				Assert.Equal("dbname", grdScripts[1, FIRST_DB_COLUMN].ServerDB);
				// A database has no description, so the text is the name alone, and the server
				// header above keeps its value.
				Assert.Equal("", grdScripts[1, FIRST_DB_COLUMN].Description);
				Assert.Equal("NewServer", grdScripts[0, FIRST_DB_COLUMN].ServerDB);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void InsertNewServerColumnEditsTheNewServer()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				// Taken before the insert so exactly one added column can be checked.
				int intColumns = grdScripts.ColumnsCount;
				FormHarness.Set(frmMain, "mintColIndex", FIRST_DB_COLUMN);
				AnswerServerDB("server2", "second");

				FormHarness.Call(frmMain, "InsertServerColumn", null, null);

				Assert.Equal(intColumns + 1, grdScripts.ColumnsCount);
				// The new server goes after mintColIndex with a default "NewDatabase" header under
				// it; the original server column is unchanged.
				Assert.Equal("server2 - second", grdScripts[0, FIRST_DB_COLUMN + 1].DisplayText);
				Assert.Equal("server2", grdScripts[0, FIRST_DB_COLUMN + 1].ServerDB);
				Assert.Equal("NewDatabase", grdScripts[1, FIRST_DB_COLUMN + 1].DisplayText);
				Assert.Equal("NewServer", grdScripts[0, FIRST_DB_COLUMN].ServerDB);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void InsertNewDatabaseColumnEditsTheNewDatabase()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				int intColumns = grdScripts.ColumnsCount;
				FormHarness.Set(frmMain, "mintColIndex", FIRST_DB_COLUMN);
				AnswerServerDB("db2", null);

				FormHarness.Call(frmMain, "InsertDatabaseColumn", null, null);

				Assert.Equal(intColumns + 1, grdScripts.ColumnsCount);
				// A database added under the same server widens that server's header cell to span
				// two columns instead of adding a server header.
				Assert.Equal(2, grdScripts[0, FIRST_DB_COLUMN].ColumnSpan);
				Assert.Equal("NewDatabase", grdScripts[1, FIRST_DB_COLUMN].DisplayText);
				Assert.Equal("db2", grdScripts[1, FIRST_DB_COLUMN + 1].DisplayText);
				Assert.Equal("db2", grdScripts[1, FIRST_DB_COLUMN + 1].ServerDB);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void EditSelectedUserIdsSetsEverySelectedRow()
		{
			MESSForm frmMain = FormHarness.Start();
			string strDirectory = FormHarness.TempDirectory();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				AddSelectedRows(frmMain, strDirectory + "/");
				AnswerUserPassword("tester");

				FormHarness.Call(frmMain, "EditUserId", null, null);

				// Column 3 holds the user id; both selected rows receive it.
				Assert.Equal("tester", grdScripts[2, 3].Value);
				Assert.Equal("tester", grdScripts[3, 3].Value);
			}
			finally
			{
				frmMain.Dispose();
				Directory.Delete(strDirectory, true);
			}
		}

		[Fact]
		public void EditSelectedPasswordsSetsEverySelectedRowAndSavesItScrambled()
		{
			MESSForm frmMain = FormHarness.Start();
			string strDirectory = FormHarness.TempDirectory();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				// Starts as '\0' so the '*' check fails if the answer never read the box.
				char chrMask = '\0';
				AddSelectedRows(frmMain, strDirectory + "/");
				FormHarness.Answer<EditUserPasswordForm>(delegate(EditUserPasswordForm frmEdit)
				{
					TextBox txtValue = FormHarness.Get<TextBox>(frmEdit, "txtValue");
					chrMask = txtValue.PasswordChar;
					txtValue.Text = "s3cret";
					FormHarness.Get<Button>(frmEdit, "cmdOK").PerformClick();
				});

				FormHarness.Call(frmMain, "EditPassword", null, null);

				Assert.Equal('*', chrMask);
				Assert.Equal("s3cret", grdScripts[2, 4].Value);
				Assert.Equal("s3cret", grdScripts[3, 4].Value);

				string strPlan = Path.Combine(strDirectory, "plan.xml");
				// Two script rows give two Script/Password elements in the saved plan, and neither
				// may contain the typed text, whole or in part.
				FormHarness.Call(frmMain, "BuildPlanXML", strPlan);
				XmlDocument objDoc = new XmlDocument();
				objDoc.Load(strPlan);
				XmlNodeList objPasswords = objDoc.SelectNodes("//Script/Password");
				Assert.Equal(2, objPasswords.Count);
				foreach (XmlNode xndPassword in objPasswords)
				{
					Assert.NotEqual("s3cret", xndPassword.InnerText);
					Assert.DoesNotContain("s3cret", xndPassword.InnerText);
				}

				// Reloading gives back two header rows and two script rows, with the password
				// plain again in column 4.
				FormHarness.Call(frmMain, "OpenPlan", strPlan);
				Assert.Equal(4, grdScripts.RowsCount);
				Assert.Equal("s3cret", grdScripts[2, 4].Value);
				Assert.Equal("s3cret", grdScripts[3, 4].Value);
			}
			finally
			{
				frmMain.Dispose();
				Directory.Delete(strDirectory, true);
			}
		}

		[Fact]
		public void AboutShowsUnlicensedText()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				string strProduct = null, strVersion = null, strCompany = null;
				// Starts true so Assert.False passes only if the answer saw the label hidden.
				bool blnRegisteredTo = true;
				FormHarness.Answer<AboutDialog>(delegate(AboutDialog dlgAbout)
				{
					strProduct = FormHarness.Get<Label>(dlgAbout, "lblProduct").Text;
					strVersion = FormHarness.Get<Label>(dlgAbout, "lblVersion").Text;
					strCompany = FormHarness.Get<Label>(dlgAbout, "lblCompany").Text;
					blnRegisteredTo = FormHarness.Get<Label>(dlgAbout, "lblRegisteredTo").Visible;
					FormHarness.Get<Button>(dlgAbout, "cmdOK").PerformClick();
				});

				FormHarness.Call(frmMain, "mnuAboutMESS_Click", null, EventArgs.Empty);

				Assert.Equal("MESS", strProduct);
				Assert.StartsWith("Version ", strVersion);
				// An unregistered program shows the unlicensed text and hides the registered-to
				// label.
				Assert.Equal("This product is not licensed.", strCompany);
				Assert.False(blnRegisteredTo);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void EditInBrowserStartsTheEditorOnTheFocusedScript()
		{
			MESSForm frmMain = FormHarness.Start();
			string strDirectory = FormHarness.TempDirectory();
			try
			{
				SourceGrid2.Grid grdScripts = Grid(frmMain);
				string strEditor = Path.Combine(strDirectory, "editor.sh");
				string strOutput = Path.Combine(strDirectory, "opened.txt");
				// The editor is a shell script that writes its first argument, the path it was
				// started with, to opened.txt; chmod makes it executable.
				File.WriteAllText(strEditor, "#!/bin/sh\nprintf '%s' \"$1\" > '" + strOutput + "'\n");
				System.Diagnostics.Process.Start("/bin/chmod", "+x \"" + strEditor + "\"").WaitForExit();
				FormHarness.Get<Options>(frmMain, "mclsDefault").Editor = strEditor;
				AddSelectedRows(frmMain, strDirectory + "/");
				// Both rows are selected but row 3 has focus, so getting two.sql shows the handler
				// uses the focused row, not the first selected one.
				grdScripts.Rows[3].Focus();

				FormHarness.Call(frmMain, "EditInBrowser", null, null);

				// The editor runs as its own process; waits up to 100 × 100 ms for the output
				// file.
				for (int intWait = 0; intWait < 100 && !File.Exists(strOutput); intWait++)
				{
					Thread.Sleep(100);
				}
				// The shell creates the file for the redirect before printf writes, so a short
				// extra wait lets the text arrive.
				Thread.Sleep(100);
				Assert.Equal(strDirectory + "/two.sql", File.ReadAllText(strOutput));
			}
			finally
			{
				frmMain.Dispose();
				Directory.Delete(strDirectory, true);
			}
		}

		[Fact]
		public void FilePickEditorIsModalAndKeepsOldValueWhenCancelled()
		{
			FilePickUITypeEditor objEditor = new FilePickUITypeEditor();
			Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.Modal, objEditor.GetEditStyle(null));
			// Mono shows the file dialog as an internal form, which can be found and closed;
			// elsewhere the dialog is native and the cancel path is not driven.
			if (Type.GetType("Mono.Runtime") == null)
			{
				return;
			}

			// Proves the dialog was really found, so the returned value comes from a cancel.
			bool blnClosed = false;
			// A Windows Forms timer ticks on the UI thread inside the dialog's message loop,
			// polling every 50 ms for the dialog form.
			System.Windows.Forms.Timer tmrCancel = new System.Windows.Forms.Timer();
			tmrCancel.Interval = 50;
			tmrCancel.Tick += delegate
			{
				foreach (Form frmOpen in Application.OpenForms)
				{
					// The timer stops before closing so a later tick cannot act on the dialog
					// again.
					if (frmOpen.Visible && frmOpen.GetType().FullName.IndexOf("DialogForm") >= 0)
					{
						tmrCancel.Stop();
						blnClosed = true;
						FormHarness.WaitForFolderList(frmOpen);
						frmOpen.Close();
						return;
					}
				}
			};
			tmrCancel.Start();
			try
			{
				// On cancel the editor must return the value it was given.
				object objValue = objEditor.EditValue(null, null, "notepad.exe");
				Assert.True(blnClosed);
				Assert.Equal("notepad.exe", objValue);
			}
			finally
			{
				// Stopped here too so the timer cannot fire into later tests when an assertion
				// fails.
				tmrCancel.Stop();
				tmrCancel.Dispose();
			}
		}
	}
}
