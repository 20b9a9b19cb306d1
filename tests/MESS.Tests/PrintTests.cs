using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MESS.Tests
{
	/// <summary>
	/// File, Print: the HTML report made from the plan by BuildPlanXML and the shipped Mess.xsl,
	/// and the PrintPage handler that draws that report's text over pages.
	/// </summary>
	public class PrintTests
	{
		/// <summary>
		/// Two scripts on two server.database columns: first.sql checked for NewServer.NewDatabase
		/// only, second.sql for NewServer.Stock only, each with a user and a password.
		/// </summary>
		private static MESSForm StartTwoScriptPlan()
		{
			MESSForm frmMain = FormHarness.Start();
			SourceGrid2.Grid grdScripts = FormHarness.Get<SourceGrid2.Grid>(frmMain, "grdScripts");

			FormHarness.Call(frmMain, "AddGridScript", "first.sql", @"C:\scripts\", 2);
			FormHarness.Call(frmMain, "AddGridScript", "second.sql", @"C:\scripts\more\", 3);
			grdScripts[2, 3].Value = "sa";
			grdScripts[2, 4].Value = "TopSecret1";
			grdScripts[3, 3].Value = "loader";
			grdScripts[3, 4].Value = "TopSecret2";

			FormHarness.Set(frmMain, "mintColIndex", 5);
			FormHarness.Answer<EditServerDBForm>(delegate(EditServerDBForm frmEdit)
			{
				FormHarness.Get<TextBox>(frmEdit, "txtName").Text = "Stock";
				FormHarness.Get<Button>(frmEdit, "cmdOK").PerformClick();
			});
			FormHarness.Call(frmMain, "InsertDatabaseColumn", null, null);
			Assert.Equal("Stock", grdScripts[1, 6].DisplayText);

			grdScripts[2, 5].Value = true;
			grdScripts[3, 6].Value = true;
			return frmMain;
		}

		/// <summary>
		/// Runs File, Print, which writes the report through BuildPlanXML and the shipped Mess.xsl,
		/// cancels its print dialog, and returns the report's path.
		/// </summary>
		private static string WriteReport(MESSForm vfrmMain)
		{
			string strReport = Path.Combine(Path.GetTempPath(), "tmpPlan.htm");
			FormHarness.Answer<Form>(delegate(Form frmDialog) { frmDialog.DialogResult = DialogResult.Cancel; });
			FormHarness.Call(vfrmMain, "Print", null, null);
			Assert.True(File.Exists(strReport));
			return strReport;
		}

		[Fact]
		public void ReportListsEachScriptWithItsCheckedColumnAndNoPassword()
		{
			MESSForm frmMain = StartTwoScriptPlan();
			try
			{
				string strReport = File.ReadAllText(WriteReport(frmMain));
				int intFirst = strReport.IndexOf("first.sql");
				int intSecond = strReport.IndexOf("second.sql");

				Assert.Contains("<html>", strReport);
				Assert.True(intFirst > 0 && intSecond > intFirst, strReport);
				// Each script's row ends before the next one starts, and holds its own checks.
				Assert.Contains("NewServer.NewDatabase", strReport.Substring(intFirst, intSecond - intFirst));
				Assert.DoesNotContain("NewServer.Stock", strReport.Substring(intFirst, intSecond - intFirst));
				Assert.Contains("NewServer.Stock", strReport.Substring(intSecond));
				Assert.DoesNotContain("NewServer.NewDatabase", strReport.Substring(intSecond));
				Assert.Contains(@"C:\scripts\more\", strReport);
				Assert.Contains("loader", strReport);
				Assert.DoesNotContain("TopSecret", strReport);
				Assert.DoesNotContain("Password", strReport);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void PrintPageDrawsTheReportOverAsManyPagesAsItTakes(bool vblnRowTallerThanAPage)
		{
			MESSForm frmMain = StartTwoScriptPlan();
			try
			{
				if (vblnRowTallerThanAPage)
				{
					string[] astrNames = new string[90];
					for (int intName = 0; intName < astrNames.Length; intName++)
					{
						astrNames[intName] = "db_" + intName.ToString("00");
					}
					FormHarness.Get<SourceGrid2.Grid>(frmMain, "grdScripts")[2, 2].Value = string.Join(" ", astrNames);
				}
				PrintDocument objDoc = new PrintDocument();
				objDoc.DocumentName = WriteReport(frmMain);
				// A page with room for only a few short lines, so the report's rows wrap and need
				// several pages.
				Rectangle rctMargins = new Rectangle(50, 50, 300, 100);
				Rectangle rctPage = new Rectangle(0, 0, 800, 200);

				for (int intRun = 0; intRun < 2; intRun++)
				{
					int intPages = 0;
					int intInkOutside = 0;
					int intInk = 0;
					bool blnMore = true;
					while (blnMore && intPages < 50)
					{
						using (Bitmap bmpPage = new Bitmap(800, 200))
						using (Graphics objGraphics = Graphics.FromImage(bmpPage))
						{
							objGraphics.Clear(Color.White);
							PrintPageEventArgs objArgs = new PrintPageEventArgs(objGraphics, rctMargins, rctPage, null);
							FormHarness.Call(frmMain, "PrintReport", objDoc, objArgs);
							blnMore = objArgs.HasMorePages;
							intPages++;
							if (intPages == 1)
							{
								string[] astrLines = FormHarness.Get<string[]>(frmMain, "mastrPrintLines");
								Assert.Contains("first.sql\t" + FormHarness.Get<SourceGrid2.Grid>(frmMain, "grdScripts")[2, 2].Value + "\tsa\tNewServer.NewDatabase", astrLines);
								Assert.Contains("second.sql\tC:\\scripts\\more\\\tloader\tNewServer.Stock", astrLines);
								Assert.DoesNotContain("TopSecret", string.Join("\n", astrLines));
							}
							int intBottom = (int)Math.Ceiling(rctMargins.Bottom * objGraphics.DpiY / 100);
							int intRight = (int)Math.Ceiling(rctMargins.Right * objGraphics.DpiX / 100);
							for (int intY = 0; intY < bmpPage.Height; intY++)
							{
								for (int intX = 0; intX < bmpPage.Width; intX += 2)
								{
									if (bmpPage.GetPixel(intX, intY).GetBrightness() < 0.5)
									{
										intInk++;
										if (intY > intBottom || intX > intRight)
										{
											intInkOutside++;
										}
									}
								}
							}
						}
					}

					Assert.False(blnMore);
					Assert.True(intPages >= 2, "pages: " + intPages);
					Assert.True(intInk > 0);
					Assert.Equal(0, intInkOutside);
					// The last page clears the state, so a second printing starts from the top.
					Assert.Null(FormHarness.Get<string[]>(frmMain, "mastrPrintLines"));
				}
			}
			finally
			{
				frmMain.Dispose();
			}
		}
	}
}
