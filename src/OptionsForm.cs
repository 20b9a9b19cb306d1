/*
 * Shows the shared Options instance in a property grid, so edits write straight into that object,
 * with a toolbar to switch between categorized and alphabetical order and to reload defaults.
 * Showing the form sets the Options caller so the password is masked, and hiding or closing it
 * resets the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace MESS
{
	public class OptionsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Values match button positions in the toolbar, including the separator at index 2,
		/// because clicks are dispatched by the button's index.
		/// </summary>
		enum OptionButtonEnum
		{
			SORT_BY_CATEGORY,
			SORT_ALPHABETICALLY,
			SEP1,
			RESTORE_DEFAULTS
		}

		private System.Windows.Forms.ToolBar tbrOptions;
		private System.Windows.Forms.ToolBarButton tbrAlphaSort;
		private System.Windows.Forms.ToolBarButton tbrCatSort;
		private System.Windows.Forms.ToolBarButton tbrSpace1;
		private System.Windows.Forms.ToolBarButton tbrDefault;
		private System.Windows.Forms.ImageList imglstOptions;
		private System.ComponentModel.IContainer components;

		private Options Default;
		public System.Windows.Forms.PropertyGrid pgrdOptions;

		public OptionsForm(Options vDefault)
		{
			Default = vDefault;
			InitializeComponent();
			Initialize();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OptionsForm));
			this.pgrdOptions = new System.Windows.Forms.PropertyGrid();
			this.tbrOptions = new System.Windows.Forms.ToolBar();
			this.tbrCatSort = new System.Windows.Forms.ToolBarButton();
			this.tbrAlphaSort = new System.Windows.Forms.ToolBarButton();
			this.tbrSpace1 = new System.Windows.Forms.ToolBarButton();
			this.tbrDefault = new System.Windows.Forms.ToolBarButton();
			this.imglstOptions = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// pgrdOptions
			// 
			this.pgrdOptions.CommandsBackColor = System.Drawing.SystemColors.InactiveBorder;
			this.pgrdOptions.CommandsVisibleIfAvailable = true;
			this.pgrdOptions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgrdOptions.LargeButtons = false;
			this.pgrdOptions.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pgrdOptions.Location = new System.Drawing.Point(0, 0);
			this.pgrdOptions.Name = "pgrdOptions";
			this.pgrdOptions.Size = new System.Drawing.Size(252, 365);
			this.pgrdOptions.TabIndex = 0;
			this.pgrdOptions.Text = "PropertyGrid";
			this.pgrdOptions.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pgrdOptions.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// tbrOptions
			// 
			this.tbrOptions.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.tbrOptions.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tbrOptions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbrOptions.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						  this.tbrCatSort,
																						  this.tbrAlphaSort,
																						  this.tbrSpace1,
																						  this.tbrDefault});
			this.tbrOptions.ButtonSize = new System.Drawing.Size(16, 16);
			this.tbrOptions.Dock = System.Windows.Forms.DockStyle.None;
			this.tbrOptions.DropDownArrows = true;
			this.tbrOptions.ImageList = this.imglstOptions;
			this.tbrOptions.Location = new System.Drawing.Point(0, 0);
			this.tbrOptions.Name = "tbrOptions";
			this.tbrOptions.ShowToolTips = true;
			this.tbrOptions.Size = new System.Drawing.Size(253, 29);
			this.tbrOptions.TabIndex = 1;
			this.tbrOptions.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrOptions_ButtonClick);
			// 
			// tbrCatSort
			// 
			this.tbrCatSort.ImageIndex = 1;
			this.tbrCatSort.ToolTipText = "Arrange Options by Category";
			// 
			// tbrAlphaSort
			// 
			this.tbrAlphaSort.ImageIndex = 2;
			this.tbrAlphaSort.ToolTipText = "Arrange Options Alphabetically";
			// 
			// tbrSpace1
			// 
			this.tbrSpace1.Enabled = false;
			this.tbrSpace1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbrDefault
			// 
			this.tbrDefault.ImageIndex = 4;
			this.tbrDefault.ToolTipText = "Restore Default Options";
			// 
			// imglstOptions
			// 
			this.imglstOptions.ImageSize = new System.Drawing.Size(16, 16);
			this.imglstOptions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstOptions.ImageStream")));
			this.imglstOptions.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// OptionsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(252, 365);
			this.Controls.Add(this.tbrOptions);
			this.Controls.Add(this.pgrdOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OptionsForm_Closing);
			this.VisibleChanged += new System.EventHandler(this.OptionsForm_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion
		private void Initialize()
		{
			pgrdOptions.SelectedObject = Default;
		}
		/// <summary>
		/// Shown modelessly, the form is hidden instead of closed, so the same instance can be shown
		/// again; a modal form is only hidden when it closes, so its close goes ahead. Resetting
		/// Caller lets Password return the real text to other code.
		/// </summary>
		private void OptionsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Default.Caller = Options.CallerEnum.Forms;
			if (!Modal)
			{
				Visible = false;
				e.Cancel = true;
			}
		}
		private void tbrOptions_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch (tbrOptions.Buttons.IndexOf(e.Button)) 
			{
				case (int)OptionButtonEnum.SORT_BY_CATEGORY:
					pgrdOptions.PropertySort = PropertySort.CategorizedAlphabetical;
					tbrCatSort.ImageIndex = 1;
					tbrAlphaSort.ImageIndex = 2;
					break; //sort by category
				case (int)OptionButtonEnum.SORT_ALPHABETICALLY:
					pgrdOptions.PropertySort = PropertySort.Alphabetical;
					tbrCatSort.ImageIndex = 0;
					tbrAlphaSort.ImageIndex = 3;
					break; //sort alphabetically
				case (int)OptionButtonEnum.RESTORE_DEFAULTS:
					// The grid drops its selection while the options reload, then is given the
					// same object again so it rereads every property; it stays hidden during the
					// swap.
					pgrdOptions.Visible = false;
					pgrdOptions.SelectedObject = null;
					Default.RestoreDefault();
					pgrdOptions.SelectedObject = Default;
					pgrdOptions.Visible = true;
					break; //restore the default options
			}
		}

		private void OptionsForm_VisibleChanged(object sender, System.EventArgs e)
		{
			// The form is reused by hiding, so the caller is set on every show and hide rather
			// than only on load.
			if (this.Visible)
				Default.Caller = Options.CallerEnum.Options;
			else
				Default.Caller = Options.CallerEnum.Forms;
		}

	}
}
