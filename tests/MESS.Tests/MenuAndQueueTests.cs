/*
 * Drives the execution queue list and one owner-drawn menu item of a freshly started main window
 * through their own handlers, reached with FormHarness. The queue tests first fill the script
 * grid, then queue the rows, then read the script names back from the list in order. The menu test
 * measures an item, draws it into a bitmap and counts the pixels that differ from the menu
 * background. Each test disposes its window in finally, so the recent-plans list is put back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace MESS.Tests
{
	/// <summary>
	/// The queue list (reorder by drop, and the queue commands) and the owner-drawn menu items,
	/// through the main form's own handlers.
	/// </summary>
	public class MenuAndQueueTests
	{
		/// <summary>
		/// The text the queue shows in both time columns for a script that has not run.
		/// </summary>
		private const string DEFAULT_TIME = "- - - - - -";

		/// <summary>Adds one grid row per script, selects them all and queues them.</summary>
		private static DragNDrop.DragAndDropListView QueueScripts(MESSForm vfrmMain, params string[] vastrScripts)
		{
			SourceGrid2.Grid grdScripts = FormHarness.Get<SourceGrid2.Grid>(vfrmMain, "grdScripts");
			for (int intIdx=0; intIdx<vastrScripts.Length; intIdx++)
			{
				// Rows start at 2, the first row below the grid's two header rows.
				FormHarness.Call(vfrmMain, "AddGridScript", vastrScripts[intIdx], @"C:\scripts\", 2 + intIdx);
				grdScripts.Rows[2 + intIdx].Select = true;
			}
			FormHarness.Call(vfrmMain, "AddQueueScript");
			return FormHarness.Get<DragNDrop.DragAndDropListView>(vfrmMain, "lvwQueue");
		}

		private static string Order(ListView vlvwQueue)
		{
			string strOrder = "";
			foreach (ListViewItem lviThis in vlvwQueue.Items)
			{
				// SubItems[1] holds the script name; the names are joined with spaces, for example
				// "one.sql two.sql".
				strOrder += lviThis.SubItems[1].Text + " ";
			}
			return strOrder.Trim();
		}

		[Fact]
		public void DropMovesQueueItemBelowAnotherKeepingItsStatus()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				DragNDrop.DragAndDropListView lvwQueue = QueueScripts(frmMain, "one.sql", "two.sql", "three.sql");
				Assert.Equal("one.sql two.sql three.sql", Order(lvwQueue));
				// The item to be moved is given a finished status and times, so the drop can be
				// seen to keep them.
				KeyListItem lviOne = (KeyListItem)lvwQueue.Items[0];
				lviOne.Status = KeyListItem.ScriptStatus.Complete;
				lviOne.SubItems[2].Text = "10:00:00";
				lviOne.SubItems[3].Text = "10:00:05";
				lviOne.Selected = true;

				// A drop on the lower half of "two.sql" inserts below it
				Rectangle rctTwo = lvwQueue.Items[1].Bounds;
				// DropSelectedItems moves the selected item, one.sql, to the point 2 pixels above
				// the bottom of two.sql.
				lvwQueue.DropSelectedItems(new Point(rctTwo.Left + 5, rctTwo.Bottom - 2));

				Assert.Equal("two.sql one.sql three.sql", Order(lvwQueue));
				// The same item object is moved, not a rebuilt copy.
				Assert.Same(lviOne, lvwQueue.Items[1]);
				Assert.Equal(KeyListItem.ScriptStatus.Complete, lviOne.Status);
				Assert.Equal("10:00:00", lviOne.SubItems[2].Text);
				Assert.Equal("10:00:05", lviOne.SubItems[3].Text);
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void RegisteredMenuItemMeasuresAndDrawsItsText()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				MenuItem mnuNewPlan = FormHarness.Get<MenuItem>(frmMain, "mnuNewPlan");
				using (Bitmap bmpItem = new Bitmap(400, 60))
				using (Graphics g = Graphics.FromImage(bmpItem))
				{
					// The measuring is done against a 400 by 60 bitmap, and the size must fit
					// inside it for the pixel check below to see the whole item.
					MeasureItemEventArgs objMeasure = new MeasureItemEventArgs(g, mnuNewPlan.Index);
					FormHarness.Call(mnuNewPlan, "OnMeasureItem", objMeasure);
					Assert.True(objMeasure.ItemWidth > 0 && objMeasure.ItemWidth <= 400);
					Assert.True(objMeasure.ItemHeight > 0 && objMeasure.ItemHeight <= 60);

					Rectangle rctItem = new Rectangle(0, 0, objMeasure.ItemWidth, objMeasure.ItemHeight);
					// The item is drawn unselected, so its background should be the plain menu
					// color.
					FormHarness.Call(mnuNewPlan, "OnDrawItem", new DrawItemEventArgs(g, SystemInformation.MenuFont, rctItem, mnuNewPlan.Index, DrawItemState.None));
					g.Flush();

					// The text lies right of the image column: some of its pixels differ from the menu back color
					Color clrBack = bmpItem.GetPixel(1, 1);
					int intInk = 0;
					// Scanning starts a quarter of the width in. For a 160-pixel item that is x =
					// 40.
					for (int intX=rctItem.Width / 4; intX<rctItem.Width; intX++)
					{
						for (int intY=0; intY<rctItem.Height; intY++)
						{
							if (bmpItem.GetPixel(intX, intY) != clrBack)
							{
								intInk++;
							}
						}
					}
					Assert.Equal(SystemColors.Menu.ToArgb(), clrBack.ToArgb());
					// More than 20 differing pixels shows that text was drawn; the message reports
					// the count if the check fails.
					Assert.True(intInk > 20, "text pixels drawn: " + intInk);
				}
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void QueueAddMoveResetSelectAllAndRemove()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				DragNDrop.DragAndDropListView lvwQueue = QueueScripts(frmMain, "one.sql", "two.sql");
				Assert.Equal("one.sql two.sql", Order(lvwQueue));

				// The focused item is the one moved; a move down and then a move up restore the
				// order.
				lvwQueue.Items[0].Focused = true;
				FormHarness.Call(frmMain, "MoveQueueItemDown");
				Assert.Equal("two.sql one.sql", Order(lvwQueue));
				FormHarness.Call(frmMain, "MoveQueueItemUp");
				Assert.Equal("one.sql two.sql", Order(lvwQueue));

				KeyListItem lviTwo = (KeyListItem)lvwQueue.Items[1];
				lviTwo.Status = KeyListItem.ScriptStatus.Error;
				lviTwo.SubItems[2].Text = "10:00:00";
				lviTwo.SubItems[3].Text = "10:00:05";
				lviTwo.Selected = true;
				// The status command resets the selected item to Ready and puts back the default
				// text in both time columns.
				FormHarness.Call(frmMain, "cmnuQueueStatus_Click", null, null);
				Assert.Equal(KeyListItem.ScriptStatus.Ready, lviTwo.Status);
				Assert.Equal(DEFAULT_TIME, lviTwo.SubItems[2].Text);
				Assert.Equal(DEFAULT_TIME, lviTwo.SubItems[3].Text);

				FormHarness.Call(frmMain, "SelectAllQueue", null, null);
				Assert.Equal(2, lvwQueue.SelectedItems.Count);
				// After SelectAllQueue, removing the scripts empties the queue.
				FormHarness.Call(frmMain, "RemoveQueueScript");
				Assert.Empty(lvwQueue.Items);
			}
			finally
			{
				frmMain.Dispose();
			}
		}
	}
}
