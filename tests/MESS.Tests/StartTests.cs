/*
 * Starts the main window through FormHarness.Start and checks an empty, untitled, unregistered
 * plan whose first server.database column is at index 5.
 */
using System.Windows.Forms;
using Xunit;

namespace MESS.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowStartsOnUntitledPlanFromServerList()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				SourceGrid2.Grid grdScripts = FormHarness.Get<SourceGrid2.Grid>(frmMain, "grdScripts");

				Assert.Equal("MESS - Untitled", frmMain.Text);
				Assert.False(frmMain.Registered);
				// Rows 0 and 1 hold the server and database headers, so two rows means no scripts.
				Assert.Equal(2, grdScripts.RowsCount);
				Assert.Equal("Script", grdScripts[1, 1].DisplayText);
				Assert.Equal("NewServer", grdScripts[0, 5].DisplayText);
				Assert.Equal("NewDatabase", grdScripts[1, 5].DisplayText);
				Assert.Equal("Script Count: 0", FormHarness.Get<StatusBarPanel>(frmMain, "sbrScripts").Text);
			}
			finally
			{
				frmMain.Dispose();
			}
		}
	}
}
