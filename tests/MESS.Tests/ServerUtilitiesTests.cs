/*
 * Drives the Server Utilities window by calling its private handlers through FormHarness instead
 * of clicking, and checks the servers tree, the option files written next to the application, and
 * a fresh main window. Each test starts with FormHarness.Reset. Message boxes and file dialogs are
 * answered before the call that raises them, through AnswerMessage and AnswerFile. cmdExit_Click
 * is where the list gets saved, so each check on saved data comes after it.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MESS.Tests
{
	/// <summary>
	/// The Server Utilities window, driven through its own button and box handlers.
	/// </summary>
	public class ServerUtilitiesTests
	{
		private static TreeView Tree(ServerUtilitiesForm frmUtilities)
		{
			return FormHarness.Get<TreeView>(frmUtilities, "tvwServers");
		}

		/// <summary>
		/// Setting the box's Text does not reach the tree node by itself, so the helper then calls
		/// UpdateNodeData with an A-key KeyEventArgs, as typing in the box would.
		/// </summary>
		private static void Type(ServerUtilitiesForm frmUtilities, string vstrBox, string vstrText)
		{
			FormHarness.Get<TextBox>(frmUtilities, vstrBox).Text = vstrText;
			FormHarness.Call(frmUtilities, "UpdateNodeData", null, new KeyEventArgs(Keys.A));
		}

		[Fact]
		public void AddedServerAndDatabaseAreSavedAndShowInANewPlan()
		{
			FormHarness.Reset();
			RDServers clsServers = new RDServers();
			ServerUtilitiesForm frmUtilities = new ServerUtilitiesForm(clsServers);
			try
			{
				frmUtilities.Show();
				// The list starts with one server, so the added server is numbered 2 and becomes
				// the selected node.
				FormHarness.Call(frmUtilities, "cmdAddServer_Click", null, null);
				Assert.Equal("Server2", Tree(frmUtilities).SelectedNode.Text);
				Type(frmUtilities, "txtName", "localhost");
				Type(frmUtilities, "txtDescription", "local");
				FormHarness.Call(frmUtilities, "cmdAddDatabase_Click", null, null);
				Assert.Equal("Database1", Tree(frmUtilities).SelectedNode.Text);
				// A database node has no description, so the description box is disabled while one
				// is selected.
				Assert.False(FormHarness.Get<TextBox>(frmUtilities, "txtDescription").Enabled);
				Type(frmUtilities, "txtName", "postgres");
				FormHarness.Call(frmUtilities, "cmdExit_Click", null, null);

				// A second RDServers built after exit reads back what exit saved, so these asserts
				// check the saved list rather than clsServers in memory.
				RDServers clsSaved = new RDServers();
				Assert.Equal(2, clsSaved.Count);
				Assert.Equal("localhost", clsSaved[1].Name);
				Assert.Equal("local", clsSaved[1].Description);
				Assert.Equal("postgres", clsSaved[1].Databases[0].Name);
				Assert.True(clsSaved[1].Databases[0].Visible);
			}
			finally
			{
				frmUtilities.Dispose();
			}

			// Column 6 is the second server.database column, after NewServer.NewDatabase in column
			// 5; row 0 shows "name - description" and row 1 the database.
			MESSForm frmMain = new MESSForm();
			try
			{
				frmMain.Show();
				// Pending messages from Show are handled before the grid is read.
				Application.DoEvents();
				SourceGrid2.Grid grdScripts = FormHarness.Get<SourceGrid2.Grid>(frmMain, "grdScripts");
				Assert.Equal("localhost - local", grdScripts[0, 6].DisplayText);
				Assert.Equal("localhost", grdScripts[0, 6].ServerDB);
				Assert.Equal("postgres", grdScripts[1, 6].DisplayText);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void HiddenOnlyServerIsRefusedAndTheOnlyServerIsNotDeleted()
		{
			FormHarness.Reset();
			ServerUtilitiesForm frmUtilities = new ServerUtilitiesForm(new RDServers());
			try
			{
				frmUtilities.Show();
				FormHarness.Get<CheckBox>(frmUtilities, "chkDisplay").Checked = false;
				Assert.Equal(1, Tree(frmUtilities).Nodes[0].ImageIndex);
				// Exit with every server hidden is refused through a message, so no
				// User_Servers.opt is written.
				FormHarness.AnswerMessage(DialogResult.OK);
				FormHarness.Call(frmUtilities, "cmdExit_Click", null, null);
				Assert.False(File.Exists(Application.StartupPath + "/User_Servers.opt"));

				// Deleting the only server is refused through a message as well.
				FormHarness.AnswerMessage(DialogResult.OK);
				FormHarness.Call(frmUtilities, "cmdDelete_Click", null, null);
				Assert.Single(Tree(frmUtilities).Nodes);

				FormHarness.Call(frmUtilities, "cmdAddServer_Click", null, null);
				// With two servers the delete goes through with no message and removes the
				// selected Server2, leaving NewServer.
				FormHarness.Call(frmUtilities, "cmdDelete_Click", null, null);
				Assert.Single(Tree(frmUtilities).Nodes);
				Assert.Equal("NewServer", Tree(frmUtilities).Nodes[0].Text);
			}
			finally
			{
				frmUtilities.Dispose();
			}
		}

		[Fact]
		public void ImportDefaultAndCancel()
		{
			FormHarness.Reset();
			// The GUID keeps the import file's name unique for each run.
			string strImport = Path.Combine(Path.GetTempPath(), "MESS.Tests.import." + System.Guid.NewGuid().ToString("N") + ".opt");
			// One server db1 holding a hidden database sales, which the tree shows with ImageIndex
			// 3.
			File.WriteAllText(strImport, "<Servers><Server machine=\"db1\" description=\"\" visible=\"True\"><Database><Name visible=\"False\">sales</Name></Database></Server></Servers>");
			RDServers clsServers = new RDServers();
			ServerUtilitiesForm frmUtilities = new ServerUtilitiesForm(clsServers);
			try
			{
				frmUtilities.Show();
				FormHarness.AnswerFile(strImport);
				FormHarness.Call(frmUtilities, "ImportUserSettings", null, null);
				Assert.Equal("db1", Tree(frmUtilities).Nodes[0].Text);
				Assert.Equal(3, Tree(frmUtilities).Nodes[0].Nodes[0].ImageIndex);

				// A file that fails partway leaves the list as it was.
				File.WriteAllText(strImport + ".bad", "<Servers><Server machine=\"db2\" description=\"\" visible=\"True\"><Database/></Server><Server machine=\"db3\" visible=\"True\"/></Servers>");
				// The import fails on this file and reports a message, answered OK; the tree still
				// holds only db1.
				FormHarness.AnswerFile(strImport + ".bad");
				FormHarness.AnswerMessage(DialogResult.OK);
				FormHarness.Call(frmUtilities, "ImportUserSettings", null, null);
				Assert.Equal("db1", Tree(frmUtilities).Nodes[0].Text);
				Assert.Single(Tree(frmUtilities).Nodes);

				// Set as Default: the saved list becomes the factory default as well.
				Tree(frmUtilities).SelectedNode = Tree(frmUtilities).Nodes[0].Nodes[0];
				// Display makes sales visible again; Default makes exit also write
				// Default_Servers.opt.
				FormHarness.Get<CheckBox>(frmUtilities, "chkDisplay").Checked = true;
				FormHarness.Get<CheckBox>(frmUtilities, "chkDefault").Checked = true;
				FormHarness.Call(frmUtilities, "cmdExit_Click", null, null);
				Assert.True(File.Exists(Application.StartupPath + "/Default_Servers.opt"));

				FormHarness.Call(frmUtilities, "cmdAddServer_Click", null, null);
				// Restoring the default drops the just-added server and brings back the list saved
				// above.
				FormHarness.Call(frmUtilities, "cmdDefault_Click", null, null);
				Assert.Single(Tree(frmUtilities).Nodes);
				Assert.Equal("db1", Tree(frmUtilities).Nodes[0].Text);

				// The form's own clsServers is reloaded from the import file, where sales is
				// hidden; after cancel the assert finds sales visible, as in the list saved by the
				// exit above.
				clsServers.BuildServerArray(strImport);
				FormHarness.Call(frmUtilities, "cmdCancel_Click", null, null);
				Assert.True(clsServers[0].Databases[0].Visible);
			}
			finally
			{
				frmUtilities.Dispose();
				FormHarness.Reset();
			}
		}
	}
}
