/*
 * Shows a grid where each body row is a script file (name, directory, user id, password) and each
 * column after the fifth is a server.database check box, and saves or loads that grid as an XML
 * plan file. Selected rows are copied into a queue list. A worker thread started from the queue
 * walks its Ready items, reads each script file and runs it through SQL-DMO on every checked
 * server.database, writing progress lines to the results box. The Execution field is shared by the
 * window and the worker: STOPPING asks the worker to end, and a timer blinks running items and
 * shows elapsed time until the state leaves EXECUTING. Grid rows and queue items are tied only by
 * an integer row key, so a queue item whose row is gone turns red and fails when run. Without a
 * verified license file, the TRIAL_ constants cap the number of plan scripts, servers and scripts
 * run per execution.
 */
using System;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using System.Resources;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Xml.Serialization;

using Microsoft.Win32;

namespace MESS
{
	public class MESSForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Used as the prefix of the window caption (see SetWindowTitle) and as the title of every
		/// message box.
		/// </summary>
		private const string APP_TITLE = "MESS";
		/// <summary>
		/// Placeholder shown in the start and end time columns of a queue item that has not run;
		/// cmnuQueueStatus_Click puts it back when an item is reset to Ready.
		/// </summary>
		private const string DEFAULT_TIME = "- - - - - -";
		/// <summary>
		/// Key under HKEY_CURRENT_USER; the recent plans list lives in its MRUList subkey as values
		/// named "1" to "4".
		/// </summary>
		private const string REGISTRY_KEY = @"Software\MESS";
		/// <summary>
		/// Looked for in the application's startup folder by CheckRegistration; without it the
		/// product runs under the trial limits.
		/// </summary>
		private const string LICENSE_FILE = "license.xml";
		/// <summary>
		/// Used both as the help provider's namespace and, joined to the startup folder, by
		/// OpenHelp.
		/// </summary>
		private const string HELP_FILE = "MESS.chm";
		/// <summary>
		/// The header and footer are wrapped around each trial limit message, e.g. header + "You
		/// are limited to only 5 scripts..." + footer.
		/// </summary>
		private const string TRIAL_HEADER = "This product is not licensed.\n\n";
		private const string TRIAL_FOOTER = "\n\nThere are no limitations when using the fully\nlicensed applications.";

		/// <summary>
		/// Index of the last fixed data column. Columns 0 to 4 hold row number, script, directory,
		/// user id and password, so every loop over the server.database check boxes starts at
		/// KEY_INDEX + 1 = 5.
		/// </summary>
		private const int KEY_INDEX = 4;

		/// <summary>
		/// Unlicensed cap on scripts started in one run of ExecuteScripts; the fourth Ready item
		/// ends the run with a message.
		/// </summary>
		private const int TRIAL_EXECUTION_MAX = 3;
		/// <summary>
		/// Unlicensed cap on body rows in a plan, checked by OpenFileDialogBox and OpenPlan.
		/// </summary>
		private const int TRIAL_SCRIPT_MAX = 5;
        /// <summary>
        /// Unlicensed cap on server spans, checked by LoadServers and InsertServerColumn.
        /// </summary>
        private const int TRIAL_SERVER_MAX = 2;
        private const int TRIAL_DATABASE_MAX = 2;

		/// <summary>
		/// Each value is the index of a tbrMESS button in the order InitializeComponent adds them,
		/// separators included. tbrMESS_ButtonClick casts Buttons.IndexOf(e.Button) to this enum,
		/// so adding or reordering toolbar buttons needs the same change here.
		/// </summary>
		private enum ButtonEnum
		{
			SEP1 = 0,
			NEW_EXECUTION_PLAN,
            OPEN_EXECUTION_PLAN,
            SAVE_EXECUTION_PLAN,
			SAVE_EXECUTION_PLAN_AS,
			SEP2,
            CUT_SCRIPTS,
            COPY_SCRIPTS,
            PASTE_SCRIPTS,
            EDIT_IN_BROWSER,
			SEP3,
			ADD_SCRIPTS,
			DELETE_SCRIPTS,
			SEP4,
			MOVE_SCRIPT_UP,
			MOVE_SCRIPT_DOWN,
		}

		/// <summary>
		/// Image indexes in imglstExecution, the queue list's small image list. EXECUTING_1 and
		/// EXECUTING_2 are swapped on each timer tick to make a running item blink.
		/// </summary>
		private enum ExecutionImageEnum
		{
			EXECUTING_1 = 0,
			EXECUTING_2,
			COMPLETE,
			WARNING,
			ERROR,
			READY
		}

		/// <summary>
		/// Outcome of one Execute call and of a whole script in ExecuteScripts. WARNING is only
		/// produced when the user stops execution; ERROR comes from a failed connection, a failed
		/// command, an unreadable file or a broken row link.
		/// </summary>
		private enum ExecutionResultsEnum
		{
			SUCCESS,
			WARNING,
			ERROR
		}

		/// <summary>
		/// Indexes of the tbrQueue buttons in the order they are added, used by
		/// tbrQueue_ButtonClick the same way ButtonEnum is.
		/// </summary>
		private enum QueueButtonEnum
		{
			ADD_QUEUE_SCRIPTS = 0,
			REMOVE_QUEUE_SCRIPTS,
			EXECUTE_SCRIPTS,
			STOP_EXECUTION,
			SEP1,
			MOVE_SCRIPT_UP,
			MOVE_SCRIPT_DOWN,
			RESET_QUEUE_ITEMS
		}

		/// <summary>
		/// READY is idle. EXECUTING is set by the start handlers before the worker starts. STOPPING
		/// is set by StopExecution or by removing a running item, and the worker checks it before
		/// each server.database column.
		/// </summary>
		private enum StatusEnum
		{
			READY,
			EXECUTING,
			STOPPING
		}

		/// <summary>
		/// Server and database list. LoadServers makes one column per visible database; OpenPlan
		/// rebuilds it from the plan file before the grid is rebuilt.
		/// </summary>
		private RDServers mclsServers;
		/// <summary>
		/// User options: default user id and password for new rows, row and header colours, editor
		/// path, authentication mode, StopOnError and grid sorting. Saved when the window closes.
		/// </summary>
		private Options mclsDefault = new Options();
		/// <summary>
		/// Rows waiting to be pasted. After a cut they belong to a separate grid built in
		/// cmnuCut_Click; after a copy they are the selected rows of grdScripts themselves, so a
		/// paste reads their values at paste time. Null or empty disables every Paste command.
		/// </summary>
		private SourceGrid2.RowInfo[] mgrdClipBoard;
		/// <summary>
		/// The most recent worker thread; StopExecution aborts it. A new thread is made for each
		/// run.
		/// </summary>
		private System.Threading.Thread thrdExecute;
		private Encryption mclsEncrypt = new Encryption();
		/// <summary>
		/// Read by the worker thread and written from both threads; the worker sets it back to
		/// READY when its loop ends.
		/// </summary>
		private StatusEnum Execution;
		
		/// <summary>
		/// True makes ExecuteScripts run every Ready queue item; false limits it to the Ready items
		/// that are selected.
		/// </summary>
		private bool mblnAllItems = true;
		/// <summary>
		/// Set by PlanModified on any grid change; NewExecutionPlan, OpenPlan and SavePlan clear
		/// it. The New, Open, Exit and close paths prompt to save while it is set.
		/// </summary>
		private bool mblnDirty;
		/// <summary>
		/// Set by rtxResult_TextChanged on any text change, including rtxResult.Clear on a
		/// non-empty box, which is why callers set it false right after clearing.
		/// </summary>
		private bool mblnDirtyResults;
		/// <summary>
		/// Result of CheckRegistration; every trial limit check tests it first.
		/// </summary>
		private bool mblnRegistered;

		/// <summary>
		/// Counter for row keys. Rows_RowsAdded raises it on each row insert, and the code that
		/// inserts a row stores its current value as the row's Key.
		/// </summary>
		private int RowKeyIndex;
		/// <summary>
		/// Column the mouse last entered in the grid, set by EventBehaviorModel_MouseEnter. Every
		/// grid context menu command acts on this column; the insert commands move it to the column
		/// they create.
		/// </summary>
		private int mintColIndex;
		
		/// <summary>
		/// Four most recent plan paths, newest at index 0. Null slots are hidden in the menu and
		/// skipped when saved.
		/// </summary>
		private string[] mastrRecentPlans = new string[4];
		/// <summary>
		/// Path of the current plan, or "Untitled" for a new one, set by SetWindowTitle.
		/// SaveExecutionPlan tests File.Exists on it, so "Untitled" falls through to Save As.
		/// </summary>
		private string mstrPlan;
		private string mstrRegisteredCompany;
		private string mstrRegisteredContact;

		/// <summary>
		/// Start of the current run; tmrExecution_Tick shows the time elapsed since it.
		/// </summary>
		private System.DateTime mdtmExecutionStart;

		/// <summary>
		/// Visual models are shared by many cells, so a colour change in RefreshUserOptions reaches
		/// every cell that uses the model once the grid is refreshed.
		/// </summary>
		private SourceGrid2.VisualModels.FlatHeader TitleModel = new SourceGrid2.VisualModels.FlatHeader();
		private SourceGrid2.VisualModels.FlatHeader RowBoxModel = new SourceGrid2.VisualModels.FlatHeader();
		private SourceGrid2.VisualModels.FlatHeader AlignLeftModel = new SourceGrid2.VisualModels.FlatHeader();
		private SourceGrid2.VisualModels.FlatHeader DatabaseModel = new SourceGrid2.VisualModels.FlatHeader();
		private SourceGrid2.VisualModels.FlatHeader rowHeader = new SourceGrid2.VisualModels.FlatHeader();
		private SourceGrid2.VisualModels.CommonAlternate rowAlternate = new SourceGrid2.VisualModels.CommonAlternate();
		private SourceGrid2.VisualModels.CommonAlternate rowAltCenter = new SourceGrid2.VisualModels.CommonAlternate();
		private SourceGrid2.VisualModels.CheckBoxAlternate rowAltCheck = new SourceGrid2.VisualModels.CheckBoxAlternate();
		/// <summary>
		/// One text editor model shared by the script, directory and user id cells.
		/// </summary>
		private SourceGrid2.DataModels.EditorTextBox baseData = new SourceGrid2.DataModels.EditorTextBox(typeof(string));
		/// <summary>
		/// Behaviour of the column header cells; RefreshUserOptions turns its sorting on or off
		/// from the AllowGridSort option.
		/// </summary>
		private SourceGrid2.BehaviorModels.ColumnHeader HeaderBehaviorModel = new SourceGrid2.BehaviorModels.ColumnHeader(true);
		private SourceGrid2.BehaviorModels.CheckBox CheckBehaviorModel = new SourceGrid2.BehaviorModels.CheckBox();
		/// <summary>
		/// Attached to nearly every cell so that its MouseEnter event can record the column under
		/// the mouse and choose the context menu.
		/// </summary>
		private SourceGrid2.BehaviorModels.CustomEvents EventBehaviorModel = new SourceGrid2.BehaviorModels.CustomEvents();
		/// <summary>
		/// Attached to editable cells so that its ValueChanged event marks the plan modified.
		/// </summary>
		private SourceGrid2.BehaviorModels.CustomEvents CellEditModel = new SourceGrid2.BehaviorModels.CustomEvents();
		
		private System.Windows.Forms.MainMenu mnuMESS;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuTools;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuServerUtilities;
		private System.Windows.Forms.MenuItem mnuAboutMESS;
		private System.Windows.Forms.ImageList imglstToolBar;
		private System.Windows.Forms.ToolBar tbrMESS;
		private System.Windows.Forms.ToolBarButton tbrSep1;
		private System.Windows.Forms.StatusBar sbrMESS;
		private System.Windows.Forms.StatusBarPanel sbrScripts;
		private System.Windows.Forms.ToolBarButton tbrSep2;
		private System.Windows.Forms.ToolBarButton tbrScripts;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlTop;
		private SourceGrid2.Grid grdScripts;
		private System.Windows.Forms.Splitter splSplitter;
		private System.Windows.Forms.ToolBarButton tbrHalt;
		private System.Windows.Forms.ImageList imglstExecution;
		private System.Windows.Forms.Timer tmrExecution;
		private System.Windows.Forms.ToolBarButton tbrDelete;
		private System.Windows.Forms.OpenFileDialog dlgOpenFile;
		private System.Windows.Forms.SaveFileDialog dlgSaveFile;
		private System.Windows.Forms.ToolBarButton tbrExecute;
		private System.Windows.Forms.ToolBarButton tbrAddQueue;
		private System.Windows.Forms.ToolBarButton tbrDelQueue;
		private System.Windows.Forms.MenuItem cmnuQueueStatus;
		private System.Windows.Forms.ContextMenu mnuGrid;
		private System.Windows.Forms.MenuItem cmnuGridInsertServer;
		private System.Windows.Forms.MenuItem cmnuGridInsertDatabase;
		private System.Windows.Forms.MenuItem cmnuGridRemoveServer;
		private System.Windows.Forms.MenuItem cmnuGridRemoveDatabase;
		private System.Windows.Forms.MenuItem cmnuGridCheckAll;
		private System.Windows.Forms.MenuItem cmnuGridUncheckAll;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem mnuOpenPlan;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ToolBarButton tbrOpenPlan;
		private System.Windows.Forms.MenuItem mnuSavePlan;
		private System.Windows.Forms.ToolBarButton tbrSavePlan;
		private System.Windows.Forms.MenuItem mnuOptions;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.ContextMenu mnuQueue;
		private System.Windows.Forms.MenuItem cmnuQueueExecute;
		private System.Windows.Forms.MenuItem cmnuQueueDelete;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem cmnuGridEditServer;
		private System.Windows.Forms.MenuItem cmnuGridEditDatabase;
		private System.Windows.Forms.ToolBarButton tbrNewPlan;
		private System.Windows.Forms.MenuItem mnuNewPlan;
		private System.Windows.Forms.ContextMenu mnuGridLeft;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.ImageList imglstGridLeft;
		private System.Windows.Forms.MenuItem cmnuCut;
		private System.Windows.Forms.MenuItem cmnuCopy;
		private System.Windows.Forms.MenuItem cmnuPaste;
		private System.Windows.Forms.MenuItem cmnuInsertRows;
		private System.Windows.Forms.MenuItem cmnuDeleteRows;
		private System.Windows.Forms.MenuItem mnuHelp;
		private MenuImageExtension.MenuImage mnuimgExtender;
		private System.Windows.Forms.StatusBarPanel sbrStatus;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem cmnuAddQueue;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuSaveResults;
		private System.Windows.Forms.MenuItem mnuSavePlanAs;
		private System.Windows.Forms.ToolBarButton tbrSavePlanAs;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.TabControl tabMESS;
		private System.Windows.Forms.TabPage tabResults;
		private System.Windows.Forms.TabPage tabScripts;
		private System.Windows.Forms.RichTextBox rtxResult;
		private System.Windows.Forms.RichTextBox rtxScript;
		private System.Windows.Forms.Label lblScriptHeader;
		private System.Windows.Forms.Label lblResultsHeader;
		private System.Windows.Forms.MenuItem mnuRecentPlan;
		private System.Windows.Forms.MenuItem mnuRecent1;
		private System.Windows.Forms.MenuItem mnuRecent2;
		private System.Windows.Forms.MenuItem mnuRecent3;
		private System.Windows.Forms.MenuItem mnuRecent4;
		private System.Windows.Forms.StatusBarPanel sbrTime;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.MenuItem mnuCut;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.MenuItem mnuPaste;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem mnuBrowser;
		private System.Windows.Forms.ToolBarButton tbrSep4;
		private System.Windows.Forms.ToolBarButton tbrSep5;
		private System.Windows.Forms.ToolBarButton tbrCut;
		private System.Windows.Forms.ToolBarButton tbrCopy;
		private System.Windows.Forms.ToolBarButton tbrPaste;
		private System.Windows.Forms.ToolBarButton tbrSep3;
		private System.Windows.Forms.ToolBarButton tbrBrowser;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem cmnuBrowser;
		private System.Windows.Forms.MenuItem mnuShortCuts;
		private System.Windows.Forms.MenuItem mnuAddToQueue;
		private System.Windows.Forms.MenuItem mnuDeleteQueue;
		private System.Windows.Forms.MenuItem mnuInsertScripts;
		private System.Windows.Forms.MenuItem mnuDeleteScripts;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem mnuSelectAllQueue;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem mnuExecuteAll;
		private System.Windows.Forms.MenuItem mnuExecuteSelected;
		private System.Windows.Forms.MenuItem mnuStopExecution;
		private System.Windows.Forms.MenuItem mnuSelectAll;
		private System.Windows.Forms.MenuItem mnuEditPassword;
		private System.Windows.Forms.MenuItem mnuEditUserId;
		private System.Windows.Forms.MenuItem menuItem18;
        private System.Windows.Forms.MenuItem cmnuEditUserId;
		private System.Windows.Forms.MenuItem cmnuEditPassword;
        private System.Windows.Forms.MenuItem menuItem19;
		private System.Windows.Forms.MenuItem mnuPrint;
		private System.Windows.Forms.MenuItem menuItem17;
		private DragNDrop.DragAndDropListView lvwQueue;
		private System.Windows.Forms.ColumnHeader colImage;
		private System.Windows.Forms.ColumnHeader colScript;
        private System.Windows.Forms.ColumnHeader colStart;
        private System.Windows.Forms.ColumnHeader colEnd;
		private System.Windows.Forms.ColumnHeader colKey;
        private System.Windows.Forms.Splitter splHorizontal;
        private System.Windows.Forms.Panel pnlBottomRight;
        private System.Windows.Forms.Panel pnlBottomLeft;
		private System.Windows.Forms.ToolBar tbrQueue;
        private System.Windows.Forms.ToolBarButton tbrUpQueue;
		private System.Windows.Forms.ToolBarButton tbrDownQueue;
		private System.Windows.Forms.ToolBarButton tbrUp;
		private System.Windows.Forms.ToolBarButton tbrDown;
		private System.Windows.Forms.ToolBarButton tbrReset;
		private System.Windows.Forms.MenuItem mnuContents;
		private System.Windows.Forms.HelpProvider hlpProvider;
        /// <summary>
        /// Created once in Initialize and shown again each time; its property grid events refresh
        /// the grid colours and editor captions.
        /// </summary>
        private OptionsForm frmOptions;

        /// <summary>
        /// Shown by the About dialog; holds the not-licensed text when no valid license was found.
        /// </summary>
        public string RegisteredCompany
        {
            get { return mstrRegisteredCompany; }
        }

        public string RegisteredContact
        {
            get { return mstrRegisteredContact; }
        }

        /// <summary>
        /// Mirrors mblnRegistered, which gates every trial limit.
        /// </summary>
        public bool Registered
        {
            get { return mblnRegistered; }
            set { mblnRegistered = value; }
        }

        #region Windows Forms Designer generated code

    	/// <summary>
    	/// Creates the menus, the two toolbars, the script grid, the queue list, the results and
    	/// script tabs, the status bar and the timer, and hooks their events including Load and
    	/// Closing. Owner-drawn menu items get their image by a key string from mnuimgExtender,
    	/// which indexes whichever image list the popup handlers last set. Many commands start
    	/// disabled and are enabled later by SetControls. The hidden Short Cuts menu holds the
    	/// keyboard shortcuts for select all, queue, insert, delete and execute commands. The timer
    	/// ticks every 200 ms once enabled.
    	/// </summary>
    	private void InitializeComponent()
    	{
				this.components = new System.ComponentModel.Container();
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MESSForm));
				this.mnuMESS = new System.Windows.Forms.MainMenu();
				this.mnuFile = new System.Windows.Forms.MenuItem();
				this.mnuNewPlan = new System.Windows.Forms.MenuItem();
				this.mnuOpenPlan = new System.Windows.Forms.MenuItem();
				this.mnuRecentPlan = new System.Windows.Forms.MenuItem();
				this.mnuRecent1 = new System.Windows.Forms.MenuItem();
				this.mnuRecent2 = new System.Windows.Forms.MenuItem();
				this.mnuRecent3 = new System.Windows.Forms.MenuItem();
				this.mnuRecent4 = new System.Windows.Forms.MenuItem();
				this.menuItem4 = new System.Windows.Forms.MenuItem();
				this.mnuPrint = new System.Windows.Forms.MenuItem();
				this.menuItem17 = new System.Windows.Forms.MenuItem();
				this.mnuSavePlan = new System.Windows.Forms.MenuItem();
				this.mnuSavePlanAs = new System.Windows.Forms.MenuItem();
				this.menuItem1 = new System.Windows.Forms.MenuItem();
				this.mnuSaveResults = new System.Windows.Forms.MenuItem();
				this.menuItem5 = new System.Windows.Forms.MenuItem();
				this.mnuExit = new System.Windows.Forms.MenuItem();
				this.mnuEdit = new System.Windows.Forms.MenuItem();
				this.mnuCut = new System.Windows.Forms.MenuItem();
				this.mnuCopy = new System.Windows.Forms.MenuItem();
				this.mnuPaste = new System.Windows.Forms.MenuItem();
				this.menuItem15 = new System.Windows.Forms.MenuItem();
				this.mnuBrowser = new System.Windows.Forms.MenuItem();
				this.menuItem18 = new System.Windows.Forms.MenuItem();
				this.mnuEditUserId = new System.Windows.Forms.MenuItem();
                this.mnuEditPassword = new System.Windows.Forms.MenuItem();
				this.mnuTools = new System.Windows.Forms.MenuItem();
				this.mnuServerUtilities = new System.Windows.Forms.MenuItem();
				this.menuItem2 = new System.Windows.Forms.MenuItem();
				this.mnuOptions = new System.Windows.Forms.MenuItem();
				this.mnuHelp = new System.Windows.Forms.MenuItem();
				this.mnuContents = new System.Windows.Forms.MenuItem();
				this.mnuAboutMESS = new System.Windows.Forms.MenuItem();
				this.mnuShortCuts = new System.Windows.Forms.MenuItem();
				this.mnuSelectAll = new System.Windows.Forms.MenuItem();
				this.mnuSelectAllQueue = new System.Windows.Forms.MenuItem();
				this.menuItem13 = new System.Windows.Forms.MenuItem();
				this.mnuAddToQueue = new System.Windows.Forms.MenuItem();
				this.mnuDeleteQueue = new System.Windows.Forms.MenuItem();
				this.menuItem9 = new System.Windows.Forms.MenuItem();
				this.mnuInsertScripts = new System.Windows.Forms.MenuItem();
				this.mnuDeleteScripts = new System.Windows.Forms.MenuItem();
				this.menuItem14 = new System.Windows.Forms.MenuItem();
				this.mnuExecuteAll = new System.Windows.Forms.MenuItem();
				this.mnuExecuteSelected = new System.Windows.Forms.MenuItem();
				this.mnuStopExecution = new System.Windows.Forms.MenuItem();
				this.imglstToolBar = new System.Windows.Forms.ImageList(this.components);
				this.tbrMESS = new System.Windows.Forms.ToolBar();
				this.tbrSep1 = new System.Windows.Forms.ToolBarButton();
				this.tbrNewPlan = new System.Windows.Forms.ToolBarButton();
				this.tbrOpenPlan = new System.Windows.Forms.ToolBarButton();
				this.tbrSavePlan = new System.Windows.Forms.ToolBarButton();
				this.tbrSavePlanAs = new System.Windows.Forms.ToolBarButton();
				this.tbrSep2 = new System.Windows.Forms.ToolBarButton();
				this.tbrCut = new System.Windows.Forms.ToolBarButton();
				this.tbrCopy = new System.Windows.Forms.ToolBarButton();
				this.tbrPaste = new System.Windows.Forms.ToolBarButton();
				this.tbrBrowser = new System.Windows.Forms.ToolBarButton();
				this.tbrSep3 = new System.Windows.Forms.ToolBarButton();
				this.tbrScripts = new System.Windows.Forms.ToolBarButton();
				this.tbrDelete = new System.Windows.Forms.ToolBarButton();
				this.tbrSep4 = new System.Windows.Forms.ToolBarButton();
				this.tbrUp = new System.Windows.Forms.ToolBarButton();
				this.tbrDown = new System.Windows.Forms.ToolBarButton();
				this.tbrAddQueue = new System.Windows.Forms.ToolBarButton();
				this.tbrDelQueue = new System.Windows.Forms.ToolBarButton();
				this.tbrExecute = new System.Windows.Forms.ToolBarButton();
				this.tbrHalt = new System.Windows.Forms.ToolBarButton();
				this.tbrSep5 = new System.Windows.Forms.ToolBarButton();
                this.tbrUpQueue = new System.Windows.Forms.ToolBarButton();
				this.tbrDownQueue = new System.Windows.Forms.ToolBarButton();
				this.sbrMESS = new System.Windows.Forms.StatusBar();
				this.sbrStatus = new System.Windows.Forms.StatusBarPanel();
				this.sbrScripts = new System.Windows.Forms.StatusBarPanel();
				this.sbrTime = new System.Windows.Forms.StatusBarPanel();
				this.pnlTop = new System.Windows.Forms.Panel();
				this.grdScripts = new SourceGrid2.Grid();
				this.mnuGrid = new System.Windows.Forms.ContextMenu();
				this.cmnuGridEditServer = new System.Windows.Forms.MenuItem();
				this.cmnuGridEditDatabase = new System.Windows.Forms.MenuItem();
				this.menuItem7 = new System.Windows.Forms.MenuItem();
                this.cmnuGridInsertServer = new System.Windows.Forms.MenuItem();
				this.cmnuGridInsertDatabase = new System.Windows.Forms.MenuItem();
				this.menuItem11 = new System.Windows.Forms.MenuItem();
				this.cmnuGridRemoveServer = new System.Windows.Forms.MenuItem();
				this.cmnuGridRemoveDatabase = new System.Windows.Forms.MenuItem();
				this.menuItem10 = new System.Windows.Forms.MenuItem();
				this.cmnuGridCheckAll = new System.Windows.Forms.MenuItem();
				this.cmnuGridUncheckAll = new System.Windows.Forms.MenuItem();
				this.pnlBottomRight = new System.Windows.Forms.Panel();
				this.tabMESS = new System.Windows.Forms.TabControl();
				this.tabResults = new System.Windows.Forms.TabPage();
				this.rtxResult = new System.Windows.Forms.RichTextBox();
				this.lblResultsHeader = new System.Windows.Forms.Label();
				this.tabScripts = new System.Windows.Forms.TabPage();
				this.rtxScript = new System.Windows.Forms.RichTextBox();
				this.lblScriptHeader = new System.Windows.Forms.Label();
				this.mnuQueue = new System.Windows.Forms.ContextMenu();
				this.cmnuQueueExecute = new System.Windows.Forms.MenuItem();
				this.cmnuQueueDelete = new System.Windows.Forms.MenuItem();
				this.menuItem6 = new System.Windows.Forms.MenuItem();
				this.cmnuQueueStatus = new System.Windows.Forms.MenuItem();
				this.imglstExecution = new System.Windows.Forms.ImageList(this.components);
				this.splSplitter = new System.Windows.Forms.Splitter();
				this.tmrExecution = new System.Windows.Forms.Timer(this.components);
				this.mnuGridLeft = new System.Windows.Forms.ContextMenu();
				this.cmnuCut = new System.Windows.Forms.MenuItem();
				this.cmnuCopy = new System.Windows.Forms.MenuItem();
				this.cmnuPaste = new System.Windows.Forms.MenuItem();
				this.menuItem8 = new System.Windows.Forms.MenuItem();
				this.cmnuBrowser = new System.Windows.Forms.MenuItem();
				this.menuItem12 = new System.Windows.Forms.MenuItem();
                this.cmnuEditUserId = new System.Windows.Forms.MenuItem();
                this.cmnuEditPassword = new System.Windows.Forms.MenuItem();
                this.menuItem19 = new System.Windows.Forms.MenuItem();
                this.cmnuInsertRows = new System.Windows.Forms.MenuItem();
				this.cmnuDeleteRows = new System.Windows.Forms.MenuItem();
				this.menuItem3 = new System.Windows.Forms.MenuItem();
				this.cmnuAddQueue = new System.Windows.Forms.MenuItem();
				this.imglstGridLeft = new System.Windows.Forms.ImageList(this.components);
				this.mnuimgExtender = new MenuImageExtension.MenuImage(this.components);
                this.pnlBottomLeft = new System.Windows.Forms.Panel();
                this.lvwQueue = new DragNDrop.DragAndDropListView();
				this.colImage = new System.Windows.Forms.ColumnHeader();
				this.colScript = new System.Windows.Forms.ColumnHeader();
                this.colStart = new System.Windows.Forms.ColumnHeader();
                this.colEnd = new System.Windows.Forms.ColumnHeader();
				this.colKey = new System.Windows.Forms.ColumnHeader();
				this.tbrQueue = new System.Windows.Forms.ToolBar();
                this.tbrReset = new System.Windows.Forms.ToolBarButton();
                this.splHorizontal = new System.Windows.Forms.Splitter();
				this.hlpProvider = new System.Windows.Forms.HelpProvider();
				((System.ComponentModel.ISupportInitialize)(this.sbrStatus)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.sbrScripts)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.sbrTime)).BeginInit();
				this.pnlTop.SuspendLayout();
				this.pnlBottomRight.SuspendLayout();
				this.tabMESS.SuspendLayout();
				this.tabResults.SuspendLayout();
				this.tabScripts.SuspendLayout();
                this.pnlBottomLeft.SuspendLayout();
				this.SuspendLayout();
				// 
				// mnuMESS
				// 
				this.mnuMESS.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuFile,
																						this.mnuEdit,
																						this.mnuTools,
																						this.mnuHelp,
																						this.mnuShortCuts});
				// 
				// mnuFile
				// 
				this.mnuFile.Index = 0;
				this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuNewPlan,
																						this.mnuOpenPlan,
																						this.mnuRecentPlan,
																						this.menuItem4,
																						this.mnuPrint,
																						this.menuItem17,
																						this.mnuSavePlan,
																						this.mnuSavePlanAs,
																						this.menuItem1,
																						this.mnuSaveResults,
																						this.menuItem5,
																						this.mnuExit});
				this.mnuFile.Text = "&File";
				// 
				// mnuNewPlan
				// 
				this.mnuNewPlan.Index = 0;
				this.mnuimgExtender.SetMenuImage(this.mnuNewPlan, "0");
				this.mnuNewPlan.OwnerDraw = true;
				this.mnuNewPlan.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
				this.mnuNewPlan.Text = "New Execution Plan";
				this.mnuNewPlan.Click += new System.EventHandler(this.NewExecutionPlan);
				// 
				// mnuOpenPlan
				// 
				this.mnuOpenPlan.Index = 1;
				this.mnuimgExtender.SetMenuImage(this.mnuOpenPlan, "1");
				this.mnuOpenPlan.OwnerDraw = true;
				this.mnuOpenPlan.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
				this.mnuOpenPlan.Text = "Open Execution Plan...";
				this.mnuOpenPlan.Click += new System.EventHandler(this.OpenExecutionPlan);
				// 
				// mnuRecentPlan
				// 
				this.mnuRecentPlan.Index = 2;
				this.mnuimgExtender.SetMenuImage(this.mnuRecentPlan, null);
				this.mnuRecentPlan.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.mnuRecent1,
																							  this.mnuRecent2,
																							  this.mnuRecent3,
																							  this.mnuRecent4});
				this.mnuRecentPlan.OwnerDraw = true;
				this.mnuRecentPlan.Text = "Recent Plans List";
				// 
				// mnuRecent1
				// 
				this.mnuRecent1.Index = 0;
				this.mnuimgExtender.SetMenuImage(this.mnuRecent1, null);
				this.mnuRecent1.OwnerDraw = true;
				this.mnuRecent1.Text = "";
				this.mnuRecent1.Click += new System.EventHandler(this.mnuRecent1_Click);
				// 
				// mnuRecent2
				// 
				this.mnuRecent2.Index = 1;
				this.mnuimgExtender.SetMenuImage(this.mnuRecent2, null);
				this.mnuRecent2.OwnerDraw = true;
				this.mnuRecent2.Text = "";
				this.mnuRecent2.Click += new System.EventHandler(this.mnuRecent2_Click);
				// 
				// mnuRecent3
				// 
				this.mnuRecent3.Index = 2;
				this.mnuimgExtender.SetMenuImage(this.mnuRecent3, null);
				this.mnuRecent3.OwnerDraw = true;
				this.mnuRecent3.Text = "";
				this.mnuRecent3.Click += new System.EventHandler(this.mnuRecent3_Click);
				// 
				// mnuRecent4
				// 
				this.mnuRecent4.Index = 3;
				this.mnuimgExtender.SetMenuImage(this.mnuRecent4, null);
				this.mnuRecent4.OwnerDraw = true;
				this.mnuRecent4.Text = "";
				this.mnuRecent4.Click += new System.EventHandler(this.mnuRecent4_Click);
				// 
				// menuItem4
				// 
				this.menuItem4.Index = 3;
				this.mnuimgExtender.SetMenuImage(this.menuItem4, null);
				this.menuItem4.OwnerDraw = true;
				this.menuItem4.Text = "-";
				// 
				// mnuPrint
				// 
				this.mnuPrint.Index = 4;
				this.mnuimgExtender.SetMenuImage(this.mnuPrint, null);
				this.mnuPrint.OwnerDraw = true;
				this.mnuPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
				this.mnuPrint.Text = "Print...";
				this.mnuPrint.Click += new System.EventHandler(this.Print);
				// 
				// menuItem17
				// 
				this.menuItem17.Index = 5;
				this.mnuimgExtender.SetMenuImage(this.menuItem17, null);
				this.menuItem17.OwnerDraw = true;
				this.menuItem17.Text = "-";
				// 
				// mnuSavePlan
				// 
				this.mnuSavePlan.Enabled = false;
				this.mnuSavePlan.Index = 6;
				this.mnuimgExtender.SetMenuImage(this.mnuSavePlan, "2");
				this.mnuSavePlan.OwnerDraw = true;
				this.mnuSavePlan.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
				this.mnuSavePlan.Text = "Save Execution Plan";
				this.mnuSavePlan.Click += new System.EventHandler(this.SaveExecutionPlan);
				// 
				// mnuSavePlanAs
				// 
				this.mnuSavePlanAs.Index = 7;
				this.mnuimgExtender.SetMenuImage(this.mnuSavePlanAs, "15");
				this.mnuSavePlanAs.OwnerDraw = true;
				this.mnuSavePlanAs.Text = "Save Execution Plan As...";
				this.mnuSavePlanAs.Click += new System.EventHandler(this.SaveExecutionPlanAs);
				// 
				// menuItem1
				// 
				this.menuItem1.Index = 8;
				this.mnuimgExtender.SetMenuImage(this.menuItem1, null);
				this.menuItem1.OwnerDraw = true;
				this.menuItem1.Text = "-";
				// 
				// mnuSaveResults
				// 
				this.mnuSaveResults.Index = 9;
				this.mnuimgExtender.SetMenuImage(this.mnuSaveResults, "14");
				this.mnuSaveResults.OwnerDraw = true;
				this.mnuSaveResults.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
				this.mnuSaveResults.Text = "Save Results To File...";
				this.mnuSaveResults.Click += new System.EventHandler(this.mnuSaveResults_Click);
				// 
				// menuItem5
				// 
				this.menuItem5.Index = 10;
				this.mnuimgExtender.SetMenuImage(this.menuItem5, null);
				this.menuItem5.OwnerDraw = true;
				this.menuItem5.Text = "-";
				// 
				// mnuExit
				// 
				this.mnuExit.Index = 11;
				this.mnuimgExtender.SetMenuImage(this.mnuExit, null);
				this.mnuExit.OwnerDraw = true;
				this.mnuExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
				this.mnuExit.Text = "E&xit";
				this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
				// 
				// mnuEdit
				// 
				this.mnuEdit.Index = 1;
				this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuCut,
																						this.mnuCopy,
																						this.mnuPaste,
																						this.menuItem15,
																						this.mnuBrowser,
																						this.menuItem18,
																						this.mnuEditUserId,
                                                                                        this.mnuEditPassword});
				this.mnuEdit.Text = "&Edit";
				// 
				// mnuCut
				// 
				this.mnuCut.Enabled = false;
				this.mnuCut.Index = 0;
				this.mnuimgExtender.SetMenuImage(this.mnuCut, "18");
				this.mnuCut.OwnerDraw = true;
				this.mnuCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
				this.mnuCut.Text = "Cu&t";
				this.mnuCut.Click += new System.EventHandler(this.cmnuCut_Click);
				// 
				// mnuCopy
				// 
				this.mnuCopy.Enabled = false;
				this.mnuCopy.Index = 1;
				this.mnuimgExtender.SetMenuImage(this.mnuCopy, "19");
				this.mnuCopy.OwnerDraw = true;
				this.mnuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
				this.mnuCopy.Text = "&Copy";
				this.mnuCopy.Click += new System.EventHandler(this.cmnuCopy_Click);
				// 
				// mnuPaste
				// 
				this.mnuPaste.Enabled = false;
				this.mnuPaste.Index = 2;
				this.mnuimgExtender.SetMenuImage(this.mnuPaste, "20");
				this.mnuPaste.OwnerDraw = true;
				this.mnuPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
				this.mnuPaste.Text = "&Paste";
				this.mnuPaste.Click += new System.EventHandler(this.cmnuPaste_Click);
				// 
				// menuItem15
				// 
				this.menuItem15.Index = 3;
				this.mnuimgExtender.SetMenuImage(this.menuItem15, null);
				this.menuItem15.OwnerDraw = true;
				this.menuItem15.Text = "-";
				// 
				// mnuBrowser
				// 
				this.mnuBrowser.Enabled = false;
				this.mnuBrowser.Index = 4;
				this.mnuimgExtender.SetMenuImage(this.mnuBrowser, "21");
				this.mnuBrowser.OwnerDraw = true;
				this.mnuBrowser.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
				this.mnuBrowser.Text = "&Edit in Browser";
				this.mnuBrowser.Click += new System.EventHandler(this.EditInBrowser);
				// 
				// menuItem18
				// 
				this.menuItem18.Index = 5;
				this.mnuimgExtender.SetMenuImage(this.menuItem18, null);
				this.menuItem18.OwnerDraw = true;
				this.menuItem18.Text = "-";
				// 
				// mnuEditUserId
				// 
				this.mnuEditUserId.Index = 6;
				this.mnuimgExtender.SetMenuImage(this.mnuEditUserId, null);
				this.mnuEditUserId.OwnerDraw = true;
				this.mnuEditUserId.Text = "Edit Selected User Id(s)...";
				this.mnuEditUserId.Click += new System.EventHandler(this.EditUserId);
				// 
				// mnuEditPassword
				// 
				this.mnuEditPassword.Index = 7;
				this.mnuimgExtender.SetMenuImage(this.mnuEditPassword, null);
				this.mnuEditPassword.OwnerDraw = true;
				this.mnuEditPassword.Text = "Edit Selected Password(s)...";
				this.mnuEditPassword.Click += new System.EventHandler(this.EditPassword);
				// 
				// mnuTools
				// 
				this.mnuTools.Index = 2;
				this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuServerUtilities,
																						 this.menuItem2,
																						 this.mnuOptions});
				this.mnuTools.Text = "&Tools";
				// 
				// mnuServerUtilities
				// 
				this.mnuServerUtilities.Index = 0;
				this.mnuimgExtender.SetMenuImage(this.mnuServerUtilities, null);
				this.mnuServerUtilities.OwnerDraw = true;
				this.mnuServerUtilities.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
				this.mnuServerUtilities.Text = "&Server Utilities...";
				this.mnuServerUtilities.Click += new System.EventHandler(this.mnuServerUtilities_Click);
				// 
				// menuItem2
				// 
				this.menuItem2.Index = 1;
				this.mnuimgExtender.SetMenuImage(this.menuItem2, null);
				this.menuItem2.OwnerDraw = true;
				this.menuItem2.Text = "-";
				// 
				// mnuOptions
				// 
				this.mnuOptions.Index = 2;
				this.mnuimgExtender.SetMenuImage(this.mnuOptions, null);
				this.mnuOptions.OwnerDraw = true;
				this.mnuOptions.Text = "&Options...";
				this.mnuOptions.Click += new System.EventHandler(this.mnuOptions_Click);
				// 
				// mnuHelp
				// 
				this.mnuHelp.Index = 3;
				this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuContents,
																						this.mnuAboutMESS});
				this.mnuHelp.Text = "&Help";
				// 
				// mnuContents
				// 
				this.mnuContents.Index = 0;
				this.mnuimgExtender.SetMenuImage(this.mnuContents, "23");
				this.mnuContents.OwnerDraw = true;
				this.mnuContents.Text = "M.E.S.S. Help           F1";
				this.mnuContents.Click += new System.EventHandler(this.OpenHelp);
				// 
				// mnuAboutMESS
				// 
				this.mnuAboutMESS.Index = 1;
				this.mnuimgExtender.SetMenuImage(this.mnuAboutMESS, null);
				this.mnuAboutMESS.OwnerDraw = true;
				this.mnuAboutMESS.Text = "About MESS";
				this.mnuAboutMESS.Click += new System.EventHandler(this.mnuAboutMESS_Click);
				// 
				// mnuShortCuts
				// 
				this.mnuShortCuts.Index = 4;
				this.mnuShortCuts.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.mnuSelectAll,
																							 this.mnuSelectAllQueue,
																							 this.menuItem13,
																							 this.mnuAddToQueue,
																							 this.mnuDeleteQueue,
																							 this.menuItem9,
																							 this.mnuInsertScripts,
																							 this.mnuDeleteScripts,
																							 this.menuItem14,
																							 this.mnuExecuteAll,
																							 this.mnuExecuteSelected,
																							 this.mnuStopExecution});
				this.mnuShortCuts.Text = "Short Cuts";
				this.mnuShortCuts.Visible = false;
				// 
				// mnuSelectAll
				// 
				this.mnuSelectAll.Index = 0;
				this.mnuimgExtender.SetMenuImage(this.mnuSelectAll, null);
				this.mnuSelectAll.OwnerDraw = true;
				this.mnuSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
				this.mnuSelectAll.Text = "Select All";
				this.mnuSelectAll.Click += new System.EventHandler(this.SelectAll);
				// 
				// mnuSelectAllQueue
				// 
				this.mnuSelectAllQueue.Index = 1;
				this.mnuimgExtender.SetMenuImage(this.mnuSelectAllQueue, null);
				this.mnuSelectAllQueue.OwnerDraw = true;
				this.mnuSelectAllQueue.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftA;
				this.mnuSelectAllQueue.Text = "Select Queue Items";
				this.mnuSelectAllQueue.Click += new System.EventHandler(this.SelectAllQueue);
				// 
				// menuItem13
				// 
				this.menuItem13.Index = 2;
				this.mnuimgExtender.SetMenuImage(this.menuItem13, null);
				this.menuItem13.OwnerDraw = true;
				this.menuItem13.Text = "-";
				// 
				// mnuAddToQueue
				// 
				this.mnuAddToQueue.Index = 3;
				this.mnuimgExtender.SetMenuImage(this.mnuAddToQueue, null);
				this.mnuAddToQueue.OwnerDraw = true;
				this.mnuAddToQueue.Shortcut = System.Windows.Forms.Shortcut.CtrlIns;
				this.mnuAddToQueue.Text = "Add To Queue";
				this.mnuAddToQueue.Click += new System.EventHandler(this.AddSelectedToQueue);
				// 
				// mnuDeleteQueue
				// 
				this.mnuDeleteQueue.Index = 4;
				this.mnuimgExtender.SetMenuImage(this.mnuDeleteQueue, null);
				this.mnuDeleteQueue.OwnerDraw = true;
				this.mnuDeleteQueue.Shortcut = System.Windows.Forms.Shortcut.CtrlDel;
				this.mnuDeleteQueue.Text = "Delete From Queue";
				this.mnuDeleteQueue.Click += new System.EventHandler(this.DeleteSelectedFromQueue);
				// 
				// menuItem9
				// 
				this.menuItem9.Index = 5;
				this.mnuimgExtender.SetMenuImage(this.menuItem9, null);
				this.menuItem9.OwnerDraw = true;
				this.menuItem9.Text = "-";
				// 
				// mnuInsertScripts
				// 
				this.mnuInsertScripts.Index = 6;
				this.mnuimgExtender.SetMenuImage(this.mnuInsertScripts, null);
				this.mnuInsertScripts.OwnerDraw = true;
				this.mnuInsertScripts.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
				this.mnuInsertScripts.Text = "Insert Scripts";
				this.mnuInsertScripts.Click += new System.EventHandler(this.InsertScripts);
				// 
				// mnuDeleteScripts
				// 
				this.mnuDeleteScripts.Index = 7;
				this.mnuimgExtender.SetMenuImage(this.mnuDeleteScripts, null);
				this.mnuDeleteScripts.OwnerDraw = true;
				this.mnuDeleteScripts.Shortcut = System.Windows.Forms.Shortcut.Del;
				this.mnuDeleteScripts.Text = "Delete Scripts";
				this.mnuDeleteScripts.Click += new System.EventHandler(this.DeleteSelectedFromGrid);
				// 
				// menuItem14
				// 
				this.menuItem14.Index = 8;
				this.mnuimgExtender.SetMenuImage(this.menuItem14, null);
				this.menuItem14.OwnerDraw = true;
				this.menuItem14.Text = "-";
				// 
				// mnuExecuteAll
				// 
				this.mnuExecuteAll.Index = 9;
				this.mnuimgExtender.SetMenuImage(this.mnuExecuteAll, null);
				this.mnuExecuteAll.OwnerDraw = true;
				this.mnuExecuteAll.Shortcut = System.Windows.Forms.Shortcut.F5;
				this.mnuExecuteAll.Text = "Execute Scripts";
				this.mnuExecuteAll.Click += new System.EventHandler(this.ExecuteAllScripts);
				// 
				// mnuExecuteSelected
				// 
				this.mnuExecuteSelected.Index = 10;
				this.mnuimgExtender.SetMenuImage(this.mnuExecuteSelected, null);
				this.mnuExecuteSelected.OwnerDraw = true;
				this.mnuExecuteSelected.Shortcut = System.Windows.Forms.Shortcut.CtrlF5;
				this.mnuExecuteSelected.Text = "Execute Selected";
				this.mnuExecuteSelected.Click += new System.EventHandler(this.ExecuteSelected);
				// 
				// mnuStopExecution
				// 
				this.mnuStopExecution.Index = 11;
				this.mnuimgExtender.SetMenuImage(this.mnuStopExecution, null);
				this.mnuStopExecution.OwnerDraw = true;
				this.mnuStopExecution.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
				this.mnuStopExecution.Text = "Stop Execution";
				this.mnuStopExecution.Click += new System.EventHandler(this.StopExecution);
				// 
				// imglstToolBar
				// 
				this.imglstToolBar.ImageSize = new System.Drawing.Size(16, 16);
				this.imglstToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstToolBar.ImageStream")));
				this.imglstToolBar.TransparentColor = System.Drawing.Color.Transparent;
				// 
				// tbrMESS
				// 
				this.tbrMESS.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
				this.tbrMESS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.tbrMESS.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.tbrSep1,
																						   this.tbrNewPlan,
																						   this.tbrOpenPlan,
																						   this.tbrSavePlan,
                                                                                           this.tbrSavePlanAs,
																						   this.tbrSep2,
																						   this.tbrCut,
																						   this.tbrCopy,
																						   this.tbrPaste,
																						   this.tbrBrowser,
																						   this.tbrSep3,
																						   this.tbrScripts,
																						   this.tbrDelete,
																						   this.tbrSep4,
																						   this.tbrUp,
																						   this.tbrDown});
				this.tbrMESS.ButtonSize = new System.Drawing.Size(16, 16);
				this.tbrMESS.DropDownArrows = true;
				this.tbrMESS.ImageList = this.imglstToolBar;
				this.tbrMESS.Location = new System.Drawing.Point(0, 0);
				this.tbrMESS.Name = "tbrMESS";
				this.tbrMESS.ShowToolTips = true;
				this.tbrMESS.Size = new System.Drawing.Size(910, 29);
				this.tbrMESS.TabIndex = 6;
				this.tbrMESS.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMESS_ButtonClick);
				// 
				// tbrSep1
				// 
				this.tbrSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
				// 
				// tbrNewPlan
				// 
				this.tbrNewPlan.ImageIndex = 0;
				this.tbrNewPlan.ToolTipText = "New Execution Plan";
				// 
				// tbrOpenPlan
				// 
				this.tbrOpenPlan.ImageIndex = 1;
				this.tbrOpenPlan.ToolTipText = "Open Execution Plan...";
				// 
				// tbrSavePlan
				// 
				this.tbrSavePlan.Enabled = false;
				this.tbrSavePlan.ImageIndex = 2;
				this.tbrSavePlan.ToolTipText = "Save Execution Plan";
				// 
				// tbrSavePlanAs
				// 
				this.tbrSavePlanAs.Enabled = false;
				this.tbrSavePlanAs.ImageIndex = 15;
				this.tbrSavePlanAs.ToolTipText = "Save Execution Plan As...";
				// 
				// tbrSep2
				// 
				this.tbrSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
				// 
				// tbrCut
				// 
				this.tbrCut.Enabled = false;
				this.tbrCut.ImageIndex = 18;
				this.tbrCut.ToolTipText = "Cut Script(s)";
				// 
				// tbrCopy
				// 
				this.tbrCopy.Enabled = false;
				this.tbrCopy.ImageIndex = 19;
				this.tbrCopy.ToolTipText = "Copy Script(s)";
				// 
				// tbrPaste
				// 
				this.tbrPaste.Enabled = false;
				this.tbrPaste.ImageIndex = 20;
				this.tbrPaste.ToolTipText = "Paste Script(s)";
				// 
				// tbrBrowser
				// 
				this.tbrBrowser.Enabled = false;
				this.tbrBrowser.ImageIndex = 21;
				this.tbrBrowser.ToolTipText = "Edit in Browser";
				// 
				// tbrSep3
				// 
				this.tbrSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
				// 
				// tbrScripts
				// 
				this.tbrScripts.ImageIndex = 3;
				this.tbrScripts.ToolTipText = "Add Scripts...";
				// 
				// tbrDelete
				// 
				this.tbrDelete.Enabled = false;
				this.tbrDelete.ImageIndex = 9;
				this.tbrDelete.ToolTipText = "Delete Selected Script(s)";
				// 
				// tbrSep4
				// 
				this.tbrSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
				// 
				// tbrUp
				// 
				this.tbrUp.Enabled = false;
				this.tbrUp.ImageIndex = 10;
				this.tbrUp.ToolTipText = "Move Script Up";
				// 
				// tbrDown
				// 
				this.tbrDown.Enabled = false;
				this.tbrDown.ImageIndex = 11;
				this.tbrDown.ToolTipText = "Move Script Down";
				// 
				// tbrAddQueue
				// 
				this.tbrAddQueue.Enabled = false;
				this.tbrAddQueue.ImageIndex = 12;
				this.tbrAddQueue.ToolTipText = "Add Script(s) to Queue";
				// 
				// tbrDelQueue
				// 
				this.tbrDelQueue.Enabled = false;
				this.tbrDelQueue.ImageIndex = 13;
				this.tbrDelQueue.ToolTipText = "Remove Script(s) from Queue";
				// 
				// tbrExecute
				// 
				this.tbrExecute.Enabled = false;
				this.tbrExecute.ImageIndex = 6;
				this.tbrExecute.ToolTipText = "Execute Scripts in Queue";
				// 
				// tbrHalt
				// 
				this.tbrHalt.Enabled = false;
				this.tbrHalt.ImageIndex = 7;
				this.tbrHalt.ToolTipText = "Stop Execution";
				// 
				// tbrSep5
				// 
				this.tbrSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
				// 
				// tbrUpQueue
				// 
				this.tbrUpQueue.Enabled = false;
				this.tbrUpQueue.ImageIndex = 10;
				this.tbrUpQueue.ToolTipText = "Move Up in Queue";
				// 
				// tbrDownQueue
				// 
				this.tbrDownQueue.Enabled = false;
				this.tbrDownQueue.ImageIndex = 11;
				this.tbrDownQueue.ToolTipText = "Move Down in Queue";
				// 
				// sbrMESS
				// 
				this.sbrMESS.Location = new System.Drawing.Point(0, 487);
				this.sbrMESS.Name = "sbrMESS";
				this.sbrMESS.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						   this.sbrStatus,
																						   this.sbrScripts,
																						   this.sbrTime});
				this.sbrMESS.ShowPanels = true;
				this.sbrMESS.Size = new System.Drawing.Size(910, 24);
				this.sbrMESS.TabIndex = 8;
				// 
				// sbrStatus
				// 
				this.sbrStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
				this.sbrStatus.Text = "Ready";
				this.sbrStatus.Width = 714;
				// 
				// sbrScripts
				// 
				this.sbrScripts.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
				this.sbrScripts.Text = "Script Count: 0";
				this.sbrScripts.Width = 120;
				// 
				// sbrTime
				// 
				this.sbrTime.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
				this.sbrTime.Text = "00:00:00";
				this.sbrTime.Width = 60;
				// 
				// pnlTop
				// 
				this.pnlTop.BackColor = System.Drawing.Color.Beige;
				this.pnlTop.Controls.Add(this.grdScripts);
				this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
				this.pnlTop.Location = new System.Drawing.Point(0, 29);
				this.pnlTop.Name = "pnlTop";
				this.pnlTop.Size = new System.Drawing.Size(910, 299);
				this.pnlTop.TabIndex = 3;
				// 
				// grdScripts
				// 
				this.grdScripts.AllowDrop = true;
				this.grdScripts.AutoSizeMinHeight = 10;
				this.grdScripts.AutoSizeMinWidth = 10;
				this.grdScripts.AutoStretchColumnsToFitWidth = false;
				this.grdScripts.AutoStretchRowsToFitHeight = false;
				this.grdScripts.BackColor = System.Drawing.SystemColors.GrayText;
				this.grdScripts.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				this.grdScripts.ContextMenu = this.mnuGrid;
				this.grdScripts.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
				this.grdScripts.CustomSort = false;
				this.grdScripts.Dock = System.Windows.Forms.DockStyle.Fill;
				this.grdScripts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.grdScripts.GridToolTipActive = true;
				this.hlpProvider.SetHelpNavigator(this.grdScripts, System.Windows.Forms.HelpNavigator.TableOfContents);
				this.grdScripts.Location = new System.Drawing.Point(0, 0);
				this.grdScripts.Name = "grdScripts";
				this.hlpProvider.SetShowHelp(this.grdScripts, true);
				this.grdScripts.Size = new System.Drawing.Size(910, 299);
				this.grdScripts.SpecialKeys = ((SourceGrid2.GridSpecialKeys)(2039));
				this.grdScripts.TabIndex = 2;
				// 
				// mnuGrid
				// 
				this.mnuGrid.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.cmnuGridEditServer,
																						this.cmnuGridEditDatabase,
																						this.menuItem7,
																						this.cmnuGridInsertServer,
																						this.cmnuGridInsertDatabase,
																						this.menuItem11,
																						this.cmnuGridRemoveServer,
																						this.cmnuGridRemoveDatabase,
																						this.menuItem10,
																						this.cmnuGridCheckAll,
																						this.cmnuGridUncheckAll});
				// 
				// cmnuGridEditServer
				// 
				this.cmnuGridEditServer.Index = 0;
				this.mnuimgExtender.SetMenuImage(this.cmnuGridEditServer, null);
				this.cmnuGridEditServer.OwnerDraw = true;
				this.cmnuGridEditServer.Text = "Edit Server Information ...";
				this.cmnuGridEditServer.Click += new System.EventHandler(this.EditServerInfo);
				// 
				// cmnuGridEditDatabase
				// 
				this.cmnuGridEditDatabase.Index = 1;
				this.mnuimgExtender.SetMenuImage(this.cmnuGridEditDatabase, null);
				this.cmnuGridEditDatabase.OwnerDraw = true;
				this.cmnuGridEditDatabase.Text = "Edit Database Information ...";
				this.cmnuGridEditDatabase.Click += new System.EventHandler(this.EditDatabaseInfo);
				// 
				// menuItem7
				// 
				this.menuItem7.Index = 2;
				this.mnuimgExtender.SetMenuImage(this.menuItem7, null);
				this.menuItem7.OwnerDraw = true;
				this.menuItem7.Text = "-";
				// 
				// cmnuGridInsertServer
				// 
				this.cmnuGridInsertServer.Index = 3;
				this.mnuimgExtender.SetMenuImage(this.cmnuGridInsertServer, null);
				this.cmnuGridInsertServer.OwnerDraw = true;
				this.cmnuGridInsertServer.Text = "Insert New Server Column";
				this.cmnuGridInsertServer.Click += new System.EventHandler(this.InsertServerColumn);
				// 
				// cmnuGridInsertDatabase
				// 
				this.cmnuGridInsertDatabase.Index = 4;
				this.mnuimgExtender.SetMenuImage(this.cmnuGridInsertDatabase, null);
				this.cmnuGridInsertDatabase.OwnerDraw = true;
				this.cmnuGridInsertDatabase.Text = "Insert New Database Column";
				this.cmnuGridInsertDatabase.Click += new System.EventHandler(this.InsertDatabaseColumn);
				// 
				// menuItem11
				// 
				this.menuItem11.Index = 5;
				this.mnuimgExtender.SetMenuImage(this.menuItem11, null);
				this.menuItem11.OwnerDraw = true;
				this.menuItem11.Text = "-";
				// 
				// cmnuGridRemoveServer
				// 
				this.cmnuGridRemoveServer.Index = 6;
				this.mnuimgExtender.SetMenuImage(this.cmnuGridRemoveServer, null);
				this.cmnuGridRemoveServer.OwnerDraw = true;
				this.cmnuGridRemoveServer.Text = "Remove {server} from grid";
				this.cmnuGridRemoveServer.Click += new System.EventHandler(this.RemoveServerColumn);
				// 
				// cmnuGridRemoveDatabase
				// 
				this.cmnuGridRemoveDatabase.Index = 7;
				this.mnuimgExtender.SetMenuImage(this.cmnuGridRemoveDatabase, null);
				this.cmnuGridRemoveDatabase.OwnerDraw = true;
				this.cmnuGridRemoveDatabase.Text = "Remove {database} from grid";
				this.cmnuGridRemoveDatabase.Click += new System.EventHandler(this.RemoveDatabaseColumn);
				// 
				// menuItem10
				// 
				this.menuItem10.Index = 8;
				this.mnuimgExtender.SetMenuImage(this.menuItem10, null);
				this.menuItem10.OwnerDraw = true;
				this.menuItem10.Text = "-";
				// 
				// cmnuGridCheckAll
				// 
				this.cmnuGridCheckAll.Index = 9;
				this.mnuimgExtender.SetMenuImage(this.cmnuGridCheckAll, null);
				this.cmnuGridCheckAll.OwnerDraw = true;
				this.cmnuGridCheckAll.Text = "Check all scripts for {server.database}";
				this.cmnuGridCheckAll.Click += new System.EventHandler(this.cmnuGridCheckAll_Click);
				// 
				// cmnuGridUncheckAll
				// 
				this.cmnuGridUncheckAll.Index = 10;
				this.mnuimgExtender.SetMenuImage(this.cmnuGridUncheckAll, null);
				this.cmnuGridUncheckAll.OwnerDraw = true;
				this.cmnuGridUncheckAll.Text = "Uncheck all scripts for {server.database}";
				this.cmnuGridUncheckAll.Click += new System.EventHandler(this.cmnuGridUnCheckAll_Click);
				// 
                // pnlBottomRight
                // 
				this.pnlBottomRight.Controls.Add(this.tabMESS);
                this.pnlBottomRight.Dock = System.Windows.Forms.DockStyle.Fill;
                this.pnlBottomRight.Location = new System.Drawing.Point(349, 333);
                this.pnlBottomRight.Name = "pnlBottomRight";
                this.pnlBottomRight.Size = new System.Drawing.Size(561, 154);
                this.pnlBottomRight.TabIndex = 9;
				// 
				// tabMESS
				// 
				this.tabMESS.Alignment = System.Windows.Forms.TabAlignment.Bottom;
				this.tabMESS.Controls.Add(this.tabResults);
				this.tabMESS.Controls.Add(this.tabScripts);
				this.tabMESS.Dock = System.Windows.Forms.DockStyle.Fill;
				this.hlpProvider.SetHelpNavigator(this.tabMESS, System.Windows.Forms.HelpNavigator.TableOfContents);
				this.tabMESS.ImageList = this.imglstToolBar;
				this.tabMESS.Location = new System.Drawing.Point(0, 0);
				this.tabMESS.Name = "tabMESS";
				this.tabMESS.Padding = new System.Drawing.Point(8, 3);
				this.tabMESS.SelectedIndex = 0;
				this.hlpProvider.SetShowHelp(this.tabMESS, true);
				this.tabMESS.ShowToolTips = true;
				this.tabMESS.Size = new System.Drawing.Size(561, 154);
				this.tabMESS.TabIndex = 17;
				this.tabMESS.Click += new System.EventHandler(this.tabMESS_Click);
				// 
				// tabResults
				// 
				this.tabResults.Controls.Add(this.rtxResult);
				this.tabResults.Controls.Add(this.lblResultsHeader);
				this.tabResults.ImageIndex = 17;
				this.tabResults.Location = new System.Drawing.Point(4, 4);
				this.tabResults.Name = "tabResults";
				this.tabResults.Size = new System.Drawing.Size(553, 127);
				this.tabResults.TabIndex = 0;
				this.tabResults.Text = "Results";
				this.tabResults.ToolTipText = "Execution Results";
				// 
				// rtxResult
				// 
				this.rtxResult.AcceptsTab = true;
				this.rtxResult.DetectUrls = false;
				this.rtxResult.Dock = System.Windows.Forms.DockStyle.Fill;
				this.rtxResult.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.hlpProvider.SetHelpNavigator(this.rtxResult, System.Windows.Forms.HelpNavigator.TableOfContents);
				this.rtxResult.HideSelection = false;
				this.rtxResult.Location = new System.Drawing.Point(0, 20);
				this.rtxResult.Name = "rtxResult";
				this.rtxResult.ReadOnly = true;
				this.hlpProvider.SetShowHelp(this.rtxResult, true);
				this.rtxResult.Size = new System.Drawing.Size(553, 107);
				this.rtxResult.TabIndex = 16;
				this.rtxResult.Text = "";
				this.rtxResult.WordWrap = false;
				this.rtxResult.TextChanged += new System.EventHandler(this.rtxResult_TextChanged);
				// 
				// lblResultsHeader
				// 
				this.lblResultsHeader.BackColor = System.Drawing.SystemColors.Highlight;
				this.lblResultsHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.lblResultsHeader.Dock = System.Windows.Forms.DockStyle.Top;
				this.lblResultsHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.lblResultsHeader.ForeColor = System.Drawing.Color.White;
				this.lblResultsHeader.Location = new System.Drawing.Point(0, 0);
				this.lblResultsHeader.Name = "lblResultsHeader";
				this.lblResultsHeader.Size = new System.Drawing.Size(553, 20);
				this.lblResultsHeader.TabIndex = 17;
				this.lblResultsHeader.Text = "Execution Results";
				// 
				// tabScripts
				// 
				this.tabScripts.Controls.Add(this.rtxScript);
				this.tabScripts.Controls.Add(this.lblScriptHeader);
				this.tabScripts.ImageIndex = 16;
				this.tabScripts.Location = new System.Drawing.Point(4, 4);
				this.tabScripts.Name = "tabScripts";
				this.tabScripts.Size = new System.Drawing.Size(553, 133);
				this.tabScripts.TabIndex = 1;
				this.tabScripts.Text = "Scripts";
				this.tabScripts.ToolTipText = "Script View";
				// 
				// rtxScript
				// 
				this.rtxScript.Dock = System.Windows.Forms.DockStyle.Fill;
				this.hlpProvider.SetHelpNavigator(this.rtxScript, System.Windows.Forms.HelpNavigator.TableOfContents);
				this.rtxScript.Location = new System.Drawing.Point(0, 20);
				this.rtxScript.Name = "rtxScript";
				this.rtxScript.ReadOnly = true;
				this.hlpProvider.SetShowHelp(this.rtxScript, false);
				this.rtxScript.Size = new System.Drawing.Size(553, 113);
				this.rtxScript.TabIndex = 0;
				this.rtxScript.TabStop = false;
				this.rtxScript.Text = "";
				this.rtxScript.WordWrap = false;
				// 
				// lblScriptHeader
				// 
				this.lblScriptHeader.BackColor = System.Drawing.SystemColors.Highlight;
				this.lblScriptHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.lblScriptHeader.Dock = System.Windows.Forms.DockStyle.Top;
				this.lblScriptHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.lblScriptHeader.ForeColor = System.Drawing.Color.White;
				this.lblScriptHeader.Location = new System.Drawing.Point(0, 0);
				this.lblScriptHeader.Name = "lblScriptHeader";
				this.lblScriptHeader.Size = new System.Drawing.Size(553, 20);
				this.lblScriptHeader.TabIndex = 1;
				this.lblScriptHeader.Text = "Script Viewer";
				// 
				// mnuQueue
				// 
				this.mnuQueue.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.cmnuQueueExecute,
																						this.cmnuQueueDelete,
																						this.menuItem6,
																						this.cmnuQueueStatus});
				// 
				// cmnuQueueExecute
				// 
				this.cmnuQueueExecute.Enabled = false;
				this.cmnuQueueExecute.Index = 0;
				this.mnuimgExtender.SetMenuImage(this.cmnuQueueExecute, "5");
				this.cmnuQueueExecute.OwnerDraw = true;
				this.cmnuQueueExecute.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
				this.cmnuQueueExecute.ShowShortcut = false;
				this.cmnuQueueExecute.Text = "Execute Selected Script(s)";
				this.cmnuQueueExecute.Click += new System.EventHandler(this.cmnuQueueExecute_Click);
				// 
				// cmnuQueueDelete
				// 
				this.cmnuQueueDelete.Enabled = false;
				this.cmnuQueueDelete.Index = 1;
				this.mnuimgExtender.SetMenuImage(this.cmnuQueueDelete, "13");
				this.cmnuQueueDelete.OwnerDraw = true;
				this.cmnuQueueDelete.Text = "Delete Selected Script(s)";
				this.cmnuQueueDelete.Click += new System.EventHandler(this.cmnuQueueDelete_Click);
				// 
				// menuItem6
				// 
				this.menuItem6.Index = 2;
				this.mnuimgExtender.SetMenuImage(this.menuItem6, null);
				this.menuItem6.OwnerDraw = true;
				this.menuItem6.Text = "-";
				// 
				// cmnuQueueStatus
				// 
				this.cmnuQueueStatus.Enabled = false;
				this.cmnuQueueStatus.Index = 3;
				this.mnuimgExtender.SetMenuImage(this.cmnuQueueStatus, null);
				this.cmnuQueueStatus.OwnerDraw = true;
				this.cmnuQueueStatus.Text = "Set Status to Ready";
				this.cmnuQueueStatus.Click += new System.EventHandler(this.cmnuQueueStatus_Click);
				// 
				// imglstExecution
				// 
				this.imglstExecution.ImageSize = new System.Drawing.Size(16, 16);
				this.imglstExecution.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstExecution.ImageStream")));
				this.imglstExecution.TransparentColor = System.Drawing.Color.Transparent;
				// 
				// splSplitter
				// 
				this.splSplitter.BackColor = System.Drawing.SystemColors.Control;
				this.splSplitter.Cursor = System.Windows.Forms.Cursors.HSplit;
				this.splSplitter.Dock = System.Windows.Forms.DockStyle.Top;
				this.splSplitter.Location = new System.Drawing.Point(0, 328);
				this.splSplitter.MinExtra = 0;
				this.splSplitter.Name = "splSplitter";
				this.splSplitter.Size = new System.Drawing.Size(910, 5);
				this.splSplitter.TabIndex = 12;
				this.splSplitter.TabStop = false;
				// 
				// tmrExecution
				// 
				this.tmrExecution.Interval = 200;
				this.tmrExecution.Tick += new System.EventHandler(this.tmrExecution_Tick);
				// 
				// mnuGridLeft
				// 
				this.mnuGridLeft.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.cmnuCut,
																							this.cmnuCopy,
																							this.cmnuPaste,
																							this.menuItem8,
																							this.cmnuBrowser,
																							this.menuItem12,
                                                                                            this.cmnuEditUserId,
                                                                                            this.cmnuEditPassword,
                                                                                            this.menuItem19,
                                                                                            this.cmnuInsertRows,
																							this.cmnuDeleteRows,
																							this.menuItem3,
																							this.cmnuAddQueue});
				// 
				// cmnuCut
				// 
				this.cmnuCut.Enabled = false;
				this.cmnuCut.Index = 0;
				this.mnuimgExtender.SetMenuImage(this.cmnuCut, "0");
				this.cmnuCut.OwnerDraw = true;
				this.cmnuCut.Text = "Cut";
				this.cmnuCut.Click += new System.EventHandler(this.cmnuCut_Click);
				// 
				// cmnuCopy
				// 
				this.cmnuCopy.Enabled = false;
				this.cmnuCopy.Index = 1;
				this.mnuimgExtender.SetMenuImage(this.cmnuCopy, "1");
				this.cmnuCopy.OwnerDraw = true;
				this.cmnuCopy.Text = "Copy";
				this.cmnuCopy.Click += new System.EventHandler(this.cmnuCopy_Click);
				// 
				// cmnuPaste
				// 
				this.cmnuPaste.Enabled = false;
				this.cmnuPaste.Index = 2;
				this.mnuimgExtender.SetMenuImage(this.cmnuPaste, "2");
				this.cmnuPaste.OwnerDraw = true;
				this.cmnuPaste.Text = "Paste";
				this.cmnuPaste.Click += new System.EventHandler(this.cmnuPaste_Click);
				// 
				// menuItem8
				// 
				this.menuItem8.Index = 3;
				this.mnuimgExtender.SetMenuImage(this.menuItem8, null);
				this.menuItem8.OwnerDraw = true;
				this.menuItem8.Text = "-";
				// 
				// cmnuBrowser
				// 
				this.cmnuBrowser.Index = 4;
				this.mnuimgExtender.SetMenuImage(this.cmnuBrowser, "6");
				this.cmnuBrowser.OwnerDraw = true;
				this.cmnuBrowser.Text = "Edit in Browser";
				this.cmnuBrowser.Click += new System.EventHandler(this.EditInBrowser);
				// 
				// menuItem12
				// 
				this.menuItem12.Index = 5;
				this.mnuimgExtender.SetMenuImage(this.menuItem12, null);
				this.menuItem12.OwnerDraw = true;
				this.menuItem12.Text = "-";
				// 
                // cmnuEditUserId
                // 
				this.cmnuEditUserId.Index = 6;
				this.mnuimgExtender.SetMenuImage(this.cmnuEditUserId, null);
				this.cmnuEditUserId.OwnerDraw = true;
				this.cmnuEditUserId.Text = "Edit Selected User Id(s)";
				this.cmnuEditUserId.Click += new System.EventHandler(this.EditUserId);
				// 
				// cmnuEditPassword
				// 
                this.cmnuEditPassword.Index = 7;
				this.mnuimgExtender.SetMenuImage(this.cmnuEditPassword, null);
				this.cmnuEditPassword.OwnerDraw = true;
				this.cmnuEditPassword.Text = "Edit Selected Password(s)";
				this.cmnuEditPassword.Click += new System.EventHandler(this.EditPassword);
				// 
				// menuItem19
				// 
				this.menuItem19.Index = 8;
				this.mnuimgExtender.SetMenuImage(this.menuItem19, null);
				this.menuItem19.OwnerDraw = true;
				this.menuItem19.Text = "-";
				// 
				// cmnuInsertRows
				// 
                this.cmnuInsertRows.Index = 9;
				this.mnuimgExtender.SetMenuImage(this.cmnuInsertRows, "3");
				this.cmnuInsertRows.OwnerDraw = true;
				this.cmnuInsertRows.Text = "Insert Script(s)";
				this.cmnuInsertRows.Click += new System.EventHandler(this.cmnuInsertRows_Click);
				// 
				// cmnuDeleteRows
				// 
				this.cmnuDeleteRows.Enabled = false;
                this.cmnuDeleteRows.Index = 10;
				this.mnuimgExtender.SetMenuImage(this.cmnuDeleteRows, "4");
				this.cmnuDeleteRows.OwnerDraw = true;
				this.cmnuDeleteRows.Text = "Delete Script(s)";
				this.cmnuDeleteRows.Click += new System.EventHandler(this.cmnuDeleteRows_Click);
				// 
				// menuItem3
				// 
				this.menuItem3.Index = 11;
				this.mnuimgExtender.SetMenuImage(this.menuItem3, null);
				this.menuItem3.OwnerDraw = true;
				this.menuItem3.Text = "-";
				// 
				// cmnuAddQueue
				// 
				this.cmnuAddQueue.Index = 12;
				this.mnuimgExtender.SetMenuImage(this.cmnuAddQueue, "5");
				this.cmnuAddQueue.OwnerDraw = true;
				this.cmnuAddQueue.Text = "Add Script(s) To Queue";
				this.cmnuAddQueue.Click += new System.EventHandler(this.cmnuAddQueue_Click);
				// 
				// imglstGridLeft
				// 
				this.imglstGridLeft.ImageSize = new System.Drawing.Size(16, 16);
				this.imglstGridLeft.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstGridLeft.ImageStream")));
				this.imglstGridLeft.TransparentColor = System.Drawing.Color.Transparent;
				// 
				// mnuimgExtender
				// 
				this.mnuimgExtender.ImageList = null;
				// 
				// pnlBottomLeft
				// 
				this.pnlBottomLeft.Controls.Add(this.lvwQueue);
                this.pnlBottomLeft.Controls.Add(this.tbrQueue);
                this.pnlBottomLeft.Dock = System.Windows.Forms.DockStyle.Left;
                this.pnlBottomLeft.Location = new System.Drawing.Point(0, 333);
                this.pnlBottomLeft.Name = "pnlBottomLeft";
                this.pnlBottomLeft.Size = new System.Drawing.Size(344, 154);
                this.pnlBottomLeft.TabIndex = 13;
                // 
				// lvwQueue
				// 
				this.lvwQueue.AllowDrop = true;
				this.lvwQueue.AllowReorder = true;
                this.lvwQueue.AutoArrange = false;
				this.lvwQueue.BackColor = System.Drawing.Color.Beige;
				this.lvwQueue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.lvwQueue.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.colImage,
																						   this.colScript,
																						   this.colStart,
																						   this.colEnd,
																						   this.colKey});
				this.lvwQueue.ContextMenu = this.mnuQueue;
				this.lvwQueue.Dock = System.Windows.Forms.DockStyle.Fill;
				this.lvwQueue.FullRowSelect = true;
				this.lvwQueue.GridLines = true;
                this.lvwQueue.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
				this.hlpProvider.SetHelpNavigator(this.lvwQueue, System.Windows.Forms.HelpNavigator.TableOfContents);
				this.lvwQueue.HideSelection = false;
				this.lvwQueue.LineColor = System.Drawing.Color.Red;
				this.lvwQueue.Location = new System.Drawing.Point(0, 28);
				this.lvwQueue.Name = "lvwQueue";
				this.hlpProvider.SetShowHelp(this.lvwQueue, true);
				this.lvwQueue.Size = new System.Drawing.Size(344, 126);
				this.lvwQueue.SmallImageList = this.imglstExecution;
				this.lvwQueue.TabIndex = 15;
				this.lvwQueue.TabStop = false;
				this.lvwQueue.View = System.Windows.Forms.View.Details;
				// 
				// colImage
				// 
				this.colImage.Text = "";
				this.colImage.Width = 20;
				// 
				// colScript
				// 
				this.colScript.Text = "Script";
				this.colScript.Width = 161;
				// 
				// colStart
				// 
				this.colStart.Text = "Start Time";
				this.colStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
				this.colStart.Width = 81;
				// 
				// colEnd
				// 
				this.colEnd.Text = "End Time";
				this.colEnd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
				this.colEnd.Width = 78;
				// 
				// colKey
				// 
				this.colKey.Width = 0;
				// 
				// tbrQueue
				// 
				this.tbrQueue.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
				this.tbrQueue.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.tbrAddQueue,
																						   this.tbrDelQueue,
																						   this.tbrExecute,
																						   this.tbrHalt,
																						   this.tbrSep5,
																						   this.tbrUpQueue,
																						   this.tbrDownQueue,
																						   this.tbrReset});
				this.tbrQueue.ButtonSize = new System.Drawing.Size(16, 16);
				this.tbrQueue.DropDownArrows = true;
				this.tbrQueue.ImageList = this.imglstToolBar;
				this.tbrQueue.Location = new System.Drawing.Point(0, 0);
				this.tbrQueue.Name = "tbrQueue";
				this.tbrQueue.ShowToolTips = true;
				this.tbrQueue.Size = new System.Drawing.Size(344, 28);
				this.tbrQueue.TabIndex = 16;
				this.tbrQueue.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrQueue_ButtonClick);
				// 
				// tbrReset
				// 
				this.tbrReset.Enabled = false;
                this.tbrReset.ImageIndex = 22;
                this.tbrReset.ToolTipText = "Set Status to Ready";
                // 
                // splHorizontal
                // 
                this.splHorizontal.BackColor = System.Drawing.SystemColors.Control;
                this.splHorizontal.Location = new System.Drawing.Point(344, 333);
                this.splHorizontal.Name = "splHorizontal";
                this.splHorizontal.Size = new System.Drawing.Size(5, 154);
                this.splHorizontal.TabIndex = 19;
                this.splHorizontal.TabStop = false;
                // 
				// hlpProvider
				// 
				this.hlpProvider.HelpNamespace = HELP_FILE;
				// 
				// MESSForm
				// 
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.BackColor = System.Drawing.SystemColors.Control;
				this.ClientSize = new System.Drawing.Size(910, 511);
				this.Controls.Add(this.pnlBottomRight);
                this.Controls.Add(this.splHorizontal);
				this.Controls.Add(this.pnlBottomLeft);
				this.Controls.Add(this.splSplitter);
				this.Controls.Add(this.pnlTop);
				this.Controls.Add(this.tbrMESS);
				this.Controls.Add(this.sbrMESS);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
				this.HelpButton = true;
				this.hlpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TableOfContents);
				this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
				this.Menu = this.mnuMESS;
				this.Name = "MESSForm";
				this.hlpProvider.SetShowHelp(this, true);
				this.Text = APP_TITLE;
				this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
				this.Closing += new System.ComponentModel.CancelEventHandler(this.MESSForm_Closing);
				this.Load += new System.EventHandler(this.MESSForm_Load);
				((System.ComponentModel.ISupportInitialize)(this.sbrStatus)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.sbrScripts)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.sbrTime)).EndInit();
				this.pnlTop.ResumeLayout(false);
				this.pnlBottomRight.ResumeLayout(false);
				this.tabMESS.ResumeLayout(false);
				this.tabResults.ResumeLayout(false);
				this.tabScripts.ResumeLayout(false);
                this.pnlBottomLeft.ResumeLayout(false);
				this.ResumeLayout(false);

			}
		#endregion

		#region START

		/// <summary>
		/// All other setup waits for the Load event, which calls Initialize once the window handle
		/// exists.
		/// </summary>
		public MESSForm()
		{
			// Evil hack to get around threading check in debug mode
			System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // The recent plans list is written to the registry only here, when the form is
                // disposed with disposing set to true.
                SaveRecentPlanList();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop until this window closes.
			Application.Run(new MESSForm());
		}

		#endregion

		#region METHODS

		/// <summary>
		/// Inserts one body row at intRow and fills the five fixed columns plus one unchecked check
		/// box for each server.database column. User id and password come from the default options.
		/// OpenPlan and cmnuPaste_Click build rows the same way, so a change to the column layout
		/// must be made in all three.
		/// </summary>
		private void AddGridScript(string strScript, string strDirectory, int intRow)
		{
			grdScripts.Rows.Insert(intRow);
			// The key ties this row to any queue item made from it; queue items store it both as
			// their Key and as their hidden fifth sub item.
			grdScripts.Rows[intRow].Key = RowKeyIndex;

			grdScripts[intRow, 0] = new SourceGrid2.Cells.Real.RowHeaderIndex();
			grdScripts[intRow, 0].VisualModel = rowHeader;
			grdScripts[intRow, 0].Behaviors.Add(EventBehaviorModel);
			grdScripts[intRow, 0].Behaviors.Add(CellEditModel);

			grdScripts[intRow, 1] = new SourceGrid2.Cells.Real.Cell(strScript, typeof(string));
			grdScripts[intRow, 1].DataModel = baseData;
			grdScripts[intRow, 1].VisualModel = rowAlternate;
			grdScripts[intRow, 1].Behaviors.Add(EventBehaviorModel);
			grdScripts[intRow, 1].Behaviors.Add(CellEditModel);

			grdScripts[intRow, 2] = new SourceGrid2.Cells.Real.Cell(strDirectory, typeof(string));
			grdScripts[intRow, 2].DataModel = baseData;
			grdScripts[intRow, 2].VisualModel = rowAlternate;
			grdScripts[intRow, 2].Behaviors.Add(EventBehaviorModel);
			grdScripts[intRow, 2].Behaviors.Add(CellEditModel);

			grdScripts[intRow, 3] = new SourceGrid2.Cells.Real.Cell(mclsDefault.User, typeof(string));
			grdScripts[intRow, 3].DataModel = baseData;
			grdScripts[intRow, 3].VisualModel = rowAltCenter;
			grdScripts[intRow, 3].Behaviors.Add(EventBehaviorModel);
			grdScripts[intRow, 3].Behaviors.Add(CellEditModel);

			// A password cell rather than a text cell, so the password column displays masked
			// while Value still holds the text that ExecuteScripts reads.
			grdScripts[intRow, 4] = new SourceGrid2.Cells.Real.PasswordCell(mclsDefault.Password);
			grdScripts[intRow, 4].VisualModel = rowAltCenter;
			grdScripts[intRow, 4].Behaviors.Add(EventBehaviorModel);
			grdScripts[intRow, 4].Behaviors.Add(CellEditModel);
			
            // Runs up to the current ColumnsCount, so the row gets exactly one check box per
            // server.database column present at insert time.
            for(int intColumn=KEY_INDEX+1; intColumn<grdScripts.ColumnsCount; intColumn++)
			{
				grdScripts[intRow, intColumn] = new SourceGrid2.Cells.Real.CheckBox("", false, EventBehaviorModel);
				grdScripts[intRow, intColumn].VisualModel = rowAltCheck;
				grdScripts[intRow, intColumn].Behaviors.Add(CheckBehaviorModel);
				grdScripts[intRow, intColumn].Behaviors.Add(CellEditModel);
			}
			SetControls();
		}

		/// <summary>
		/// Lets the user pick several script files and inserts one row per file, stopping with a
		/// message once an unlicensed plan holds TRIAL_SCRIPT_MAX rows.
		/// </summary>
		private void OpenFileDialogBox()
		{
			string strScript;
			string[] astrScripts;
			int intRow;

			dlgOpenFile = new OpenFileDialog();

			dlgOpenFile.Filter = "Scripts (*.SQL;*.PRC;*.TAB;*.VIW)|*.SQL;*.PRC;*.TAB;*.VIW";
			dlgOpenFile.Filter += "|Text Files (*.TXT)|*.TXT";
			dlgOpenFile.Filter += "|All Files (*.*)|*.*";
			dlgOpenFile.FilterIndex = 1;
			dlgOpenFile.Multiselect = true;
			dlgOpenFile.ShowDialog();

			astrScripts = dlgOpenFile.FileNames;
			// Sorted by full path, so files picked from one folder are inserted in alphabetical
			// order.
			Array.Sort(astrScripts);


			// With nothing selected the files are appended; otherwise they go in at the focused
			// row, pushing it down. Example: focus on row 3 and two files give new rows 3 and 4,
			// and the old row 3 becomes row 5.
			if (grdScripts.Selection.Count == 0)
			{
				intRow = grdScripts.RowsCount;
			}
			else
			{
				intRow = grdScripts.Selection.FocusRow.Index;
			}

			foreach (string strFile in astrScripts)
			{
				// The limit is checked against the live row count before each file. Example: with
				// 4 body rows and 3 files picked, the first file is added, the second finds 5 rows
				// and shows the message.
				if (!mblnRegistered && (grdScripts.RowsCount - grdScripts.FixedRows) >= TRIAL_SCRIPT_MAX)
				{
					strScript = TRIAL_HEADER;
					strScript += "You are limited to only " + TRIAL_SCRIPT_MAX + " scripts within an execution plan.";
					strScript += TRIAL_FOOTER;
					MessageBox.Show(strScript, APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					break;
				}
				// The directory gets a trailing backslash because ExecuteScripts, LoadScript and
				// EditInBrowser join directory and file name with no separator.
				AddGridScript(Path.GetFileName(strFile), Path.GetDirectoryName(strFile) + @"\", intRow);
				intRow++;
			}
		}

		/// <summary>
		/// Asks once, then removes every selected row. Queue items made from removed rows stay in
		/// the queue and are drawn red by the next SetControls.
		/// </summary>
		private void RemoveGridScript()
		{
			string strMessage;
			DialogResult result;

			strMessage = "Do you wish to remove the selected\nscripts from the list?";
			
			if (grdScripts.Selection.Count == 0)
			{
				return;
			}

			result = MessageBox.Show(strMessage, APP_TITLE, MessageBoxButtons.OKCancel);

			if (result == DialogResult.Cancel)
			{
				return;
			}

			// Walks from the bottom so that removing a row does not shift the rows still to be
			// checked.
			for(int intIndex=grdScripts.RowsCount-1; intIndex>=0; intIndex--)
			{
				if (grdScripts.Rows[intIndex].Select)
				{
					grdScripts.Rows.Remove(intIndex);
				}
			}
			SetControls();
		}
		
		/// <summary>
		/// Adds one queue item per selected grid row, showing the script name and placeholder
		/// times. Queuing a row that is already queued adds a second item with the same key.
		/// </summary>
		private void AddQueueScript()
		{
			SourceGrid2.RowInfo [] astrRows;
			string strRow;
			KeyListItem lviScripts;

			astrRows = grdScripts.Selection.SelectedRows;

			foreach (SourceGrid2.RowInfo row in astrRows)
			{
				strRow = row.Cells.GetValue(1).ToString();
					
				lviScripts = new KeyListItem();
				lviScripts.Key = row.Key;
				lviScripts.ImageIndex = (int)ExecutionImageEnum.READY;
				lviScripts.SubItems.Add(strRow);
				lviScripts.SubItems.Add(DEFAULT_TIME);
				lviScripts.SubItems.Add(DEFAULT_TIME);
				// Hidden key column (colKey has width 0); ExecuteScripts, FindQueueItem and
				// lvwQueue_SelectedIndexChanged parse the key back from this text.
				lviScripts.SubItems.Add(row.Key.ToString());
				lvwQueue.Items.Add(lviScripts);
			}
			SetControls();
		}

		/// <summary>
		/// Removes the selected queue items, asking first for any item that is running.
		/// </summary>
		private void RemoveQueueScript()
		{
			string strMessage;
			DialogResult result;
		
			// Always takes the first selected item; every path removes it, deselects it or
			// returns, so the loop moves on and ends.
			while (lvwQueue.SelectedItems.Count > 0)
			{
				KeyListItem lviThis = (KeyListItem)lvwQueue.SelectedItems[0];
				if (lviThis.Status == KeyListItem.ScriptStatus.Executing)
				{
					string strScript;
					strScript = lviThis.SubItems[1].Text;
					strMessage = strScript + " is currently executing.\n";
					strMessage += "Removing the script will stop execution.\n\n";
					strMessage += "Do you wish to remove this script?";
					result = MessageBox.Show(strMessage, APP_TITLE, MessageBoxButtons.YesNoCancel);
					switch(result)
					{
						case DialogResult.No:
							lviThis.Selected = false;
							continue;
						case DialogResult.Yes:
							// Yes sets STOPPING, so the worker leaves this script's column loop at
							// its next check; the item itself is already gone from the list.
							Execution = StatusEnum.STOPPING;
							lviThis.Status = KeyListItem.ScriptStatus.Warning;
							lviThis.Remove();
							continue;
						case DialogResult.Cancel:
							return;
					}

				}
				lviThis.Remove();
			}
			SetControls();
		}
		
		/// <summary>
		/// Runs once from the Load event. The order matters: the license check comes before any
		/// trial limit, the grid models and options exist before NewExecutionPlan builds the first
		/// grid from mclsServers, and the recent plans list is loaded last.
		/// </summary>
		private void Initialize()
		{	
			// Check to see if the product has a valid license stored
			mblnRegistered = CheckRegistration();

			// Set default execution status to ready (ready for operation)
            Execution = StatusEnum.READY;

			// Initialize the default options
			mclsDefault.Caller = Options.CallerEnum.Forms;
			// The options form is given mclsDefault; its property grid calls RefreshUserOptions on
			// every value change and whenever it is shown or hidden.
			frmOptions = new OptionsForm(mclsDefault);
			frmOptions.pgrdOptions.PropertyValueChanged += new PropertyValueChangedEventHandler(this.pgrdOptions_PropertyValueChanged);
			frmOptions.pgrdOptions.VisibleChanged += new EventHandler(this.pgrdOptions_VisibleChanged);

			// Load all the registry settings - server list, user and password info
			mclsServers = new RDServers();
			
			// Attach an event handler to tell when the selection of the grid changes
			grdScripts.Selection.SelectionChange += new SourceGrid2.SelectionChangeEventHandler(Selection_SelectionChange);

			// These two handlers mark the plan modified on any row insert or removal, and the
			// insert handler also advances the row key counter.
			grdScripts.Rows.RowsAdded += new SourceGrid2.IndexRangeEventHandler(Rows_RowsAdded);
			grdScripts.Rows.RowsRemoved += new SourceGrid2.IndexRangeEventHandler(Rows_RowsRemoved);

			// Selecting a queue item focuses its grid row and updates every command's enabled
			// state.
			lvwQueue.SelectedIndexChanged += new EventHandler(lvwQueue_SelectedIndexChanged);

			// Each popup handler points the shared menu image extender at the image list that
			// matches that menu's image keys.
			mnuGrid.Popup += new EventHandler(mnuGrid_Popup);
			mnuGridLeft.Popup += new EventHandler(mnuGridLeft_Popup);
			mnuQueue.Popup += new EventHandler(mnuQueue_Popup);
		
			mnuFile.Popup += new EventHandler(mnuMESS_Popup);
			mnuEdit.Popup += new EventHandler(mnuMESS_Popup);
			mnuTools.Popup += new EventHandler(mnuMESS_Popup);
			mnuHelp.Popup += new EventHandler(mnuMESS_Popup);

			// Initialize the grid models
			InitializeGridModels();
			
			// Load the user preferences
			RefreshUserOptions();
			
			SetControls();

			// Open a new plan (must happen before the recent plans list is populated)
			NewExecutionPlan(grdScripts, null);


			// Check the registry for a list of recently used plan files and add them
			LoadRecentPlanList();
		}

		/// <summary>
		/// Sets up the cell models once. RowBoxModel and AlignLeftModel are cloned after TitleModel
		/// is centred, so they start centred and AlignLeftModel is then switched to left alignment;
		/// rowAltCenter is cloned after ellipsis trimming is set on rowAlternate.
		/// </summary>
		private void InitializeGridModels()
		{
			TitleModel.TextAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleCenter;
			RowBoxModel = (SourceGrid2.VisualModels.FlatHeader)TitleModel.Clone(false);
			RowBoxModel.BackColor = Color.DarkBlue;
			AlignLeftModel = (SourceGrid2.VisualModels.FlatHeader)TitleModel.Clone(false);
			AlignLeftModel.TextAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleLeft;
			DatabaseModel.TextAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleCenter;
			rowHeader.TextAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleCenter;
			rowAlternate.StringFormat.Trimming = StringTrimming.EllipsisCharacter;
			rowAltCenter = (SourceGrid2.VisualModels.CommonAlternate)rowAlternate.Clone(false);
			rowAltCenter.TextAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleCenter;

			// Handlers are attached here only once, because the behaviour models are reused by
			// every grid rebuild.
			EventBehaviorModel.MouseEnter += new SourceGrid2.PositionEventHandler(EventBehaviorModel_MouseEnter);
			CellEditModel.ValueChanged += new SourceGrid2.PositionEventHandler(CellEdit_ValueChanged);
		}

		/// <summary>
		/// Applies the current options to the shared models and menu captions and redraws the grid.
		/// Example: an editor path ending in "edit.exe" gives the caption "Edit in edit".
		/// </summary>
		private void RefreshUserOptions()
		{
			//Refresh the menus with the correct editor
			string strText = "Edit in " + Path.GetFileNameWithoutExtension(mclsDefault.Editor);
			cmnuBrowser.Text = strText;
			mnuBrowser.Text = strText;
			tbrBrowser.ToolTipText = strText;
			
			//Change the model attributes based on the option settings
			rowAlternate.BackColor = mclsDefault.RowColorOdd;
			rowAlternate.BackColor2 = mclsDefault.RowColorEven;
            rowAlternate.ForeColor = mclsDefault.RowForeColor;

			rowAltCheck.BackColor = mclsDefault.RowColorOdd;
			rowAltCheck.BackColor2 = mclsDefault.RowColorEven;
			rowAltCheck.ForeColor = mclsDefault.RowForeColor;

			rowAltCenter.BackColor = mclsDefault.RowColorOdd;
			rowAltCenter.BackColor2 = mclsDefault.RowColorEven;
            rowAltCenter.ForeColor = mclsDefault.RowForeColor;

			rowHeader.BackColor = mclsDefault.HeaderBackColor;
            rowHeader.ForeColor = mclsDefault.HeaderForeColor;

			DatabaseModel.BackColor = mclsDefault.DatabaseBackColor;
            DatabaseModel.ForeColor = mclsDefault.DatabaseForeColor;

			TitleModel.BackColor = mclsDefault.HeaderBackColor;
			TitleModel.ForeColor = mclsDefault.HeaderForeColor;

			AlignLeftModel.BackColor = mclsDefault.HeaderBackColor;
			AlignLeftModel.ForeColor = mclsDefault.HeaderForeColor;

			// Change the sort option
			HeaderBehaviorModel.EnableSort = mclsDefault.AllowGridSort;

			grdScripts.Refresh();
		}

		/// <summary>
		/// Clears the grid and rebuilds only the two header rows and five fixed columns;
		/// LoadServers adds the check box columns after it.
		/// </summary>
		private void InitializeGrid()
		{
			if (grdScripts.RowsCount > 0)
			{
				grdScripts.Rows.RemoveRange(0, grdScripts.RowsCount);
			}

			grdScripts.FixedRows = 2;
			grdScripts.FixedColumns = 2;
			grdScripts.BorderStyle = BorderStyle.FixedSingle;
			grdScripts.Selection.BorderMode = SourceGrid2.SelectionBorderMode.All;
			// Row selection mode means a click selects whole rows, which cut, copy, delete and
			// queue commands act on.
			grdScripts.Selection.SelectionMode = SourceGrid2.GridSelectionMode.Row;
			SourceGrid2.RectangleBorder border = grdScripts.Selection.Border;
			border.SetColor(Color.IndianRed);
			border.SetWidth(1);
			grdScripts.Selection.Border = border;
			grdScripts.ColumnsCount = KEY_INDEX + 1;

			// Row 0 holds server headers spanning their database columns; row 1 holds the fixed
			// column titles and the database names.
			grdScripts.Rows.InsertRange(0,2);
			//Merge the two RowHeaderIndexes and the header cell (blank)
			grdScripts[0, 0] = new SourceGrid2.Cells.Real.Header("", RowBoxModel, EventBehaviorModel);
			// A blank header spans columns 0 to 4 above the fixed column titles.
			grdScripts[0, 0].ColumnSpan = KEY_INDEX+1;

            grdScripts[1, 0] = new SourceGrid2.Cells.Real.Header("No.", TitleModel, EventBehaviorModel);
			grdScripts[1, 1] = new SourceGrid2.Cells.Real.ColumnHeader("Script", AlignLeftModel, HeaderBehaviorModel);
			grdScripts[1, 1].Behaviors.Add(EventBehaviorModel);
			grdScripts[1, 2] = new SourceGrid2.Cells.Real.ColumnHeader("Directory", AlignLeftModel, HeaderBehaviorModel);
			grdScripts[1, 2].Behaviors.Add(EventBehaviorModel);
			grdScripts[1, 3] = new SourceGrid2.Cells.Real.ColumnHeader("User Id", TitleModel, HeaderBehaviorModel);
            grdScripts[1, 3].Behaviors.Add(EventBehaviorModel);
            grdScripts[1, 4] = new SourceGrid2.Cells.Real.ColumnHeader("Password", TitleModel, HeaderBehaviorModel);
			grdScripts[1, 4].Behaviors.Add(EventBehaviorModel);
		}

		/// <summary>
		/// Adds one check box column per visible database of each visible server, with a row-0
		/// header spanning the server's columns, and then stretches the columns to fit.
		/// </summary>
		private void LoadServers()
		{
			string strServer, strDescription, strDatabase;
			string strMessage;

			int intColSpan;
			int intLicenseCount = 0;	//Counter used for limiting the number of servers and databases

			for(int intServer=0; intServer<mclsServers.Count; intServer++)
			{
				// Hidden servers are skipped and do not count toward the trial limit.
				if (mclsServers[intServer].Visible)
				{
					//If a license has not been purchased check to limit the servers to TRIAL_SERVER_MAX and break if the number
					//of servers is exceeded.
					if (!mblnRegistered && intLicenseCount >= TRIAL_SERVER_MAX)
					{
						strMessage = TRIAL_HEADER;
						strMessage += "You are limited to only " + TRIAL_SERVER_MAX + " servers within an execution plan.";
						strMessage += TRIAL_FOOTER;
						MessageBox.Show(strMessage, APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
					}
					// The server is counted before its databases are looked at, so a visible
					// server with no visible database uses a trial slot but adds no column.
					intLicenseCount++;
					strServer = mclsServers[intServer].Name;
					strDescription = mclsServers[intServer].Description;
					intColSpan = 0;		//Used to count the number of checked databases
					for(int intDatabase=0; intDatabase<mclsServers[intServer].Databases.Length; intDatabase++)
					{
						if (mclsServers[intServer].Databases[intDatabase].Visible)
						{
							intColSpan++;
							grdScripts.ColumnsCount++;
							// The first visible database of a server creates its row-0 header;
							// later ones only widen the span.
							if (intColSpan == 1)
							{
								grdScripts[0, grdScripts.ColumnsCount-1] = new SourceGrid2.Cells.Real.Header(strServer + (strDescription.Length > 0 ? " - " + strDescription : ""), TitleModel, EventBehaviorModel);
                                grdScripts[0, grdScripts.ColumnsCount - 1].Behaviors.Add(CellEditModel);
                            }
							// The span is set on the server's first column. Example: with 5
							// columns, the first database makes column 5 (span 1 at 5), the second
							// makes column 6 and sets span 2 at 6 - (2 - 1) = 5.
							grdScripts[0, grdScripts.ColumnsCount-1-(intColSpan-1)].ColumnSpan = intColSpan;
							// We will use the server db property to store info out of the outrageous amount of work the grid is doing to store its names.
							grdScripts[0, grdScripts.ColumnsCount-1].ServerDB = strServer;
							// ServerDB keeps the bare server name that ExecuteScripts connects to,
							// while the header text may also carry " - description".
							grdScripts[0, grdScripts.ColumnsCount-1].Description = strDescription;
						
							strDatabase = mclsServers[intServer].Databases[intDatabase].Name;
							grdScripts[1, grdScripts.ColumnsCount-1] = new SourceGrid2.Cells.Real.Header(strDatabase);
							grdScripts[1, grdScripts.ColumnsCount-1].VisualModel = DatabaseModel;
							grdScripts[1, grdScripts.ColumnsCount-1].Behaviors.Add(EventBehaviorModel);
                            grdScripts[1, grdScripts.ColumnsCount - 1].Behaviors.Add(CellEditModel);
                          
							// Row 1 ServerDB holds the database name that ExecuteScripts passes to
							// Execute.
							grdScripts[1, grdScripts.ColumnsCount-1].ServerDB = strDatabase;
						}
					}
				}
			}
            grdScripts.StretchColumnsToFitWidth();
			// Set after stretching, so the row number column keeps a fixed width of 35.
			grdScripts.Columns[0].Width = 35;
        }

		/// <summary>
		/// Recomputes every toolbar button, menu item, context menu and status bar field from the
		/// current selection, clipboard, queue and Execution state; called after nearly every
		/// change.
		/// </summary>
		private void SetControls()
		{
			SetToolbarButtons();
			SetMenuItems();
			SetQueueContextMenu();
			SetGridLeftContextMenu();
			SetStatusBar();
		}

		private void SetMenuItems()
		{
			// Saving needs at least one body row beyond the two header rows.
			mnuSavePlan.Enabled = grdScripts.RowsCount > grdScripts.FixedRows;
			mnuSavePlanAs.Enabled = grdScripts.RowsCount > grdScripts.FixedRows;
			mnuSaveResults.Enabled = mblnDirtyResults;
			mnuCut.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			// Copy also covers selected text in either rich text box, matching the branches in
			// cmnuCopy_Click.
			mnuCopy.Enabled = grdScripts.Selection.SelectedRows.Length > 0 || rtxScript.SelectedText.Length > 0 || rtxResult.SelectedText.Length > 0;
			mnuPaste.Enabled = mgrdClipBoard != null && mgrdClipBoard.Length != 0;
			mnuBrowser.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
            mnuEditUserId.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
            mnuEditPassword.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			// As the toolbar's Execute and Stop buttons: no second run starts while one executes.
			mnuExecuteAll.Enabled = Execution != StatusEnum.EXECUTING;
			mnuExecuteSelected.Enabled = Execution != StatusEnum.EXECUTING;
			mnuStopExecution.Enabled = Execution == StatusEnum.EXECUTING;
		}

		private void SetToolbarButtons()
		{
			// Same button as tbrDelete, reached through its toolbar index.
			tbrMESS.Buttons[(int)ButtonEnum.DELETE_SCRIPTS].Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			tbrDown.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			tbrUp.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			tbrSavePlan.Enabled = grdScripts.RowsCount > grdScripts.FixedRows;
			tbrSavePlanAs.Enabled = grdScripts.RowsCount > grdScripts.FixedRows;
			tbrDelete.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			tbrCut.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			tbrCopy.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			tbrPaste.Enabled = mgrdClipBoard != null && mgrdClipBoard.Length != 0;
			tbrBrowser.Enabled = grdScripts.Selection.SelectedRows.Length > 0;

			// While running only Stop is offered; the Execute button stays off until the worker
			// sets READY.
			if (Execution == StatusEnum.EXECUTING)
			{
				tbrExecute.Enabled = false;
				tbrHalt.Enabled = true;
			}
			else
			{
				tbrHalt.Enabled = false;
				tbrExecute.Enabled = false;
			
				for (int intIndex=0; intIndex<lvwQueue.Items.Count; intIndex++)
				{
					KeyListItem lviThis = (KeyListItem)lvwQueue.Items[intIndex];

					// Execute is offered only when at least one queue item is Ready, since
					// ExecuteScripts skips every other status.
					if (lviThis.Status == KeyListItem.ScriptStatus.Ready)
					{
						tbrExecute.Enabled = true;
					}

					// An item whose key matches no grid row, such as one whose row was deleted or
					// cut, is drawn red; running it would fail with the broken link message.
					if (FindGridItem(lviThis.Key) == null)
					{
						for (int intSubItem=0; intSubItem<lviThis.SubItems.Count; intSubItem++)
						{
							lviThis.SubItems[intSubItem].ForeColor = Color.Red;
						}
					}
				}
			}
		
			tbrAddQueue.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			tbrDelQueue.Enabled = lvwQueue.SelectedItems.Count > 0;
			tbrUpQueue.Enabled = lvwQueue.SelectedItems.Count > 0;
			tbrDownQueue.Enabled = lvwQueue.SelectedItems.Count > 0;
			tbrReset.Enabled = lvwQueue.SelectedItems.Count > 0;
		}

		/// <summary>
		/// Shows EXECUTING or STOPPING while a run is active, READY otherwise.
		/// </summary>
		private void SetStatusBar()
		{
			if (Execution == StatusEnum.EXECUTING || Execution == StatusEnum.STOPPING)
			{
				sbrStatus.Text = Execution.ToString();
			}
			else
			{
				sbrStatus.Text = StatusEnum.READY.ToString();
			}
			
			// Example: 7 grid rows minus 2 header rows shows "Script Count: 5".
			sbrScripts.Text = "Script Count: " + ((grdScripts.Rows.Count)-grdScripts.FixedRows);
		}

		/// <summary>
		/// Runs on the worker thread. Each pass takes the first Ready item allowed by mblnAllItems,
		/// runs its script on every checked server.database of its grid row and sets the item to
		/// Complete, Warning or Error. The loop ends when no Ready item is left, when STOPPING is
		/// seen, when the trial limit is reached or, with StopOnError, after the first failed
		/// script.
		/// </summary>
		private void ExecuteScripts()
		{
			string strServer;				//Server name
			string strDatabase;				//Database name
			string strUser;					//User id (from the grid)
			string strPassword;				//Password
			string strScript;				//The name of the script
			string strScriptFile;			//The full filename of the script
			string strScriptText;			//The text of the script itself
			string strMessage;				//Message to the user
			StreamReader objSR;				//Object to read the script file
			
			ExecutionResultsEnum eerResult = ExecutionResultsEnum.SUCCESS;
			// Counts scripts started in this run, for the trial limit only.
			int intLicenseCount = 0;
			
			//Loop thought the queue list
			for (int intIndex=0; intIndex<lvwQueue.Items.Count; intIndex++)
			{
				// Read on the window's thread, where the user removes and moves queue items, so the
				// list does not change between the count and the read.
				KeyListItem lviThis = (KeyListItem)lvwQueue.Invoke(new Func<object>(delegate { return intIndex < lvwQueue.Items.Count ? lvwQueue.Items[intIndex] : null; }));
				if (lviThis == null)
				{
					break;
				}

				// Complete, Warning and Error items are skipped until they are reset to Ready.
				if(lviThis.Status == KeyListItem.ScriptStatus.Ready)
				{
					//If a selection is made - only execute the selected items (per the user options).
					if (mblnAllItems || lviThis.Selected)
					{
						//If a license has not been purchased check to limit the scripts executed to TRIAL_EXECUTION_MAX and break if the number
						//of scripts executed is exceeded.
						if (!mblnRegistered && intLicenseCount >= TRIAL_EXECUTION_MAX)
						{
							strMessage = TRIAL_HEADER;
							strMessage += "You are limited to executing only " + TRIAL_EXECUTION_MAX + " scripts at a time.";
							strMessage += TRIAL_FOOTER;
							// On the window's thread: under Mono, text drawn by two threads at once corrupts memory.
							Invoke(new MethodInvoker(delegate { MessageBox.Show(strMessage, APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning); }));
							break;
						}
						intLicenseCount++;
						// This item leaves Ready, so the next pass starts again at the top: an item
						// removed or moved above it meanwhile makes no later item be skipped.
						intIndex = -1;

						//Show the user which script we are going to execute.
						AppendToResults("\nProcessing " + lviThis.SubItems[1].Text + "\n" + new string('=',("Processing " + lviThis.SubItems[1].Text).Length), false, Color.Black);
						// Scrolled on the window's thread, as AppendToResults does.
						lvwQueue.Invoke(new MethodInvoker(lviThis.EnsureVisible));

						// Mark the queue task as executing - set the start time and reset the image index to continue blinking.
						// The item is changed on the window's thread, here and below, for the same reason.
						lvwQueue.Invoke(new MethodInvoker(delegate {
							lviThis.Status = KeyListItem.ScriptStatus.Executing;
							lviThis.SubItems[2].Text = System.DateTime.Now.ToLongTimeString();
						}));

						// The key comes from the hidden sub item, so the grid row is found by key
						// wherever it now sits.
						SourceGrid2.RowInfo gri = FindGridItem(Convert.ToInt32(lviThis.SubItems[4].Text));
						if (gri == null)
						{
							lvwQueue.Invoke(new MethodInvoker(delegate {
								lviThis.Status = KeyListItem.ScriptStatus.Error;
								lviThis.ImageIndex = (int)ExecutionImageEnum.ERROR;
							}));
							strMessage = "Error Occurred: \n\t";
							strMessage += "The link between the item in the queue and the grid has been broken.";
							AppendToResults(strMessage, true, Color.Red);
							continue;
						}
					
						// User id and password are read from the grid when the item starts, so
						// edits made before then apply.
						strUser = gri.Cells.GetValue(3).ToString();
						strPassword = (grdScripts[gri.Index, 4].Value).ToString();
						strScript = gri.Cells.GetValue(1).ToString();
						// The directory cell already ends with a backslash.
						strScriptFile = gri.Cells.GetValue(2).ToString() + strScript;
						
						// The whole file is read before any connection is made; any read failure
						// marks the item Error and moves on.
						try
						{
							objSR = new StreamReader(strScriptFile);
							strScriptText = objSR.ReadToEnd();
							objSR.Close();
						}
						catch
						{
							lvwQueue.Invoke(new MethodInvoker(delegate {
								lviThis.Status = KeyListItem.ScriptStatus.Error;
								lviThis.ImageIndex = (int)ExecutionImageEnum.ERROR;
							}));
							strMessage = "Error Occurred: \n\t";
							strMessage += "The script could not be loaded from the specified location.";
							AppendToResults(strMessage, true, Color.Red);
							continue;
						}
                        // A script with no checked columns ends as SUCCESS, not with the result
                        // of the script before it.
                        eerResult = ExecutionResultsEnum.SUCCESS;
                        // Columns run left to right; the first result other than SUCCESS ends this
                        // script's columns. Example: checked columns 5 and 7 with 5 failing means
                        // column 7 is never run.
                        for(int intColumn=KEY_INDEX+1; intColumn<grdScripts.ColumnsCount; intColumn++)
						{
							//Break out of the system if stopping execution
							if (Execution == StatusEnum.STOPPING)
							{
								AppendToResults("Execution stopped by user.", true, Color.Brown);
								eerResult = ExecutionResultsEnum.WARNING;
								break;
							}
							
							// Unchecked columns are skipped; the check box Value converts to
							// false.
							if (Convert.ToBoolean(grdScripts[gri.Index, intColumn].Value))
							{
								strDatabase = grdScripts[1, intColumn].ServerDB;
								strServer = grdScripts[0, intColumn].ServerDB;

								eerResult = Execute(strScript, strScriptText, strServer, strDatabase, strUser, strPassword);

								if (eerResult != ExecutionResultsEnum.SUCCESS)
								{
									break;
								}
							}
						}
					
						lvwQueue.Invoke(new MethodInvoker(delegate {
							switch(eerResult)
							{
								case ExecutionResultsEnum.SUCCESS:
									lviThis.SubItems[3].Text = System.DateTime.Now.ToLongTimeString();
									lviThis.Status = KeyListItem.ScriptStatus.Complete;
									lviThis.ImageIndex = (int)ExecutionImageEnum.COMPLETE;
									break;
								case ExecutionResultsEnum.WARNING:
									lviThis.Status = KeyListItem.ScriptStatus.Warning;
									lviThis.ImageIndex = (int)ExecutionImageEnum.WARNING;
									break;
								case ExecutionResultsEnum.ERROR:
									lviThis.Status = KeyListItem.ScriptStatus.Error;
									lviThis.ImageIndex = (int)ExecutionImageEnum.ERROR;
									break;
							}
						}));

						// With StopOnError, a script that ended with a warning or an error ends
						// the whole run; otherwise the next Ready item runs.
						if (eerResult != ExecutionResultsEnum.SUCCESS && mclsDefault.StopOnError)
						{
							break;
						}
					}
				}
			}
			// Returning to READY lets the timer switch itself off on its next tick.
			Execution = StatusEnum.READY;
			// On the window's thread too, as SetControls reads the queue list.
			Invoke(new MethodInvoker(SetControls));
		}
		
		/// <summary>
		/// Opens a new SQL-DMO connection for one server.database, sends the whole script text as
		/// one ExecuteImmediate call and closes the connection on both the success and the failure
		/// path.
		/// </summary>
		private ExecutionResultsEnum Execute(string vstrScript, string vstrCommand, string vstrServer, string vstrDatabase, string vstrUser, string vstrPassword)
		{
			SQLDMO.SQLServer objSql = new SQLDMO.SQLServerClass();
			
			string strMessage, strError;

			try
			{
				AppendToResults("Connecting to server: " + vstrServer + ".", true, Color.Black);
			
				// Windows authentication switches to a secure login; user id and password are
				// passed either way.
				objSql.LoginSecure = mclsDefault.Authentication == Options.SQLAuthenticationEnum.WindowsNT;
				objSql.Connect(vstrServer, vstrUser, vstrPassword);

				AppendToResults("Connecting to database: " + vstrDatabase + ".", true, Color.Black);
				// Cast to Database2 to reach ExecuteImmediate.
				SQLDMO.Database2 objDB = (SQLDMO.Database2)objSql.Databases.Item(vstrDatabase, null);
				
				AppendToResults("Executing " + vstrScript, true, Color.Black);
				objDB.ExecuteImmediate(vstrCommand, SQLDMO.SQLDMO_EXEC_TYPE.SQLDMOExec_ContinueOnError, 0);
				AppendToResults("The command(s) completed successfully.\n", true, Color.Black);
			}
			catch(COMException objException)
			{
				// Only COMException is turned into ERROR; the message's line breaks get a tab so
				// they indent under "Error Occurred:".
				strMessage = "Error Occurred: \n\t";
				strError = objException.Message.Replace("\n", "\n\t");
				AppendToResults(strMessage + strError + "\n", true, Color.Red);
				objSql.Close();
				return(ExecutionResultsEnum.ERROR);
			}
		
			objSql.Close();
			return ExecutionResultsEnum.SUCCESS;
		}

		/// <summary>
		/// Sets STOPPING so the worker's loops exit, then aborts the worker thread if one was ever
		/// started. An aborted worker does not end its run, so here the item it was running ends
		/// stopped (Warning), as one that sees STOPPING does, and the window is ready again.
		/// </summary>
		private void StopExecution(Object sender, EventArgs e)
		{
			Execution = StatusEnum.STOPPING;
			SetControls();
			if (thrdExecute != null)
			{
				thrdExecute.Abort();
			}

			AppendToResults("Execution Aborted... ", true, Color.Black);
			// Items the aborted worker left in Executing are marked Warning here, as the worker
			// would have done.
			foreach (KeyListItem lviThis in lvwQueue.Items)
			{
				if (lviThis.Status == KeyListItem.ScriptStatus.Executing)
				{
					lviThis.Status = KeyListItem.ScriptStatus.Warning;
					lviThis.ImageIndex = (int)ExecutionImageEnum.WARNING;
				}
			}
			Execution = StatusEnum.READY;
			SetControls();
		}
		/// <summary>
		/// Starts a new worker for each run; StopExecution aborts the last one started.
		/// </summary>
		private void StartExecutionThread()
		{
			thrdExecute = new Thread(new ThreadStart(ExecuteScripts));
			thrdExecute.Start();
		}

		/// <summary>
		/// Returns the first queue item whose hidden key text equals vintKey, or null.
		/// </summary>
		private KeyListItem FindQueueItem(int vintKey)
		{
			for (int intIdx=0; intIdx<lvwQueue.Items.Count; intIdx++)
			{
				KeyListItem lviThis = (KeyListItem)lvwQueue.Items[intIdx];
				if (Convert.ToInt32(lviThis.SubItems[4].Text) == vintKey)
				{
					return(lviThis);
				}
			}
			return(null);
		}

		/// <summary>
		/// Scans body rows only and returns the first with the given key, or null when that row has
		/// been removed.
		/// </summary>
		private SourceGrid2.RowInfo FindGridItem(int vintKey)
		{
			for (int intIdx=grdScripts.FixedRows; intIdx<grdScripts.RowsCount; intIdx++)
			{
				SourceGrid2.RowInfo gri = grdScripts.Rows[intIdx];
				if (gri.Key == vintKey)
				{
					return(gri);
				}
			}
			return(null);
		}

		/// <summary>
		/// Moves the focused body row down one place unless it is the last row; header rows are
		/// never moved.
		/// </summary>
		private void MoveScriptDown()
		{
			if(grdScripts.Selection.FocusRow != null && grdScripts.Selection.FocusRow.Index >= grdScripts.FixedRows && grdScripts.Selection.FocusRow.Index < grdScripts.RowsCount-1)
			{
				int intRow = grdScripts.Selection.FocusRow.Index;
				grdScripts.Rows.Move(intRow, intRow+1);
				grdScripts.Rows[intRow+1].Focus();
				PlanModified();
			}
		}

		/// <summary>
		/// Moves the focused body row up one place unless it is the first body row, so it never
		/// enters the header rows.
		/// </summary>
		private void MoveScriptUp()
		{	if(grdScripts.Selection.FocusRow != null && grdScripts.Selection.FocusRow.Index > grdScripts.FixedRows)
			{
				int intRow = grdScripts.Selection.FocusRow.Index;
				grdScripts.Rows.Move(intRow, intRow-1);
				grdScripts.Rows[intRow-1].Focus();
				PlanModified();
			}
		}
	
		/// <summary>
		/// Moves the focused queue item up by removing it and inserting the same item one place
		/// higher; queue order is the order ExecuteScripts finds Ready items.
		/// </summary>
		private void MoveQueueItemUp()
		{
			KeyListItem lviSelected = (KeyListItem)lvwQueue.FocusedItem;
			int intIndex = lvwQueue.FocusedItem.Index;
			if(intIndex > 0)
			{
				lvwQueue.Items[intIndex].Remove();
				lvwQueue.Items.Insert(intIndex-1, lviSelected);
				lvwQueue.Items[intIndex-1].Focused = true;
			}
		}

		/// <summary>
		/// Moves the focused queue item down one place unless it is last.
		/// </summary>
		private void MoveQueueItemDown()
		{
			KeyListItem lviSelected = (KeyListItem)lvwQueue.FocusedItem;
			int intIndex = lvwQueue.FocusedItem.Index;
			if(intIndex < lvwQueue.Items.Count-1)
			{
				lvwQueue.Items[intIndex].Remove();
				lvwQueue.Items.Insert(intIndex+1, lviSelected);
				lvwQueue.Items[intIndex+1].Focused = true;
			}
		}

		private void ClearViewer()
		{
			rtxScript.Clear();
			lblScriptHeader.Text = "Script Viewer";
		}

		/// <summary>
		/// Shows the focused row's script file in the Scripts tab, with its last write time in the
		/// header, or a not-found header if the file cannot be loaded.
		/// </summary>
		private void LoadScript()
		{
			if (grdScripts.FocusCell == null)
			{
				return;
			}
			int intRow;
			string strScript;
			string strDirectory;

			intRow = grdScripts.FocusCell.Row;
			strScript = grdScripts[intRow, 1].DisplayText;
			strDirectory = grdScripts[intRow, 2].DisplayText;

			try
			{
				rtxScript.LoadFile(strDirectory + strScript, RichTextBoxStreamType.PlainText);
				lblScriptHeader.Text = strScript + " - Last Modified - " + 
				System.IO.File.GetLastWriteTime(strDirectory + strScript).ToString();
			}
			catch
			{
				rtxScript.Clear();
				lblScriptHeader.Text = strScript + " - *** FILE NOT FOUND ***";
			}
		}
		
		/// <summary>
		/// Appends one line to the results box in the given colour, optionally prefixed with the
		/// current date and time, after removing the bracketed driver tags that appear in error
		/// text.
		/// </summary>
		private void AppendToResults(string strResult, bool blnShowTime, Color clrForeColor)
		{
			// ExecuteScripts calls this from its worker thread. Under Mono a results box that
			// scrolls from another thread waits forever on the display, so the line is added on
			// the window's own thread.
			if (rtxResult.InvokeRequired)
			{
				rtxResult.Invoke(new Action<string, bool, Color>(AppendToResults), strResult, blnShowTime, clrForeColor);
				return;
			}

			//Remove common SQL error strings so they do not display.
			strResult = strResult.Replace("[Microsoft]", "");
			strResult = strResult.Replace("[ODBC SQL Server Driver]", "");
			strResult = strResult.Replace("[SQL Server]", "");
			strResult = strResult.Replace("[SQL-DMO]", "");
			
			if (blnShowTime) 
			{
				strResult = DateTime.Now.ToString() + " - " + strResult;
			}
			// Moving the caret to the end first makes SelectionColor apply to the text appended
			// next.
			rtxResult.SelectionStart = rtxResult.TextLength;
			rtxResult.SelectionColor = clrForeColor;
			rtxResult.AppendText(strResult + "\n");
		}
		
		/// <summary>
		/// Offers to save a changed plan (cancel stops here) and changed results, then rebuilds the
		/// grid from every server and database the user has, and clears the queue, results and
		/// viewer.
		/// </summary>
		private void NewExecutionPlan(Object sender, EventArgs e)
		{
			if (mblnDirty)
			{
				if (!SaveChangedPlanPrompt())
				{
					return;
				}
			}
			
			if (mblnDirtyResults)
			{
				SaveResultsPrompt();
			}

			// Restore all servers to visible before new grid creation in case 
			// all servers were hidden while editing a previous execution plan
			mclsServers.RestoreUserSettings();

			InitializeGrid();
            LoadServers();
			SetWindowTitle("");
			// The queue is cleared because its keys would not match rows of the new grid.
			lvwQueue.Items.Clear();
			rtxResult.Clear();
			mblnDirtyResults = false;
			ClearViewer();
			mblnDirty = false;
		}

		/// <summary>
		/// Asks to save first, as NewExecutionPlan does; cancelling either prompt or the file
		/// dialog leaves the current plan untouched.
		/// </summary>
		private void OpenExecutionPlan(Object sender, EventArgs e)
		{		
			if (mblnDirty)
			{
				if (!SaveChangedPlanPrompt())
				{
					return;
				}
			}
			
			if (mblnDirtyResults)
			{
				SaveResultsPrompt();
			}

			dlgOpenFile = new OpenFileDialog();

			dlgOpenFile.Filter = "Execution Plan (*.XPL)|*.XPL|All Files (*.*)|*.*";
			dlgOpenFile.FilterIndex = 1;
			dlgOpenFile.Multiselect = false;
			
			DialogResult result = dlgOpenFile.ShowDialog();

			if (result == DialogResult.Cancel)
			{
				return;
			}
			
			rtxResult.Clear();
			mblnDirtyResults = false;

			string strPlan = dlgOpenFile.FileName;
			OpenPlan(strPlan);
		}

		/// <summary>
		/// Loads a plan: rebuilds the server list and grid columns from the file, then adds one row
		/// per Script element, capped at TRIAL_SCRIPT_MAX rows when unlicensed. The queue and
		/// viewer are cleared and the plan goes to the top of the recent list.
		/// </summary>
		private void OpenPlan(String vstrPlan)
		{
            XmlNodeList objNodes;
			XmlDocument objXMLDoc;
			string strScript, strDirectory, strMessage, strUser, strPassword;
            bool blnChecked;
			int intRow = 0;

            if (!VerifyExecutionPlan(vstrPlan))
            {
                return;
            }

            mclsServers.BuildServerArray(vstrPlan);
            InitializeGrid();
            LoadServers();
			
			objXMLDoc = new XmlDocument();
			// With no resolver, the loader fetches no external DTDs or entities referenced by the
			// plan file.
			objXMLDoc.XmlResolver = null;
			objXMLDoc.Load(vstrPlan);
			objNodes = objXMLDoc.SelectNodes("//Script");
						
			foreach (XmlNode xndScript in objNodes)
			{
				// intRow counts scripts read so far; with the limit of 5, the sixth Script element
				// shows the message and stops.
				if (!mblnRegistered && intRow >= TRIAL_SCRIPT_MAX)
				{
					strMessage = TRIAL_HEADER;
					strMessage += "You are limited to only " + TRIAL_SCRIPT_MAX + " scripts within an execution plan.";
					strMessage += TRIAL_FOOTER;
					MessageBox.Show(strMessage, APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					break;
				}
				intRow++;

				//Insert a new row and assign the name and directory columns.
				int intNewRow = grdScripts.RowsCount;
				grdScripts.Rows.Insert(intNewRow);
				grdScripts.Rows[intNewRow].Key = RowKeyIndex;
				
				//Build the scripts grid on the fly
				grdScripts[intNewRow, 0] = new SourceGrid2.Cells.Real.RowHeaderIndex();
				grdScripts[intNewRow, 0].VisualModel = rowHeader;
				grdScripts[intNewRow, 0].Behaviors.Add(EventBehaviorModel);
				grdScripts[intNewRow, 0].Behaviors.Add(CellEditModel);

				// A Script element lacking Name, Directory, User, Password or Databases makes
				// SelectSingleNode return null and the read throws.
				strScript = xndScript.SelectSingleNode("Name").InnerText;
				grdScripts[intNewRow, 1] = new SourceGrid2.Cells.Real.Cell(strScript, typeof(string));
				grdScripts[intNewRow, 1].DataModel = baseData;
				grdScripts[intNewRow, 1].VisualModel = rowAlternate;
				grdScripts[intNewRow, 1].Behaviors.Add(EventBehaviorModel);
				grdScripts[intNewRow, 1].Behaviors.Add(CellEditModel);

				strDirectory = xndScript.SelectSingleNode("Directory").InnerText;
				grdScripts[intNewRow, 2] = new SourceGrid2.Cells.Real.Cell(strDirectory, typeof(string));
				grdScripts[intNewRow, 2].DataModel = baseData;
				grdScripts[intNewRow, 2].VisualModel = rowAlternate;
				grdScripts[intNewRow, 2].Behaviors.Add(EventBehaviorModel);
				grdScripts[intNewRow, 2].Behaviors.Add(CellEditModel);

				
				strUser = xndScript.SelectSingleNode("User").InnerText;
				grdScripts[intNewRow, 3] = new SourceGrid2.Cells.Real.Cell(strUser, typeof(string));
				grdScripts[intNewRow, 3].DataModel = baseData;
				grdScripts[intNewRow, 3].VisualModel = rowAltCenter;
				grdScripts[intNewRow, 3].Behaviors.Add(EventBehaviorModel);
				grdScripts[intNewRow, 3].Behaviors.Add(CellEditModel);
				
				// The password is stored encrypted in the plan and decrypted here; BuildPlanXML
				// encrypts it the same way on save.
				strPassword = mclsEncrypt.Decrypt(xndScript.SelectSingleNode("Password").InnerText);
				grdScripts[intNewRow, 4] = new SourceGrid2.Cells.Real.PasswordCell(strPassword);
				grdScripts[intNewRow, 4].VisualModel = rowAltCenter;
				grdScripts[intNewRow, 4].Behaviors.Add(EventBehaviorModel);
				grdScripts[intNewRow, 4].Behaviors.Add(CellEditModel);
				
				// Matching is by position: the intStep-th child of Databases sets the intStep-th
				// check box column. Example: column 7 reads child 2. The Name text of each child
				// is not read.
				for(int intColumn=KEY_INDEX+1, intStep=0; intColumn<grdScripts.ColumnsCount; intColumn++, intStep++)
				{
					blnChecked = Convert.ToBoolean(xndScript.SelectSingleNode("Databases").ChildNodes[intStep].Attributes["checked"].Value);
					grdScripts[intNewRow, intColumn] = new SourceGrid2.Cells.Real.CheckBox("", blnChecked, EventBehaviorModel);
					grdScripts[intNewRow, intColumn].VisualModel = rowAltCheck;
					grdScripts[intNewRow, intColumn].Behaviors.Add(CheckBehaviorModel);
					grdScripts[intNewRow, intColumn].Behaviors.Add(CellEditModel);
				}
			}

			SetControls();
			SetWindowTitle(vstrPlan);
			AddToRecentPlanList(vstrPlan);
			lvwQueue.Items.Clear();
			ClearViewer();
			// Cleared last, because building the rows raised RowsAdded and marked the plan
			// modified.
			mblnDirty = false;
		}

		/// <summary>
		/// Marks the plan modified and adds one "*" to the window caption; SetWindowTitle rewrites
		/// the caption without it.
		/// </summary>
		private void PlanModified()
		{
			mblnDirty = true;

			if (!(this.Text).EndsWith("*"))
			{
				this.Text += "*";
			}
		}

		/// <summary>
		/// Saves to the current path when that file exists; a new plan ("Untitled") or a moved file
		/// goes to Save As.
		/// </summary>
		private void SaveExecutionPlan(Object sender, EventArgs e)
		{
			if (File.Exists(mstrPlan))
			{
				SavePlan(mstrPlan);
				return;
			}
			SaveExecutionPlanAs(this, null);
		}
		
		/// <summary>
		/// The dialog starts from the current plan's folder and name; cancelling leaves the plan
		/// unsaved and mblnDirty set.
		/// </summary>
		private void SaveExecutionPlanAs(Object sender, EventArgs e)
		{
			dlgSaveFile = new SaveFileDialog();

			dlgSaveFile.AddExtension = true;
			dlgSaveFile.CheckPathExists = true;
			dlgSaveFile.DefaultExt = "xpl";
			dlgSaveFile.FileName = Path.GetFileName(mstrPlan);
			dlgSaveFile.InitialDirectory = Path.GetDirectoryName(mstrPlan);
			dlgSaveFile.Filter = "Execution Plan (*.XPL)|*.xpl|All Files (*.*)|*.*";
			dlgSaveFile.FilterIndex = 1;
			dlgSaveFile.OverwritePrompt = true;

			DialogResult result = dlgSaveFile.ShowDialog();

			if (result == DialogResult.Cancel)
			{
				return;
			}

			string strPlan = dlgSaveFile.FileName;
			SavePlan(strPlan);
		}

		/// <summary>
		/// The title, recent list and dirty flag change only when the XML was written.
		/// </summary>
		private void SavePlan(String vstrPlan)
		{
			if (!BuildPlanXML(vstrPlan))
			{
				return;
			}

			SetWindowTitle(vstrPlan);
			AddToRecentPlanList(vstrPlan);
			mblnDirty = false;
		}

		/// <summary>
		/// Writes the grid to vstrPlan as XML: a Servers list with one Server per row-0 span and a
		/// Name per database, and a Scripts list with one Script per body row. Print also calls
		/// this for a temporary file. Returns false only when writing is refused as unauthorized.
		/// </summary>
		private bool BuildPlanXML(string vstrPlan)
		{
			XmlDocument objXMLDoc = new XmlDocument();
			XmlNode objNode;
			XmlElement objElement, objElementPlan, objElementServers, objElementScripts;
			int intColumn;
			int intCols;

			string strMachine, strDescription, strScript;


			XmlDeclaration xmldecl;
			xmldecl = objXMLDoc.CreateXmlDeclaration("1.0","ASCII",null);
			
			//Create root element ("Plan")
			objElementPlan = objXMLDoc.CreateElement("Plan");
			objElementPlan.SetAttribute("name", mstrPlan);
			objXMLDoc.AppendChild(objElementPlan);
			objXMLDoc.InsertBefore(xmldecl, objElementPlan);
			
			//Create Servers list
			objElementServers = objXMLDoc.CreateElement("Servers");
			objNode = objXMLDoc.DocumentElement;
			objNode.AppendChild(objElementServers);

			//Loop through the fixed columns
			//Master Loop
			for(intColumn=KEY_INDEX+1; intColumn<grdScripts.ColumnsCount; intColumn++)
			{
				//Create Server element
				objNode = objElementServers;
				// One Server element per span, using the bare name and description kept on the
				// header cell.
				objElement = objXMLDoc.CreateElement("Server");
				strMachine = grdScripts[0, intColumn].ServerDB;
				strDescription = grdScripts[0, intColumn].Description;
				objElement.SetAttribute("machine", strMachine);
				objElement.SetAttribute("description", strDescription);
				objElement.SetAttribute("visible", Convert.ToString(true));
				objNode.AppendChild(objElement);

				//Create Database element
				objNode = objElement;
				objElement = objXMLDoc.CreateElement("Database");
				objNode.AppendChild(objElement);

				//Create Name elements
				objNode = objElement;
				// One database Name per column in the span.
				for (intCols=0; intCols<grdScripts[0, intColumn].ColumnSpan; intCols++)
				{
					objElement = objXMLDoc.CreateElement("Name");
					objElement.InnerText = grdScripts[1, intColumn + intCols].DisplayText;
					objElement.SetAttribute("visible", Convert.ToString(true));
					objNode.AppendChild(objElement);
				}
				// Skips the rest of the span. Example: span 2 at column 5 leaves intCols at 2, so
				// intColumn becomes 6 and the loop's increment moves to 7, the next server.
				intColumn = intColumn + (intCols - 1);
			}

			//Create Scripts list
            objElementScripts = objXMLDoc.CreateElement("Scripts");
			objNode = objXMLDoc.DocumentElement;
			objNode.AppendChild(objElementScripts);


			//Loop through the unfixed rows
			for(int intRow=grdScripts.FixedRows;intRow<grdScripts.RowsCount;intRow++)
			{
				//Create the Script element
                objNode = objElementScripts;
				objElement = objXMLDoc.CreateElement("Script");
				objNode.AppendChild(objElement);					

				//Create the Script Name element
				objNode = objElement;
				objElement = objXMLDoc.CreateElement("Name");
				strScript = grdScripts[intRow,1].DisplayText;
				objElement.InnerText = strScript;
				objNode.AppendChild(objElement);

				//Create the Directory element
				objElement = objXMLDoc.CreateElement("Directory");
				objElement.InnerText = grdScripts[intRow,2].DisplayText;
				objNode.AppendChild(objElement);

				//Create the User element
				objElement = objXMLDoc.CreateElement("User");
				objElement.InnerText = grdScripts[intRow,3].DisplayText;
				objNode.AppendChild(objElement);

				//Create the Password element
				objElement = objXMLDoc.CreateElement("Password");
				objElement.InnerText = mclsEncrypt.Encrypt((string)grdScripts[intRow,4].Value);
				objNode.AppendChild(objElement);

				//Create the databases element
				objElement = objXMLDoc.CreateElement("Databases");
				objNode.AppendChild(objElement);

				//Use the current databases element as the new source node:
				objNode = objElement;
			
				//Need to go back up the tree and process each "Server.Database" column
				intColumn=KEY_INDEX+1;
				// One Name child per check box column in grid order; OpenPlan relies on this
				// order.
				for(;intColumn<grdScripts.ColumnsCount;intColumn++)
				{
					//Store the value in the database's "checked" attribute
					objElement = objXMLDoc.CreateElement("Name");
					// The text joins the row-0 and row-1 display texts, so it includes any server
					// description.
					objElement.InnerText = grdScripts[0,intColumn].DisplayText + "." + grdScripts[1,intColumn].DisplayText;
					objElement.SetAttribute("checked", grdScripts[intRow,intColumn].Value.ToString());
					objNode.AppendChild(objElement);
				}
			}

			// Only UnauthorizedAccessException is caught; it shows a read-only message and returns
			// false.
			try
			{
				objXMLDoc.Save(vstrPlan);
				return true;
			}
			catch(System.UnauthorizedAccessException)
			{
				MessageBox.Show("The execution plan is marked as Read Only.\nPlease specify a different plan.", APP_TITLE);
				return false;
			}

		}
		
		/// <summary>
		/// Returns true when the caller may go on: after No, or after Yes when the save succeeded.
		/// Cancel returns false.
		/// </summary>
		private bool SaveChangedPlanPrompt()
		{
			string strPlanTitle, strMessage;
			DialogResult result;
			bool blnSaveChanges = true;
			
			strPlanTitle = Path.GetFileName(mstrPlan);
			
			strMessage = "The execution plan " + strPlanTitle + " has changed.\n";
			strMessage += "Do you want to save the changes?";
			
			result = MessageBox.Show(strMessage, APP_TITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

			switch(result)
			{
				case DialogResult.Yes:
					// A plan left unsaved (Save As cancelled, or the file read-only) stops the
					// caller as Cancel does.
					SaveExecutionPlan(this, null);
					blnSaveChanges = !mblnDirty;
					break;
				
				case DialogResult.No:
					blnSaveChanges = true;
					break;

				case DialogResult.Cancel:
					blnSaveChanges = false;
					break;
			}
			return blnSaveChanges;
		}

		/// <summary>
		/// Empty input becomes "Untitled"; the caption is rewritten without PlanModified's "*".
		/// </summary>
		private void SetWindowTitle(String vstrPlan)
		{
			if (vstrPlan.Length == 0)
			{
				vstrPlan = "Untitled";
			}
			this.Text = APP_TITLE + " - " + vstrPlan;
			mstrPlan = vstrPlan;
		}

		/// <summary>
		/// Shows a message and returns false when the plan file is gone, e.g. a recent list entry
		/// deleted on disk.
		/// </summary>
		private bool VerifyExecutionPlan(string vstrPlan)
		{
			//Make sure the requested plan exists
			if (!File.Exists(vstrPlan))
			{
				MessageBox.Show("The plan " + vstrPlan + " no longer exists.", APP_TITLE);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes rtxResult.Text, the plain text without its colours, into the chosen file, and
		/// clears the results dirty flag only on success.
		/// </summary>
		private void SaveResults()
		{
			dlgSaveFile = new SaveFileDialog();

			dlgSaveFile.AddExtension = true;
			dlgSaveFile.CheckPathExists = true;
			dlgSaveFile.DefaultExt = "rtf";
			dlgSaveFile.Filter = "Rich Text File (*.RTF)|*.rtf|All Files (*.*)|*.*";
			dlgSaveFile.FilterIndex = 1;
			dlgSaveFile.OverwritePrompt = true;

			string strFile;
			DialogResult result = dlgSaveFile.ShowDialog();

			if (result == DialogResult.Cancel)
			{
				return;
			}

			strFile = dlgSaveFile.FileName;

			try
			{
				StreamWriter objFile = File.CreateText(strFile);
				objFile.Write(rtxResult.Text);
				objFile.Close();

				mblnDirtyResults = false;
			}
			catch(System.UnauthorizedAccessException)
			{
				MessageBox.Show("The file " + Path.GetFileName(strFile) + " is marked as Read Only.\nPlease specify a different file.", APP_TITLE);
			}
		}

		/// <summary>
		/// Asks once; the results flag is cleared whether they were saved, declined or failed to
		/// save, so the same results are not asked about again.
		/// </summary>
		private void SaveResultsPrompt()
		{
			string strMessage;
			DialogResult result;

			strMessage = "The execution results have changed.\n";
			strMessage += "Do you want to save these changes?";
			
			result = MessageBox.Show(strMessage, APP_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

			switch(result)
			{
				case DialogResult.Yes:
					SaveResults();
					break;

				case DialogResult.No:
					break;
			}
			mblnDirtyResults = false;
		}

		/// <summary>
		/// An empty queue has no context menu at all; otherwise each command depends on the
		/// selection, and Execute also needs no run in progress.
		/// </summary>
		private void SetQueueContextMenu()
		{
			if (lvwQueue.Items.Count == 0)
			{
				lvwQueue.ContextMenu = null;
				return;
			}
				
			lvwQueue.ContextMenu = mnuQueue;

			cmnuQueueDelete.Enabled = lvwQueue.SelectedItems.Count > 0;
			cmnuQueueExecute.Enabled = lvwQueue.SelectedItems.Count > 0 && Execution != StatusEnum.EXECUTING;
			cmnuQueueStatus.Enabled = lvwQueue.SelectedItems.Count > 0;
		}

		/// <summary>
		/// Prepares the server.database context menu for the cell the mouse entered: row 0 enables
		/// the server commands, rows below enable the database and check commands, and the captions
		/// name that column's server and database.
		/// </summary>
		private void SetGridContextMenu(SourceGrid2.PositionEventArgs e)
		{
			string strServer, strDatabase;
			int intColumn, intRow;

			intColumn = e.Position.Column;
			intRow = e.Position.Row;

			cmnuGridEditServer.Enabled = intRow == 0;
			cmnuGridEditDatabase.Enabled = intRow > 0;
			cmnuGridCheckAll.Enabled = (intRow > 0 && grdScripts.RowsCount > grdScripts.FixedRows);
			cmnuGridUncheckAll.Enabled = (intRow > 0 && grdScripts.RowsCount > grdScripts.FixedRows);
			cmnuGridRemoveServer.Enabled = intRow == 0;
			cmnuGridRemoveDatabase.Enabled = intRow > 0;
			
			strServer = grdScripts[0, intColumn].DisplayText;
			strDatabase = grdScripts[1, intColumn].DisplayText;

			cmnuGridRemoveServer.Text = "Remove " + strServer + " from grid";
			cmnuGridRemoveDatabase.Text = "Remove " + strServer + "." + strDatabase + " from grid";
			cmnuGridCheckAll.Text = "Check all scripts for " + strServer + "." + strDatabase;
			cmnuGridUncheckAll.Text =  "Uncheck all scripts for " + strServer + "." + strDatabase;

		} 

		/// <summary>
		/// Enables the fixed-column context menu commands from the grid selection and clipboard.
		/// </summary>
		private void SetGridLeftContextMenu()
		{
			cmnuCut.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			cmnuCopy.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			cmnuPaste.Enabled = mgrdClipBoard != null && mgrdClipBoard.Length != 0;
			
			cmnuDeleteRows.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
			cmnuAddQueue.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
            cmnuEditPassword.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
            cmnuEditUserId.Enabled = grdScripts.Selection.SelectedRows.Length > 0;
		}

		/// <summary>
		/// Inserts a database column right after mintColIndex and widens that server's span by one.
		/// Example: span 2 at column 5 with the mouse on 6 gives new column 7 and span 3. Body rows
		/// get unchecked boxes, then the edit dialog opens for the new column.
		/// </summary>
		private void InsertDatabaseColumn(Object sender, EventArgs e)
		{
			int intHeaderCol;

			int intNewCol = mintColIndex + 1;
			// Reading Column of the row-0 cell at a column gives the first column of the server
			// span that covers it.
			intHeaderCol = grdScripts[0, mintColIndex].Column;
			grdScripts.Columns.Insert(intNewCol);
			grdScripts[0, intHeaderCol].ColumnSpan += 1;
			grdScripts[1, intNewCol] = new SourceGrid2.Cells.Real.Header("NewDatabase");
			grdScripts[1, intNewCol].VisualModel = DatabaseModel;
			grdScripts[1, intNewCol].Behaviors.Add(EventBehaviorModel);
			grdScripts[1, intNewCol].ServerDB = "NewDatabase";
			for(int intRow=grdScripts.FixedRows; intRow<grdScripts.RowsCount; intRow++)
			{
				grdScripts[intRow, intNewCol] = new SourceGrid2.Cells.Real.CheckBox("", false, EventBehaviorModel);
				grdScripts[intRow, intNewCol].VisualModel = rowAltCheck;
				grdScripts[intRow, intNewCol].Behaviors.Add(CheckBehaviorModel);
			}
			mintColIndex = intNewCol;
			EditDatabaseInfo(this, e);
		}

		/// <summary>
		/// Inserts a new server with one database right after the span under the mouse, unless the
		/// trial server cap is reached, then opens the edit dialog for it.
		/// </summary>
		private void InsertServerColumn(Object sender, EventArgs e)
		{
			int intHeaderCol;
			int intNewCol;
			string strMessage;

			if (!mblnRegistered && GetServerCount() >= TRIAL_SERVER_MAX)
			{
				strMessage = TRIAL_HEADER;
				strMessage += "You are limited to only " + TRIAL_SERVER_MAX + " servers within an execution plan.";
				strMessage += TRIAL_FOOTER;
				MessageBox.Show(strMessage, APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			intHeaderCol = grdScripts[0, mintColIndex].Column;
			// Example: a span of 2 starting at column 5 puts the new server at column 7.
			intNewCol = grdScripts[0, intHeaderCol].ColumnSpan + intHeaderCol;
			grdScripts.Columns.Insert(intNewCol);
			grdScripts[0, intNewCol] = new SourceGrid2.Cells.Real.Header("NewServer", TitleModel, EventBehaviorModel);
			grdScripts[0, intNewCol].ServerDB = "NewServer";
			grdScripts[1, intNewCol] = new SourceGrid2.Cells.Real.Header("NewDatabase");
			grdScripts[1, intNewCol].VisualModel = DatabaseModel;
			grdScripts[1, intNewCol].Behaviors.Add(EventBehaviorModel);
			grdScripts[1, intNewCol].ServerDB = "NewDatabase";
			for(int intRow=grdScripts.FixedRows; intRow<grdScripts.RowsCount; intRow++)
			{
				grdScripts[intRow, intNewCol] = new SourceGrid2.Cells.Real.CheckBox("", false, EventBehaviorModel);
				grdScripts[intRow, intNewCol].VisualModel = rowAltCheck;
				grdScripts[intRow, intNewCol].Behaviors.Add(CheckBehaviorModel);
			}
			mintColIndex = intNewCol;
			EditServerInfo(this, e);
		}

		/// <summary>
		/// Counts spans by jumping from each span start by its width. Example: spans of 2 and 1
		/// starting at 5 visit 5 and 7, then 8 ends the loop, giving 2.
		/// </summary>
		private int GetServerCount()
		{
			//Master Loop
			int intServerCount = 0;
			for(int intColumn=KEY_INDEX+1; intColumn<grdScripts.ColumnsCount; intColumn=intColumn+grdScripts[0, intColumn].ColumnSpan)
			{
				intServerCount ++;
			}
			return intServerCount;
		}

		/// <summary>
		/// Removes the database column under the mouse and adjusts its server span. The first
		/// column of a span needs its header rebuilt, because the header cell lives in that column;
		/// a middle or last column only shrinks the span. The last remaining database column of the
		/// grid is never removed.
		/// </summary>
		private void RemoveDatabaseColumn(Object sender, EventArgs e)
		{
		
			try
			{
				int intHeaderCol = grdScripts[0, mintColIndex].Column;
				int intHeaderColSpan = grdScripts[0, intHeaderCol].ColumnSpan;
				//Check to see if this is the start of the server span
				if (intHeaderCol == mintColIndex)
				{
					//Do not release the last database in the grid
					if (grdScripts[0, intHeaderCol].ColumnSpan == 1 && grdScripts.Columns.Count == KEY_INDEX + 2)
					{
						MessageBox.Show("The last database cannot be removed from the grid.", APP_TITLE);
						return;
					}
					string strServer = grdScripts[0, intHeaderCol].ServerDB;
					string strDescription = grdScripts[0, intHeaderCol].Description;
					grdScripts.Columns.Remove(mintColIndex);
					//Make the header the next higher column for the columnspan
					if (intHeaderColSpan > 1)
					{
                        // The header cell left with the removed column, so a new one is made in
                        // the same place with the span reduced by one and the saved name and
                        // description.
                        grdScripts[0, intHeaderCol] = new SourceGrid2.Cells.Real.Header(strServer + (strDescription.Length > 0 ? " - " + strDescription : ""), TitleModel, EventBehaviorModel);
						grdScripts[0, intHeaderCol].ColumnSpan = intHeaderColSpan = intHeaderColSpan - 1;
						grdScripts[0, intHeaderCol].ServerDB = strServer;
						grdScripts[0, intHeaderCol].Description = strDescription;
					}
				}
				else if (mintColIndex > (intHeaderCol) && mintColIndex < (grdScripts[0, intHeaderCol].ColumnSpan + intHeaderCol - 1))
				{
					grdScripts[0, intHeaderCol].ColumnSpan -= 1;
					grdScripts.Columns.Remove(mintColIndex);
				}
				else if (intHeaderCol + grdScripts[0, intHeaderCol].ColumnSpan - 1 == mintColIndex)
				{
					//Do not release the last database in the grid
					if (grdScripts[0, intHeaderCol].ColumnSpan == 1 && grdScripts.Columns.Count == KEY_INDEX + 2)
					{
					MessageBox.Show("The last database cannot be removed from the grid.", APP_TITLE);
						return;
					}

					if (grdScripts[0, intHeaderCol].ColumnSpan > 1)
					{
						grdScripts[0, intHeaderCol].ColumnSpan -= 1;
					}
					grdScripts.Columns.Remove(mintColIndex);
				}
				PlanModified();
			}
			catch
			{
				// Do nothing - we are here because the columnspan for the header is equal to the last column
				// in the column span.  There is almost no way to generate an error because the server removal code
				// with suppress the database removal menu item for server headings and the GridHeaderClick event suppresses
				// the automatic removal of the column heading and other row 0 item automatically removed with a click event
				// because of the row 0 column span hack.  
			}
		}

		/// <summary>
		/// Removes every column of the server span under the mouse, unless only one check box
		/// column is left.
		/// </summary>
		private void RemoveServerColumn(Object sender, EventArgs e)
		{
			try
			{
				if (grdScripts.Columns.Count == KEY_INDEX + 2)
				{
					MessageBox.Show("The last server cannot be removed from the grid.", APP_TITLE);
					return;
				}
				int intHeaderCol = grdScripts[0, mintColIndex].Column;
				int intHeaderColSpan = grdScripts[0, intHeaderCol].ColumnSpan;
				grdScripts.Columns.RemoveRange(intHeaderCol, intHeaderColSpan);
				PlanModified();
			}
			catch
			{
				// Do Nothing
			}
		}
		
		private void cmnuGridCheckAll_Click(object sender, EventArgs e)
		{
			CheckUncheckColumn(true);
		}

		private void cmnuGridUnCheckAll_Click(object sender, EventArgs e)
		{
			CheckUncheckColumn(false);
		}

		/// <summary>
		/// Sets the check box in column mintColIndex on every body row.
		/// </summary>
		private void CheckUncheckColumn(bool vblnChecked)
		{
			for(int intRow=grdScripts.FixedRows; intRow<grdScripts.RowsCount; intRow++)
			{
				grdScripts[intRow, mintColIndex].Value = vblnChecked;
			}
		}

		/// <summary>
		/// Opens the edit dialog for the server under the mouse; OK stores the bare name in
		/// ServerDB and shows "name - description" when a description is given.
		/// </summary>
		private void EditServerInfo(Object sender, EventArgs e)
		{
			EditServerDBForm form = new EditServerDBForm(true, grdScripts[0, mintColIndex].ServerDB, grdScripts[0, mintColIndex].Description);
			DialogResult result = form.ShowDialog(this);

			if (result == DialogResult.OK)
			{
				grdScripts[0, mintColIndex].ServerDB = form.ObjectName;
				grdScripts[0, mintColIndex].Description = form.Description;
                grdScripts[0, mintColIndex].Value = form.ObjectName;
				if (form.Description.Length > 0)
				{
					grdScripts[0, mintColIndex].Value += " - " + form.Description;
				}
			}
		}

		/// <summary>
		/// Edits the database name under the mouse; the new name shows in the header and is what
		/// ExecuteScripts passes as the database.
		/// </summary>
		private void EditDatabaseInfo(Object sender, EventArgs e)
		{
			EditServerDBForm form = new EditServerDBForm(false, grdScripts[1, mintColIndex].ServerDB, grdScripts[1, mintColIndex].Description);
			DialogResult result = form.ShowDialog(this);

			if (result == DialogResult.OK)
			{
				grdScripts[1, mintColIndex].Value = form.ObjectName;
				grdScripts[1, mintColIndex].ServerDB = form.ObjectName;
				grdScripts[1, mintColIndex].Description = form.Description;
			}
		}
		
		/// <summary>
		/// Sets the user id column of every selected row to the one value entered.
		/// </summary>
		private void EditUserId(object sender, EventArgs e)
		{
			string strValue;			
			EditUserPasswordForm form = new EditUserPasswordForm(false);
			DialogResult result = form.ShowDialog(this);
		
			if (result == DialogResult.OK)
			{
				strValue = form.Value;
				SourceGrid2.RowInfo[] astrItems = grdScripts.Selection.SelectedRows;
			
				foreach (SourceGrid2.RowInfo row in astrItems)
				{
					grdScripts[row.Index, 3].Value = strValue;
				}
			}
		}

		/// <summary>
		/// Sets the password column of every selected row to the one value entered.
		/// </summary>
		private void EditPassword(object sender, EventArgs e)
		{
			string strValue;			
			EditUserPasswordForm form = new EditUserPasswordForm(true);
			DialogResult result = form.ShowDialog(this);

			if (result == DialogResult.OK)
			{
				strValue = form.Value;
				SourceGrid2.RowInfo[] astrItems = grdScripts.Selection.SelectedRows;
			
				foreach (SourceGrid2.RowInfo row in astrItems)
				{
					grdScripts[row.Index, 4].Value = strValue;
				}
			}
		}

		/// <summary>
		/// Moves vstrPlan to the top of the four-slot list, dropping the oldest entry when it is
		/// new. Examples: [A,B,C,D] plus E gives [E,A,B,C]; plus B gives [B,A,C,D]; plus D gives
		/// [D,A,B,C].
		/// </summary>
		private void AddToRecentPlanList(String vstrPlan)
		{
			int intIndex = Array.IndexOf(mastrRecentPlans, vstrPlan);

			if (intIndex == 0)
			{
				// Already at the top already of the recent plans list
				return;
			}
			
			if (intIndex < 0)
			{
				// Need to add to array - doesn't exist
				intIndex = mastrRecentPlans.GetUpperBound(0) - 1;
			}
			else
			{
				// Need to fill empty slot in array - due to move
				// to the top of the list.
				for(int intIdx=intIndex; intIdx<mastrRecentPlans.GetUpperBound(0); intIdx++)
				{
					// Closes the gap left by the existing entry. Example: B at 1 in [A,B,C,D]
					// gives [A,C,D,D].
					mastrRecentPlans[intIdx] = mastrRecentPlans[intIdx+1];
				}
			}

			// Now add the new plan to the list
			for(int intIdx=intIndex; intIdx>=0; intIdx--)
			{
				if (intIdx == mastrRecentPlans.GetUpperBound(0))
				{
					// Reached only when the entry was in the last slot; clearing it lets the shift
					// below move slots 0 to 2 down one.
					mastrRecentPlans[intIdx] = null;
				}
				else
				{
					mastrRecentPlans[intIdx+1] = mastrRecentPlans[intIdx];
				}
			}
			
			mastrRecentPlans[0] = vstrPlan;

			BuildRecentPlanMenu();
		}

		/// <summary>
		/// Captions get "&amp;1" to "&amp;4" access keys; empty or null slots are hidden.
		/// </summary>
		private void BuildRecentPlanMenu()
		{
			mnuRecent1.Text = "&1 " + mastrRecentPlans[0];
			mnuRecent2.Text = "&2 " + mastrRecentPlans[1];
			mnuRecent3.Text = "&3 " + mastrRecentPlans[2];
			mnuRecent4.Text = "&4 " + mastrRecentPlans[3];

			mnuRecent1.Visible = mastrRecentPlans[0] != String.Empty && mastrRecentPlans[0] != null;
			mnuRecent2.Visible = mastrRecentPlans[1] != String.Empty && mastrRecentPlans[1] != null;
			mnuRecent3.Visible = mastrRecentPlans[2] != String.Empty && mastrRecentPlans[2] != null;
			mnuRecent4.Visible = mastrRecentPlans[3] != String.Empty && mastrRecentPlans[3] != null;
		}

		/// <summary>
		/// Reads registry values "4" down to "1" and adds each in turn through AddToRecentPlanList. Each
		/// added entry goes to the top of the list, so value "1" ends on top, as it was saved.
		/// </summary>
		private void LoadRecentPlanList()
		{
			string strPlan;
			RegistryKey objRegistry = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY + @"\MRUList");
			
			for (int intIdx=4; intIdx>=1; intIdx--)
			{
				strPlan = (string)objRegistry.GetValue(intIdx.ToString());
				if (strPlan != null)
				{
					AddToRecentPlanList(strPlan);
				}
			}
			objRegistry.Close();

			BuildRecentPlanMenu();
		}

		/// <summary>
		/// Writes each non-null slot to the value named by its position plus one; a null slot
		/// writes nothing, leaving any older value of that number in place.
		/// </summary>
		private void SaveRecentPlanList()
		{
			RegistryKey objRegistry;
			
			for (int intIdx=1; intIdx<=4; intIdx++)
			{
				objRegistry = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY + @"\MRUList");
				if (mastrRecentPlans[intIdx-1] != null)
				{
					objRegistry.SetValue(intIdx.ToString(), mastrRecentPlans[intIdx-1]);
				}
				objRegistry.Close();
			}
		}

		/// <summary>
		/// Starts the editor from the options with the focused row's full script path in quotes as
		/// its argument; a failed start shows a message.
		/// </summary>
		private void EditInBrowser(Object sender, EventArgs e)
		{
			string strPath, strScript, strArgs;
			int intRow;

			System.Diagnostics.Process objProcess = new System.Diagnostics.Process();
			
			intRow = grdScripts.FocusCell.Row;
			strPath = grdScripts[intRow, 2].DisplayText;
			strScript = grdScripts[intRow, 1].DisplayText;
			strArgs = "\"" + strPath + strScript + "\"";
			try
			{
				objProcess.StartInfo.UseShellExecute = true;
				objProcess.StartInfo.FileName = mclsDefault.Editor;
				objProcess.StartInfo.Arguments = strArgs;
				objProcess.Start();
			}
			catch
			{
				MessageBox.Show("Unable to open script using default browser.", APP_TITLE);
			}
		}

		/// <summary>
		/// Writes the grid to a temporary plan file, turns it into an HTML report with Mess.xsl
		/// from the startup folder, and prints it through PrintReport once the print dialog returns
		/// OK. Any failure ends quietly.
		/// </summary>
		private void Print(Object sender, EventArgs e)
		{
            PrintDocument objDoc = new PrintDocument();
			objDoc.PrintPage += new PrintPageEventHandler(this.PrintReport);
			PrintDialog objDlg = new PrintDialog();
			XslCompiledTransform objTrans = new XslCompiledTransform();
			XPathDocument objInput;
			XmlTextWriter objXmlTw = null;

			string strInput = Path.Combine(Path.GetTempPath(),"tmpPlan.xml");
			string strTemp = Path.Combine(Path.GetTempPath(),"tmpPlan.htm");
			string strStyle = Application.StartupPath + @"\Mess.xsl";

			try
			{	
				File.Delete(strInput);
				File.Delete(strTemp);
				
				//Store the grid data in a temporary execution plan
				if (!BuildPlanXML(strInput))
				{
					return;
				}
			
				//Setup the transform for HTML creation
				objTrans.Load(strStyle);
				objInput = new XPathDocument(strInput);
				objXmlTw = new XmlTextWriter(strTemp, System.Text.Encoding.ASCII);
				objXmlTw.Formatting = Formatting.Indented;
				objTrans.Transform(objInput, objXmlTw);
				objXmlTw.Close();

				//Send it to the printer
				objDlg.AllowSomePages = false;
				objDlg.ShowHelp = true;
				// DocumentName carries the HTML path to PrintReport, which loads the report from
				// it.
				objDoc.DocumentName = strTemp;
				objDlg.Document = objDoc;
				if (objDlg.ShowDialog() == DialogResult.OK)
				{
					objDoc.Print();
				}
			}
			catch
			{
				//Lost something, but don't worry about it since this is
				//just to print a simple report
				if (objXmlTw != null)
				{
					objXmlTw.Close();
				}
			}
		}

		// Paging state for PrintReport: the report's lines, read on the first page, and the next
		// line to draw.
		private string[] mastrPrintLines;
		private int mintPrintLine;

		/// <summary>
		/// Draws the HTML report named by the document's DocumentName as plain text: one line per
		/// heading, paragraph or table row, cells separated by tabs, each wrapped between the left
		/// and right margins, as many lines as fit, with more pages until every line is drawn. A line
		/// taller than a page is drawn in parts, as much as fits on each page.
		/// </summary>
		private void PrintReport(Object sender, PrintPageEventArgs e)
		{
			StringFormat objFormat = new StringFormat();
			// Draws in points (the margins are in hundredths of an inch), at one and a half lines:
			// Mono's printer graphics place text in points whatever the unit, and draw it larger.
			e.Graphics.PageUnit = GraphicsUnit.Point;
			// Margins are in hundredths of an inch and a point is 1/72 inch, so 0.72 converts
			// them. Example: a left margin of 100 becomes 72 points.
			RectangleF objBounds = new RectangleF(e.MarginBounds.X * 0.72f, e.MarginBounds.Y * 0.72f, e.MarginBounds.Width * 0.72f, e.MarginBounds.Height * 0.72f);
			float fltY = objBounds.Top;
			float fltHeight;
			int intFitted, intFilled;

			// The report is read only on the first page of a print job; it is reset to null after
			// the last page so the next job reads a new report.
			if (mastrPrintLines == null)
			{
				XmlDocument objHtml = new XmlDocument();
				objHtml.XmlResolver = null;
				objHtml.Load(((PrintDocument)sender).DocumentName);
				XmlNodeList objBlocks = objHtml.SelectNodes("//h1|//h2|//h3|//p|//tr");
				mastrPrintLines = new string[objBlocks.Count];
				for (int intLine = 0; intLine < objBlocks.Count; intLine++)
				{
					// Each child node of a block becomes one cell, so a table row with three cells
					// prints as three tab-separated parts.
					string[] astrCells = new string[objBlocks[intLine].ChildNodes.Count];
					for (int intCell = 0; intCell < astrCells.Length; intCell++)
					{
						astrCells[intCell] = objBlocks[intLine].ChildNodes[intCell].InnerText.Trim();
					}
					mastrPrintLines[intLine] = String.Join("\t", astrCells);
				}
				mintPrintLine = 0;
			}

			// One tab stop at a quarter of the printable width lines up the table columns.
			objFormat.SetTabStops(0, new float[] {objBounds.Width / 4});
			while (mintPrintLine < mastrPrintLines.Length)
			{
				// A line longer than the margins allow wraps onto as many lines as it needs.
				fltHeight = e.Graphics.MeasureString(mastrPrintLines[mintPrintLine], this.Font, (int)objBounds.Width, objFormat).Height * 1.5f;
				// A line that does not fit below the lines already on this page waits for the next
				// page.
				if (fltY + fltHeight > objBounds.Bottom)
				{
					if (fltY > objBounds.Top)
					{
						break;
					}
					// Taller than an empty page: draws what fits and keeps the rest for the next page.
					e.Graphics.MeasureString(mastrPrintLines[mintPrintLine], this.Font, new SizeF(objBounds.Width, objBounds.Height / 1.5f), objFormat, out intFitted, out intFilled);
					e.Graphics.DrawString(mastrPrintLines[mintPrintLine].Substring(0, intFitted), this.Font, Brushes.Black, objBounds, objFormat);
					mastrPrintLines[mintPrintLine] = mastrPrintLines[mintPrintLine].Substring(intFitted);
					break;
				}
				e.Graphics.DrawString(mastrPrintLines[mintPrintLine], this.Font, Brushes.Black, new RectangleF(objBounds.Left, fltY, objBounds.Width, fltHeight), objFormat);
				fltY += fltHeight;
				mintPrintLine++;
			}

			// HasMorePages asks for another PrintPage call, which continues at mintPrintLine.
			e.HasMorePages = mintPrintLine < mastrPrintLines.Length;
			if (!e.HasMorePages)
			{
				mastrPrintLines = null;
			}
		}

		/// <summary>
		/// Returns true only when the license file in the startup folder exists and passes
		/// VerifyLicense; its Company and Contact then fill the registration fields shown in the
		/// About dialog.
		/// </summary>
		private bool CheckRegistration()
		{
			// Default to non-registered
			XmlDocument objDoc;

			if (File.Exists(Application.StartupPath + "\\" + LICENSE_FILE))
			{
				objDoc = new XmlDocument();
				objDoc.XmlResolver = null;
				objDoc.Load(Application.StartupPath + "\\" + LICENSE_FILE);
				if (mclsEncrypt.VerifyLicense(objDoc))
				{
					mstrRegisteredCompany = objDoc.DocumentElement.SelectSingleNode("Company").InnerText;
					mstrRegisteredContact = objDoc.DocumentElement.SelectSingleNode("Contact").InnerText;
					return true;
				}
			}

			mstrRegisteredCompany = "This product is not licensed.";
			mstrRegisteredContact = String.Empty;
			return false;
		}

		/// <summary>
		/// Opens the help file from the startup folder.
		/// </summary>
		private void OpenHelp(Object sender, EventArgs e)
		{
			Help.ShowHelp(this, Application.StartupPath + "\\" + HELP_FILE);
		}
		#endregion

		#region EVENT HANDLERS

		/// <summary>
		/// Initialize runs here, after InitializeComponent and once the window exists.
		/// </summary>
		private void MESSForm_Load(object sender, System.EventArgs e)
		{
			Initialize();
		}

		/// <summary>
		/// The plan prompt can cancel closing. Unless it does, unsaved results are offered for
		/// saving. Options are saved even when closing is cancelled.
		/// </summary>
		private void MESSForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (mblnDirty && !SaveChangedPlanPrompt())
			{
				e.Cancel = true;
			}
			else if (mblnDirtyResults)
			{
				SaveResultsPrompt();
			}
			mclsDefault.SaveOptions();
		}

		/// <summary>
		/// Takes the two header rows out of any selection, so cut, delete, queue and edit commands
		/// only ever see body rows; then shows the focused script and updates the commands.
		/// </summary>
		private void Selection_SelectionChange(object sender, SourceGrid2.SelectionChangeEventArgs e)
		{
			SourceGrid2.Range r = new SourceGrid2.Range(0, 0, 1, grdScripts.ColumnsCount-1);
			if (e.Range.ContainsRow(0) || e.Range.ContainsRow(1))
			{
				grdScripts.Selection.RemoveRange(r);
			}
			
			if (grdScripts.Selection.Count > 0)
			{
				LoadScript();
			}

			SetControls();
		}

		/// <summary>
		/// Each insert advances the key counter, so rows inserted later get new keys, and marks the
		/// plan modified.
		/// </summary>
		private void Rows_RowsAdded(object sender, SourceGrid2.IndexRangeEventArgs e)
		{
			RowKeyIndex++;
			PlanModified();
		}

		private void Rows_RowsRemoved(object sender, SourceGrid2.IndexRangeEventArgs e)
		{
			PlanModified();
		}
		#endregion

		#region MENU EVENT HANDLERS

		//File

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			// Exit follows the same prompts as New and Open; cancelling the plan prompt keeps the
			// window open.
			if (mblnDirty)
			{
				if (!SaveChangedPlanPrompt())
				{
					return;
				}
			}
			
			if (mblnDirtyResults)
			{
				SaveResultsPrompt();
			}
			Application.Exit();
		}
		
		//Recent Plan List

		/// <summary>
		/// Opens a plan from the recent list after the same save prompts as Open, and clears the
		/// results as Open does.
		/// </summary>
		private void OpenRecentPlan(string vstrPlan)
		{
			if (mblnDirty && !SaveChangedPlanPrompt())
			{
				return;
			}
			
			if (mblnDirtyResults)
			{
				SaveResultsPrompt();
			}

			rtxResult.Clear();
			mblnDirtyResults = false;
			OpenPlan(vstrPlan);
		}

		private void mnuRecent1_Click(object sender, System.EventArgs e)
		{
			OpenRecentPlan(mastrRecentPlans[0]);
		}

		private void mnuRecent2_Click(object sender, System.EventArgs e)
		{
			OpenRecentPlan(mastrRecentPlans[1]);
		}

		private void mnuRecent3_Click(object sender, System.EventArgs e)
		{
			OpenRecentPlan(mastrRecentPlans[2]);
		}

		private void mnuRecent4_Click(object sender, System.EventArgs e)
		{
			OpenRecentPlan(mastrRecentPlans[3]);
		}
		
		// Options
		
		private void mnuOptions_Click(object sender, System.EventArgs e)
		{
			// Changes show at once through the property grid handlers hooked in Initialize.
			frmOptions.ShowDialog(this);
		}

		//Tools
		private void mnuSaveResults_Click(object sender, System.EventArgs e)
		{
			SaveResults();
		}

		/// <summary>
		/// The server list is reset to visible before the utilities form opens with it.
		/// </summary>
		private void mnuServerUtilities_Click(object sender, System.EventArgs e)
		{
			// Reset the databases and servers back to visible before launching the server utilities form
			mclsServers.RestoreUserSettings();

			ServerUtilitiesForm sufUtilities = new ServerUtilitiesForm(mclsServers);
			sufUtilities.ShowDialog(this);
		}

		//Help

		private void mnuAboutMESS_Click(object sender, System.EventArgs e)
		{
			// The dialog shows the registered company and contact, or the not-licensed text.
			AboutDialog objDialog = new AboutDialog(RegisteredCompany, RegisteredContact, mblnRegistered);
            objDialog.ShowDialog(this);
		}
		#endregion

		#region SCRIPT CONTEXT EVENT HANDLERS

		private void cmnuInsertRows_Click(object sender, System.EventArgs e)
		{
			OpenFileDialogBox();
		}

		private void cmnuDeleteRows_Click(object sender, System.EventArgs e)
		{
			RemoveGridScript();
		}
		
		private void cmnuAddQueue_Click(object sender, System.EventArgs e)
		{
			AddQueueScript();
		}
		#endregion
		#region QUEUE CONTEXT EVENT HANDLERS
		
		/// <summary>
		/// Runs only the selected queue items. They are reset to Ready before the worker starts,
		/// because ExecuteScripts runs only Ready items; mblnAllItems false limits it to the
		/// selection.
		/// </summary>
		private void cmnuQueueExecute_Click(object sender, System.EventArgs e)
		{
			Execution = StatusEnum.EXECUTING;
			tmrExecution.Enabled = true;
			mblnAllItems = false;
			mdtmExecutionStart = System.DateTime.Now;
			SetControls();
			cmnuQueueStatus_Click(sender, e);
			StartExecutionThread();
		}
		
		private void cmnuQueueDelete_Click(object sender, System.EventArgs e)
		{
			RemoveQueueScript();
		}

		/// <summary>
		/// Resets every selected queue item to Ready with its times cleared, so it can run again.
		/// </summary>
		private void cmnuQueueStatus_Click(object sender, System.EventArgs e)
		{
			for (int intIndex=0; intIndex<lvwQueue.Items.Count; intIndex++)
			{
				KeyListItem lviThis = (KeyListItem)lvwQueue.Items[intIndex];
				if (lviThis.Selected)
				{
					lviThis.Status = KeyListItem.ScriptStatus.Ready;
					lviThis.ImageIndex = (int)ExecutionImageEnum.READY;
					lviThis.SubItems[2].Text = DEFAULT_TIME;
					lviThis.SubItems[3].Text = DEFAULT_TIME;
				}
			}
			SetControls();
		}
		#endregion

		#region CONTEXT MENU IMAGE HANDLERS

		/// <summary>
		/// The server.database menu has no images.
		/// </summary>
		private void mnuGrid_Popup(object sender, EventArgs e)
		{
			mnuimgExtender.ImageList = null;
		}

		private void mnuGridLeft_Popup(object sender, EventArgs e)
		{
			mnuimgExtender.ImageList = imglstGridLeft;
		}

		private void mnuQueue_Popup(object sender, EventArgs e)
		{
			mnuimgExtender.ImageList = imglstToolBar;
		}

		private void mnuMESS_Popup(object sender, EventArgs e)
		{
			mnuimgExtender.ImageList = imglstToolBar;
		}
		#endregion

		#region EDIT EVENT HANDLERS
		/// <summary>
		/// Copies the selected rows' values into a separate grid, so the clipboard keeps them after
		/// the rows are removed from grdScripts, then removes the selected rows. A check box value
		/// that does not convert to a bool is copied as unchecked.
		/// </summary>
		private void cmnuCut_Click(object sender, System.EventArgs e)
		{
			SourceGrid2.Grid grdClipBoard = new SourceGrid2.Grid();
			int intIndex = 0;
		
			mgrdClipBoard = grdScripts.Selection.SelectedRows;

			if (grdClipBoard.RowsCount > 0)
			{
				grdClipBoard.Rows.RemoveRange(0, grdClipBoard.RowsCount);
			}
			
			grdClipBoard.Redim(mgrdClipBoard.Length, grdScripts.ColumnsCount);

			foreach (SourceGrid2.RowInfo row in mgrdClipBoard)
			{
				grdClipBoard.Rows[intIndex].Key = RowKeyIndex;
				grdClipBoard[intIndex, 0] = new SourceGrid2.Cells.Real.Cell("");
				grdClipBoard[intIndex, 1] = new SourceGrid2.Cells.Real.Cell(row.Cells.GetValue(1).ToString(), typeof(string));
				grdClipBoard[intIndex, 2] = new SourceGrid2.Cells.Real.Cell(row.Cells.GetValue(2).ToString(), typeof(string));
				grdClipBoard[intIndex, 3] = new SourceGrid2.Cells.Real.Cell(row.Cells.GetValue(3).ToString(), typeof(string));
				grdClipBoard[intIndex, 4] = new SourceGrid2.Cells.Real.Cell(row.Cells.GetValue(4).ToString(), typeof(string));

				for(int intColumn=KEY_INDEX+1; intColumn<grdScripts.ColumnsCount; intColumn++)
				{
					try
					{
						grdClipBoard[intIndex, intColumn] = new SourceGrid2.Cells.Real.CheckBox("", Convert.ToBoolean(row.Cells.GetValue(intColumn).ToString()), null);
					}
					catch
					{
						grdClipBoard[intIndex, intColumn] = new SourceGrid2.Cells.Real.CheckBox("", false, null);
					}
				}		
				intIndex++;
			}
			// The clipboard rows are taken from the new grid's selection so that they hold copies,
			// not the rows being removed below.
			grdClipBoard.Selection.AddRange(grdClipBoard.CompleteRange);
			mgrdClipBoard = grdClipBoard.Selection.SelectedRows;
			// Bottom-up removal, as in RemoveGridScript.
			for(int intIdx=grdScripts.RowsCount-1; intIdx>=0; intIdx--)
			{
				if (grdScripts.Rows[intIdx].Select)
				{
					grdScripts.Rows.Remove(intIdx);
				}
			}
			SetControls();
		}

		/// <summary>
		/// Copies selected text from the focused rich text box to the system clipboard; otherwise
		/// it keeps the selected grid rows for Paste.
		/// </summary>
		private void cmnuCopy_Click(object sender, System.EventArgs e)
		{
			switch(this.ActiveControl.Name)
			{
				case "rtxScript":
					Clipboard.SetDataObject(rtxScript.SelectedText);
					break;
				case "rtxResult":
					Clipboard.SetDataObject(rtxResult.SelectedText);
					break;
				default:
					mgrdClipBoard = grdScripts.Selection.SelectedRows;
					break;
			}
		}

		/// <summary>
		/// Inserts the clipboard rows at the focused row, or appends them when nothing is selected,
		/// each with a new key. The clipboard is kept, so the same rows can be pasted again.
		/// </summary>
		private void cmnuPaste_Click(object sender, System.EventArgs e)
		{
			int intIndex;

			if (grdScripts.Selection.Count == 0)
			{
				intIndex = grdScripts.RowsCount;
			}
			else
			{
				intIndex = grdScripts.Selection.FocusRow.Index;
			}

			foreach (SourceGrid2.RowInfo row in mgrdClipBoard)
			{
				grdScripts.Rows.Insert(intIndex);
				grdScripts.Rows[intIndex].Key = RowKeyIndex;
				grdScripts[intIndex, 0] = new SourceGrid2.Cells.Real.RowHeaderIndex();
				grdScripts[intIndex, 0].VisualModel = rowHeader;
				grdScripts[intIndex, 0].Behaviors.Add(EventBehaviorModel);
				
				grdScripts[intIndex, 1] = new SourceGrid2.Cells.Real.Cell(row.Cells.GetValue(1).ToString(), typeof(string));
				grdScripts[intIndex, 1].DataModel = baseData;
				grdScripts[intIndex, 1].VisualModel = rowAlternate;
				grdScripts[intIndex, 1].Behaviors.Add(EventBehaviorModel);

				grdScripts[intIndex, 2] = new SourceGrid2.Cells.Real.Cell(row.Cells.GetValue(2).ToString(), typeof(string));
				grdScripts[intIndex, 2].DataModel = baseData;
				grdScripts[intIndex, 2].VisualModel = rowAlternate;
				grdScripts[intIndex, 2].Behaviors.Add(EventBehaviorModel);

				grdScripts[intIndex, 3] = new SourceGrid2.Cells.Real.Cell(row.Cells.GetValue(3).ToString(), typeof(string));
				grdScripts[intIndex, 3].DataModel = baseData;
				grdScripts[intIndex, 3].VisualModel = rowAltCenter;
				grdScripts[intIndex, 3].Behaviors.Add(EventBehaviorModel);

				grdScripts[intIndex, 4] = new SourceGrid2.Cells.Real.PasswordCell(row.Cells.GetValue(4).ToString());
				grdScripts[intIndex, 4].VisualModel = rowAltCenter;
				grdScripts[intIndex, 4].Behaviors.Add(EventBehaviorModel);

				for(int intColumn=KEY_INDEX+1; intColumn<grdScripts.ColumnsCount; intColumn++)
				{
					try
					{
						// The pasted grid may now have different server columns; a value that is
						// missing or does not convert becomes unchecked.
						grdScripts[intIndex, intColumn] = new SourceGrid2.Cells.Real.CheckBox("", Convert.ToBoolean(row.Cells.GetValue(intColumn).ToString()), EventBehaviorModel);
					}
					catch
					{
						grdScripts[intIndex, intColumn] = new SourceGrid2.Cells.Real.CheckBox("", false, EventBehaviorModel);
					}
						grdScripts[intIndex, intColumn].VisualModel = rowAltCheck;
						grdScripts[intIndex, intColumn].Behaviors.Add(CheckBehaviorModel);
				}		
				intIndex++;
			}
			SetControls();
		}
		#endregion
		#region TOOLBAR EVENT HANDLERS

		//Scripts toolbar
		private void tbrMESS_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separator indexes match no case and do nothing.
			switch((ButtonEnum)tbrMESS.Buttons.IndexOf(e.Button))
			{
				case ButtonEnum.NEW_EXECUTION_PLAN:
					//Create a new execution plan
					NewExecutionPlan(tbrNewPlan, null);
					break;
				case ButtonEnum.OPEN_EXECUTION_PLAN:
					//Open an existing execution plan
					OpenExecutionPlan(tbrOpenPlan, null);
					break;
				case ButtonEnum.SAVE_EXECUTION_PLAN:
					//Save the current execution plan
					SaveExecutionPlan(tbrSavePlan, null);
					break;
				case ButtonEnum.SAVE_EXECUTION_PLAN_AS:
					//Save the current execution plan as
					SaveExecutionPlanAs(tbrSavePlanAs, null);
					break;
				case ButtonEnum.CUT_SCRIPTS:
					//Edit of selected scripts
					cmnuCut_Click(tbrCut, null);
					break;
				case ButtonEnum.COPY_SCRIPTS:
					//Edit of selected scripts
					cmnuCopy_Click(mnuCopy, null);
					break;
				case ButtonEnum.PASTE_SCRIPTS:
					//Edit of selected scripts
					cmnuPaste_Click(mnuPaste, null);
					break;
				case ButtonEnum.EDIT_IN_BROWSER:
					//Edit of selected scripts
					EditInBrowser(mnuBrowser, null);
					break;
				case ButtonEnum.MOVE_SCRIPT_UP:
					MoveScriptUp();
					break;
				case ButtonEnum.MOVE_SCRIPT_DOWN:
					MoveScriptDown();
					break;
				case ButtonEnum.ADD_SCRIPTS:
					OpenFileDialogBox();
					break;
				case ButtonEnum.DELETE_SCRIPTS:
					RemoveGridScript();
					break;
			}
		}

		// Queue toolbar

		private void tbrQueue_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Execute runs every Ready item, unlike the queue context menu's Execute, which runs
			// only the selected ones.
			switch((QueueButtonEnum)tbrQueue.Buttons.IndexOf(e.Button))
			{
				case QueueButtonEnum.ADD_QUEUE_SCRIPTS:
					AddQueueScript();
					break;
				case QueueButtonEnum.REMOVE_QUEUE_SCRIPTS:
					RemoveQueueScript();
					break;
				case QueueButtonEnum.EXECUTE_SCRIPTS:
					//Execute marked scripts in the order they are listed
					Execution = StatusEnum.EXECUTING;
					tmrExecution.Enabled = true;
					mblnAllItems = true;
					mdtmExecutionStart = System.DateTime.Now;
					SetControls();
					StartExecutionThread();
					break;
				case QueueButtonEnum.STOP_EXECUTION:
					StopExecution(this, null);
					break;
				case QueueButtonEnum.MOVE_SCRIPT_UP:
					MoveQueueItemUp();
					break;
				case QueueButtonEnum.MOVE_SCRIPT_DOWN:
					MoveQueueItemDown();
					break;
				case QueueButtonEnum.RESET_QUEUE_ITEMS:
					cmnuQueueStatus_Click(tbrReset, null);
					break;
			}
		}
		#endregion

		#region CONTROL EVENT HANDLERS

		/// <summary>
		/// Focuses the grid row linked to the first selected queue item, if that row still exists,
		/// and updates the commands.
		/// </summary>
		private void lvwQueue_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lvwQueue.SelectedItems.Count > 0)
			{
				KeyListItem lviScript = (KeyListItem)lvwQueue.SelectedItems[0];
				SourceGrid2.RowInfo gri = FindGridItem(Convert.ToInt16(lviScript.SubItems[4].Text));
				if (gri != null)
				{
					gri.Focus();
				}
			}
			SetControls();
			SetQueueContextMenu();
		}

		private void pgrdOptions_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			RefreshUserOptions();
		}

		private void pgrdOptions_VisibleChanged(object sender, EventArgs e)
		{
			RefreshUserOptions();
		}

		private void rtxResult_TextChanged(object sender, EventArgs e)
		{
			mblnDirtyResults = true;
		}

		/// <summary>
		/// Records the column under the mouse for the context menu commands; the fixed columns 0 to
		/// 4 get the script menu and the check box columns get the server.database menu.
		/// </summary>
		private void EventBehaviorModel_MouseEnter(object sender, SourceGrid2.PositionEventArgs e)
		{
			mintColIndex = e.Position.Column;
            if (e.Position.Column < KEY_INDEX + 1)
			{
				grdScripts.ContextMenu = mnuGridLeft;
				SetGridLeftContextMenu();
			}
			else 
			{
				//The row changed so we need to change out context menu. 
				grdScripts.ContextMenu = mnuGrid;
				SetGridContextMenu(e);
			}
		}
		
		/// <summary>
		/// Any edited value of a cell with CellEditModel marks the plan modified.
		/// </summary>
		private void CellEdit_ValueChanged(object sender, SourceGrid2.PositionEventArgs e)
		{
			PlanModified();
		}
		#endregion

		#region SHORT CUT EVENT HANDLERS

		/// <summary>
		/// Ctrl+A selects all text in the focused rich text box, all items when the queue has
		/// focus, and all body rows otherwise. If marking grid rows throws, focus moves to the
		/// queue and back to the grid and the method runs again.
		/// </summary>
		private void SelectAll(object sender, System.EventArgs e)
		{
			switch(this.ActiveControl.Name)
			{
				case "rtxResult":
					rtxResult.SelectAll();
					break;
				case "rtxScript":
					rtxScript.SelectAll();
					break;
				case "lvwQueue":
					for(int intIdx=0; intIdx<lvwQueue.Items.Count; intIdx++)
					{
						lvwQueue.Items[intIdx].Selected = true;
					}
					lvwQueue.Select();
					break;
				default:
					try
					{
						for (int intIdx=grdScripts.FixedRows; intIdx<grdScripts.RowsCount; intIdx++)
						{
							grdScripts.Rows[intIdx].Select = true;
						}
					}
					catch
					{
						lvwQueue.Focus();
						grdScripts.Focus();
						SelectAll(this, null);
					}
					break;
				}
		}

		/// <summary>
		/// Ctrl+Shift+A selects every queue item and gives the queue focus; an empty queue is left
		/// alone.
		/// </summary>
		private void SelectAllQueue(object sender, System.EventArgs e)
		{
			if (lvwQueue.Items.Count == 0)
			{
				return;
			}

			for(int intIdx=0; intIdx<lvwQueue.Items.Count; intIdx++)
			{
				lvwQueue.Items[intIdx].Selected = true;
			}
			lvwQueue.Select();
		}
		
		private void AddSelectedToQueue(object sender, System.EventArgs e)
		{
			AddQueueScript();
		}

		private void DeleteSelectedFromQueue(object sender, System.EventArgs e)
		{
			RemoveQueueScript();
		}

		private void InsertScripts(object sender, System.EventArgs e)
		{
			OpenFileDialogBox();
		}

		private void DeleteSelectedFromGrid(object sender, System.EventArgs e)
		{
			RemoveGridScript();
		}
		
		/// <summary>
		/// F5 runs every Ready queue item, the same steps as the queue toolbar's Execute button.
		/// </summary>
		private void ExecuteAllScripts(object sender, System.EventArgs e)
		{
			//Execute all scripts in the queue in the order they are listed
			Execution = StatusEnum.EXECUTING;
			tmrExecution.Enabled = true;
			mblnAllItems = true;
			mdtmExecutionStart = System.DateTime.Now;
			SetControls();
			StartExecutionThread();		}

		/// <summary>
		/// Ctrl+F5 runs only the selected queue items, through the context menu's handler.
		/// </summary>
		private void ExecuteSelected(object sender, System.EventArgs e)
		{
			cmnuQueueExecute_Click(this, null);
		}

		#endregion

		/// <summary>
		/// Gives focus to the box on the clicked tab, so copy and select all act on it.
		/// </summary>
		private void tabMESS_Click(object sender, System.EventArgs e)
		{
			if (tabMESS.SelectedIndex == 0)
			{
				rtxResult.Focus();
			}
			if (tabMESS.SelectedIndex == 1)
			{
				rtxScript.Focus();
			}
		}

        /// <summary>
        /// Runs every 200 ms during a run: shows elapsed time, blinks running queue items, and
        /// switches itself off once the state is READY or STOPPING.
        /// </summary>
        private void tmrExecution_Tick(object sender, System.EventArgs e)
        {
            TimeSpan tsSpan = System.DateTime.Now.Subtract(mdtmExecutionStart);
            // Each part is zero-padded, the colon coming from the format string. Example: 1 h 5
            // min 9 s shows "01:05:09". Only the Hours component is used, so a run past 24 hours
            // starts again at 00.
            sbrTime.Text = tsSpan.Hours.ToString("00:");
            sbrTime.Text += tsSpan.Minutes.ToString("00:");
            sbrTime.Text += tsSpan.Seconds.ToString("00");

            ExecutionImageEnum eieThis;
            KeyListItem lviThis;

            for (int intIndex = 0; intIndex < lvwQueue.Items.Count; intIndex++)
            {
                lviThis = (KeyListItem)lvwQueue.Items[intIndex];
                switch (lviThis.Status)
                {
                    case KeyListItem.ScriptStatus.Executing:
                        // An item just set Executing still shows READY, so its first tick shows
                        // EXECUTING_1; after that the two images alternate.
                        eieThis = (ExecutionImageEnum)lvwQueue.Items[intIndex].ImageIndex;
                        switch (eieThis)
                        {
                            case ExecutionImageEnum.EXECUTING_1:
                                lviThis.ImageIndex = (int)ExecutionImageEnum.EXECUTING_2;
                                break;
                            default:
                                lviThis.ImageIndex = (int)ExecutionImageEnum.EXECUTING_1;
                                break;
                        }
                        break;
                }
            }

            if (Execution == StatusEnum.STOPPING || Execution == StatusEnum.READY)
            {
                tmrExecution.Enabled = false;
            }
        }
	}
}
