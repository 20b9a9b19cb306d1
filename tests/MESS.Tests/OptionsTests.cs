/*
 * Checks the Options window and the options object it edits. Some tests use a new Options object
 * after Reset. Others use the window owned by a started main window. Toolbar buttons are pressed
 * by calling the form's private tbrOptions_ButtonClick with the named button. Property edits reach
 * the main window through pgrdOptions_PropertyValueChanged. Saving goes through the main window's
 * Closing handler, after which a new Options object is checked for the stored values.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace MESS.Tests
{
	/// <summary>
	/// The Options window: its sort buttons, Restore Default Options, the settings applied to the
	/// main window at once, and saved on exit.
	/// </summary>
	public class OptionsTests
	{
		private static void ClickButton(OptionsForm frmOptions, string vstrButton)
		{
			ToolBarButton tbrButton = FormHarness.Get<ToolBarButton>(frmOptions, vstrButton);
			// The sender is null; the pressed button travels in the event arguments.
			FormHarness.Call(frmOptions, "tbrOptions_ButtonClick", null, new ToolBarButtonClickEventArgs(tbrButton));
		}

		[Fact]
		public void SortButtonsAndRestoreDefaultOptions()
		{
			// Reset removes the user option files, so the new Options starts from the shipped
			// defaults.
			FormHarness.Reset();
			Options clsOptions = new Options();
			OptionsForm frmOptions = new OptionsForm(clsOptions);
			try
			{
				ClickButton(frmOptions, "tbrAlphaSort");
				Assert.Equal(PropertySort.Alphabetical, frmOptions.pgrdOptions.PropertySort);
				// The pressed sort button takes another image: index 3 when alphabetical is
				// active, 1 when categorized is.
				Assert.Equal(3, FormHarness.Get<ToolBarButton>(frmOptions, "tbrAlphaSort").ImageIndex);
				ClickButton(frmOptions, "tbrCatSort");
				Assert.Equal(PropertySort.CategorizedAlphabetical, frmOptions.pgrdOptions.PropertySort);
				Assert.Equal(1, FormHarness.Get<ToolBarButton>(frmOptions, "tbrCatSort").ImageIndex);

				clsOptions.RowColorOdd = Color.Red;
				clsOptions.Editor = "gedit";
				clsOptions.StopOnError = false;
				clsOptions.Authentication = Options.SQLAuthenticationEnum.WindowsNT;
				// Restore Default Options resets the same object in place, and the property grid
				// still shows that object.
				ClickButton(frmOptions, "tbrDefault");
				Assert.Equal(Color.WhiteSmoke, clsOptions.RowColorOdd);
				Assert.Equal("notepad.exe", clsOptions.Editor);
				Assert.True(clsOptions.StopOnError);
				Assert.Equal(Options.SQLAuthenticationEnum.SQLServer, clsOptions.Authentication);
				Assert.Same(clsOptions, frmOptions.pgrdOptions.SelectedObject);
			}
			finally
			{
				frmOptions.Dispose();
			}
		}

		[Fact]
		public void PasswordIsMaskedOnlyWhileTheWindowIsShown()
		{
			FormHarness.Reset();
			Options clsOptions = new Options();
			OptionsForm frmOptions = new OptionsForm(clsOptions);
			try
			{
				// The password reads back plainly before the window is shown.
				clsOptions.Password = "abc";
				Assert.Equal("abc", clsOptions.Password);
				frmOptions.Show();
				// While the window is shown the password reads as one asterisk per character;
				// after it closes the real value returns.
				Assert.Equal("***", clsOptions.Password);
				frmOptions.Close();
				Assert.False(frmOptions.Visible);
				Assert.Equal("abc", clsOptions.Password);
			}
			finally
			{
				frmOptions.Dispose();
			}
		}

		[Fact]
		public void CloseBoxEndsTheShownWindowAndTheMainWindowStaysUsable()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				// The main window keeps a single OptionsForm and shows that same form each time.
				OptionsForm frmOptions = FormHarness.Get<OptionsForm>(frmMain, "frmOptions");
				int intClosing = 0;
				frmOptions.Closing += delegate { intClosing++; };
				for (int intShow = 1; intShow <= 2; intShow++)
				{
					// Closed as its close box closes it: the window manager sends WM_CLOSE.
					FormHarness.Answer<OptionsForm>(delegate(OptionsForm frmShown)
					{
						// Going through WndProc takes the close-box path rather than a call to
						// Close.
						FormHarness.Call(frmShown, "WndProc", Message.Create(frmShown.Handle, 0x0010, System.IntPtr.Zero, System.IntPtr.Zero));
					});
					FormHarness.Call(frmMain, "mnuOptions_Click", null, null);
					// Each showing raises Closing once and only hides the window, so it is not
					// disposed and can be shown again, while the main window stays enabled.
					Assert.Equal(intShow, intClosing);
					Assert.False(frmOptions.Visible);
					Assert.False(frmOptions.IsDisposed);
					Assert.True(frmMain.Enabled);
				}
			}
			finally
			{
				frmMain.Dispose();
			}
		}

		[Fact]
		public void ChangedSettingsShowInTheGridAtOnceAndAreSavedOnExit()
		{
			MESSForm frmMain = FormHarness.Start();
			try
			{
				Options clsOptions = FormHarness.Get<Options>(frmMain, "mclsDefault");
				clsOptions.RowColorOdd = Color.Red;
				clsOptions.HeaderBackColor = Color.Green;
				clsOptions.AllowGridSort = false;
				clsOptions.Editor = "/usr/bin/gedit";
				clsOptions.Password = "pw";
				// The handler is called directly, as the property grid would call it after an
				// edit.
				FormHarness.Call(frmMain, "pgrdOptions_PropertyValueChanged", null, null);

				Assert.Equal(Color.Red, FormHarness.Get<SourceGrid2.VisualModels.CommonAlternate>(frmMain, "rowAlternate").BackColor);
				Assert.Equal(Color.Green, FormHarness.Get<SourceGrid2.VisualModels.FlatHeader>(frmMain, "TitleModel").BackColor);
				Assert.False(FormHarness.Get<SourceGrid2.BehaviorModels.ColumnHeader>(frmMain, "HeaderBehaviorModel").EnableSort);
				// The menu text uses the editor's file name without its folder.
				Assert.Equal("Edit in gedit", FormHarness.Get<MenuItem>(frmMain, "mnuBrowser").Text);

				// Closing with an unchanged plan saves the options without any prompt, since no
				// message answer is queued.
				FormHarness.Call(frmMain, "MESSForm_Closing", null, new CancelEventArgs());
				Options clsSaved = new Options();
				clsSaved.Caller = Options.CallerEnum.Forms;
				Assert.Equal(Color.Red, clsSaved.RowColorOdd);
				Assert.False(clsSaved.AllowGridSort);
				Assert.Equal("/usr/bin/gedit", clsSaved.Editor);
				Assert.Equal("pw", clsSaved.Password);
				// The password reads back, but it does not appear as plain element text in the
				// saved file.
				Assert.DoesNotContain(">pw<", System.IO.File.ReadAllText(Application.StartupPath + "/User_Options.opt"));
			}
			finally
			{
				frmMain.Dispose();
			}
		}
	}
}
