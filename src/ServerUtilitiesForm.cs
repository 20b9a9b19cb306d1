/*
 * A dialog for editing a two-level tree of servers and their databases, held in the RDServers
 * object passed to the constructor. LoadTreeView copies the collection into DBNode tree nodes.
 * Edits in the text boxes and the display checkbox then change only the selected node: its fields,
 * its caption and its image index, which also serves as the visible flag. Save & Exit validates
 * the tree, rebuilds the collection from it and saves. Cancel, Import and Default act on the
 * collection instead, and Import and Default then reload the tree.
 */
using System;
using System.Windows.Forms;
using System.IO;
using SQLDMO;

namespace MESS
{
	/// <summary>
	/// Summary description for ServerUtilitiesForm.
	/// </summary>
	public class ServerUtilitiesForm : Form
	{
		#region Constants,Data Members,etc...
		/// <summary>
		/// Indexes into imglstServer. ValidateSettings and tvwServers_AfterSelect read ImageIndex
		/// back as the visible/hidden flag, so changing these values or the image order changes
		/// what counts as displayed.
		/// </summary>
		private const int SERVER_VISIBLE_IMAGE = 0;
		private const int SERVER_HIDDEN_IMAGE = 1;
		private const int DATABASE_VISIBLE_IMAGE = 2;
		private const int DATABASE_HIDDEN_IMAGE = 3;

		private const string APP_TITLE = "MESS";
		private const string SERVER_LABEL = "Server DNS or IP Address:";
		private const string DATABASE_LABEL = "Database name:";

		private TreeView tvwServers;
		private ImageList imglstServer;
		private Label label1;
		private Button cmdAddServer;
		private Button cmdAddDatabase;
		private Button cmdDelete;
		private Button cmdExit;
		private Label label3;
		private TextBox txtName;
		private TextBox txtDescription;
		private CheckBox chkDisplay;
		private System.ComponentModel.IContainer components;
		private Button cmdImport;
		private Button cmdDefault;
		private Button cmdCancel;
		private OpenFileDialog openFileDialog1;
		private Label lblName;
		private CheckBox chkDefault;

		/// <summary>
		/// The form reads this collection only when loading the tree. Tree edits reach it only on
		/// Save &amp; Exit.
		/// </summary>
		private RDServers mclsServers;


		#endregion

		#region Constructor Methods...
		public ServerUtilitiesForm(RDServers rclsServers)
		{			
			InitializeComponent();
			mclsServers=rclsServers;
			// This must follow the assignment above because LoadTreeView reads mclsServers.
			Initialize();
		}
		#endregion

		#region Visual Studio Generated Code...

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ServerUtilitiesForm));
			this.tvwServers = new System.Windows.Forms.TreeView();
			this.imglstServer = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.cmdAddServer = new System.Windows.Forms.Button();
			this.cmdAddDatabase = new System.Windows.Forms.Button();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.cmdExit = new System.Windows.Forms.Button();
			this.lblName = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.chkDisplay = new System.Windows.Forms.CheckBox();
			this.cmdImport = new System.Windows.Forms.Button();
			this.cmdDefault = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.chkDefault = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// tvwServers
			// 
			this.tvwServers.BackColor = System.Drawing.SystemColors.Info;
			this.tvwServers.HideSelection = false;
			this.tvwServers.ImageList = this.imglstServer;
			this.tvwServers.Indent = 20;
			this.tvwServers.ItemHeight = 18;
			this.tvwServers.Location = new System.Drawing.Point(15, 22);
			this.tvwServers.Name = "tvwServers";
			this.tvwServers.SelectedImageIndex = 1;
			this.tvwServers.Size = new System.Drawing.Size(324, 184);
			this.tvwServers.TabIndex = 0;
			this.tvwServers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwServers_AfterSelect);
			// 
			// imglstServer
			// 
			this.imglstServer.ImageSize = new System.Drawing.Size(16, 16);
			this.imglstServer.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstServer.ImageStream")));
			this.imglstServer.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(15, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(296, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Servers && Databases:";
			// 
			// cmdAddServer
			// 
			this.cmdAddServer.Image = ((System.Drawing.Image)(resources.GetObject("cmdAddServer.Image")));
			this.cmdAddServer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cmdAddServer.Location = new System.Drawing.Point(14, 221);
			this.cmdAddServer.Name = "cmdAddServer";
			this.cmdAddServer.Size = new System.Drawing.Size(94, 26);
			this.cmdAddServer.TabIndex = 2;
			this.cmdAddServer.Text = "Add Server";
			this.cmdAddServer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cmdAddServer.Click += new System.EventHandler(this.cmdAddServer_Click);
			// 
			// cmdAddDatabase
			// 
			this.cmdAddDatabase.Image = ((System.Drawing.Image)(resources.GetObject("cmdAddDatabase.Image")));
			this.cmdAddDatabase.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cmdAddDatabase.Location = new System.Drawing.Point(123, 221);
			this.cmdAddDatabase.Name = "cmdAddDatabase";
			this.cmdAddDatabase.Size = new System.Drawing.Size(106, 26);
			this.cmdAddDatabase.TabIndex = 3;
			this.cmdAddDatabase.Text = "Add Database";
			this.cmdAddDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cmdAddDatabase.Click += new System.EventHandler(this.cmdAddDatabase_Click);
			// 
			// cmdDelete
			// 
			this.cmdDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmdDelete.Image")));
			this.cmdDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cmdDelete.Location = new System.Drawing.Point(244, 221);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.Size = new System.Drawing.Size(94, 26);
			this.cmdDelete.TabIndex = 4;
			this.cmdDelete.Text = "Delete";
			this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
			// 
			// cmdExit
			// 
			this.cmdExit.Image = ((System.Drawing.Image)(resources.GetObject("cmdExit.Image")));
			this.cmdExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cmdExit.Location = new System.Drawing.Point(240, 385);
			this.cmdExit.Name = "cmdExit";
			this.cmdExit.Size = new System.Drawing.Size(98, 27);
			this.cmdExit.TabIndex = 5;
			this.cmdExit.Text = "Save && E&xit";
			this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(17, 260);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(139, 15);
			this.lblName.TabIndex = 6;
			this.lblName.Text = "Server or Database Name:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(17, 304);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(139, 15);
			this.label3.TabIndex = 7;
			this.label3.Text = "Description:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(17, 276);
			this.txtName.MaxLength = 20;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(172, 20);
			this.txtName.TabIndex = 8;
			this.txtName.Text = "";
			this.txtName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.UpdateNodeData);
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(17, 320);
			this.txtDescription.MaxLength = 40;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(172, 20);
			this.txtDescription.TabIndex = 9;
			this.txtDescription.Text = "";
			this.txtDescription.KeyUp += new System.Windows.Forms.KeyEventHandler(this.UpdateNodeData);
			// 
			// chkDisplay
			// 
			this.chkDisplay.Checked = true;
			this.chkDisplay.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkDisplay.Location = new System.Drawing.Point(18, 351);
			this.chkDisplay.Name = "chkDisplay";
			this.chkDisplay.Size = new System.Drawing.Size(139, 17);
			this.chkDisplay.TabIndex = 10;
			this.chkDisplay.Text = "Display in grid.";
			this.chkDisplay.CheckedChanged += new System.EventHandler(this.chkDisplay_CheckedChanged);
			// 
			// cmdImport
			// 
			this.cmdImport.Location = new System.Drawing.Point(248, 284);
			this.cmdImport.Name = "cmdImport";
			this.cmdImport.Size = new System.Drawing.Size(88, 25);
			this.cmdImport.TabIndex = 11;
			this.cmdImport.Text = "Import...";
			this.cmdImport.Click += new System.EventHandler(this.ImportUserSettings);
			// 
			// cmdDefault
			// 
			this.cmdDefault.Location = new System.Drawing.Point(248, 320);
			this.cmdDefault.Name = "cmdDefault";
			this.cmdDefault.Size = new System.Drawing.Size(88, 25);
			this.cmdDefault.TabIndex = 12;
			this.cmdDefault.Text = "Default";
			this.cmdDefault.Click += new System.EventHandler(this.cmdDefault_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(144, 385);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(78, 27);
			this.cmdCancel.TabIndex = 13;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// chkDefault
			// 
			this.chkDefault.Location = new System.Drawing.Point(248, 357);
			this.chkDefault.Name = "chkDefault";
			this.chkDefault.Size = new System.Drawing.Size(94, 15);
			this.chkDefault.TabIndex = 14;
			this.chkDefault.Text = "Set as Default";
			this.chkDefault.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ServerUtilitiesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(357, 424);
			this.Controls.Add(this.chkDefault);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdDefault);
			this.Controls.Add(this.cmdImport);
			this.Controls.Add(this.chkDisplay);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.cmdExit);
			this.Controls.Add(this.cmdDelete);
			this.Controls.Add(this.cmdAddDatabase);
			this.Controls.Add(this.cmdAddServer);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tvwServers);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ServerUtilitiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Server Utilities";
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		#region Code...
		private void ImportUserSettings(object sender, System.EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();

			ofd.Filter = "User Options File|*.OPT|All Files (*.*)|*.*";
			// FilterIndex is 1-based, so this preselects the *.OPT filter.
			ofd.FilterIndex = 1 ;
			ofd.Multiselect = false;
			if(ofd.ShowDialog() != DialogResult.Cancel)
			{
				// The collection is refilled from the chosen file, and the tree is rebuilt so it
				// matches.
				mclsServers.BuildServerArray(ofd.FileName);
				LoadTreeView();
			}
		}

		private void Initialize()
		{
			LoadTreeView();
		}

		private void LoadTreeView()
		{	
			// The tree is cleared first, so Nodes[i] below is the node just added for server i.
			tvwServers.Nodes.Clear();
			tvwServers.BeginUpdate();

			string strServerDB;
			string strDescription;
			string strDispValue;
			bool blnVisible;
			DBNode dbNodeServer;
			DBNode dbNodeDatabase;
			
			for (int i=0;i<mclsServers.Count;i++) 
			{	
				strServerDB=mclsServers[i].Name;
				strDescription=mclsServers[i].Description;
				blnVisible=mclsServers[i].Visible;
				strDispValue = strServerDB;
				
				// The stored Description stays untrimmed; only the caption is trimmed. For
				// example, "sql01" with " prod " shows as "sql01 - prod".
				if(strDescription.Length>0)
				{
					strDispValue += " - " + strDescription.Trim();
				}

				tvwServers.Nodes.Add(new DBNode(strDispValue)); 
				dbNodeServer = (DBNode)tvwServers.Nodes[i];	
				dbNodeServer.ServerDB=strServerDB;
				dbNodeServer.Description=strDescription;
				

				if (blnVisible) 
				{
					tvwServers.Nodes[i].ImageIndex = SERVER_VISIBLE_IMAGE;  // visible server
					tvwServers.Nodes[i].SelectedImageIndex = SERVER_VISIBLE_IMAGE;  // visible server
				}
				else 
				{
					tvwServers.Nodes[i].ImageIndex =  SERVER_HIDDEN_IMAGE; // hidden server 
					tvwServers.Nodes[i].SelectedImageIndex =  SERVER_HIDDEN_IMAGE; // hidden server 
				}

				for (int j=0;j<mclsServers[i].Databases.Length;j++) 
				{
					string strDBName=mclsServers[i].Databases[j].Name; 
					bool blnDBVisible=mclsServers[i].Databases[j].Visible;
					tvwServers.Nodes[i].Nodes.Add(new DBNode(strDBName)); 
					dbNodeDatabase = (DBNode)tvwServers.Nodes[i].Nodes[j];
					// Database nodes carry only a name and no description.
					dbNodeDatabase.ServerDB=strDBName;
					
					if (blnDBVisible) 
					{
						tvwServers.Nodes[i].Nodes[j].ImageIndex = DATABASE_VISIBLE_IMAGE;  // visible db
						tvwServers.Nodes[i].Nodes[j].SelectedImageIndex = DATABASE_VISIBLE_IMAGE;  // visible db
					}
					else 
					{
						tvwServers.Nodes[i].Nodes[j].ImageIndex = DATABASE_HIDDEN_IMAGE; // hidden db 
						tvwServers.Nodes[i].Nodes[j].SelectedImageIndex = DATABASE_HIDDEN_IMAGE; // hidden db 
					}
				}
			}
			tvwServers.EndUpdate();
			// Selecting a node raises AfterSelect, which fills the text boxes and checkbox for
			// that node.
			tvwServers.SelectedNode = tvwServers.Nodes[0];	
		}

		/// <summary>
		/// Runs on every KeyUp in either text box and copies both boxes into the selected node. For
		/// a database node the description box has been cleared, so its Description becomes empty.
		/// The caption is rebuilt the same way LoadTreeView builds it.
		/// </summary>
		private void UpdateNodeData(object sender, KeyEventArgs e)
		{
			DBNode dbNode;
			dbNode=(DBNode)tvwServers.SelectedNode;
			dbNode.ServerDB=txtName.Text;
			dbNode.Description=txtDescription.Text;
			dbNode.Text = txtName.Text;
			if (txtDescription.Text.Length>0)
			{
				dbNode.Text=dbNode.Text +" - "+txtDescription.Text.Trim();
			}
		}

		/// <summary>
		/// A node with no parent is a server. Any other node is a database.
		/// </summary>
		private void UpdateNodeImage(bool blnVisible)
		{
			//Updates the Node with the proper image
			if ( tvwServers.SelectedNode.Parent != null ) 
			{
				// database
				if (blnVisible) 
				{
					tvwServers.SelectedNode.ImageIndex = DATABASE_VISIBLE_IMAGE; 				
					tvwServers.SelectedNode.SelectedImageIndex =DATABASE_VISIBLE_IMAGE;   
				}
				else 
				{
					tvwServers.SelectedNode.ImageIndex = DATABASE_HIDDEN_IMAGE; 
					tvwServers.SelectedNode.SelectedImageIndex = DATABASE_HIDDEN_IMAGE; 
				}
			}
			else 
			{	
				// server
				if (blnVisible) 
				{
					tvwServers.SelectedNode.ImageIndex = SERVER_VISIBLE_IMAGE; 				
					tvwServers.SelectedNode.SelectedImageIndex = SERVER_VISIBLE_IMAGE; 
				}
				else 
				{
					tvwServers.SelectedNode.ImageIndex = SERVER_HIDDEN_IMAGE; 
					tvwServers.SelectedNode.SelectedImageIndex = SERVER_HIDDEN_IMAGE; 
				}
			} 
		}

		/// <summary>
		/// A visible database counts only under a visible server. One visible server whose
		/// databases are all hidden, plus a visible database under a hidden server, still fails.
		/// </summary>
		private bool ValidateSettings()
		{
			// must have at least 1 server and 1 database
			bool blnServerVisible = false;
			bool blnDBVisible=false;

			for (int s=0;s<tvwServers.Nodes.Count; s++)
			{
				if (tvwServers.Nodes[s].ImageIndex == SERVER_VISIBLE_IMAGE) 
				{
					blnServerVisible=true;
					for (int d=0;d<tvwServers.Nodes[s].Nodes.Count;d++)
					{
						if (tvwServers.Nodes[s].Nodes[d].ImageIndex == DATABASE_VISIBLE_IMAGE) 
						{
							blnDBVisible=true;
						}
					}
				}
			}
			if (!blnServerVisible || !blnDBVisible) 
			{
				MessageBox.Show("At least one server and database must be displayed.",APP_TITLE);
				return false;
			}
			return true;
		}

		private void tvwServers_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// DISPLAY SELECTED NODE DATA
			DBNode dbNode;		
			// The cast holds because every node this form adds is a DBNode.
			dbNode=(DBNode)e.Node;

			// Database Selected
			if (dbNode.Parent != null)
			{
				lblName.Text=DATABASE_LABEL;

				txtName.Text=dbNode.ServerDB;
				txtDescription.Text="";
				// Databases have no description, so the box is emptied and disabled.
				txtDescription.Enabled=false;
			}
			else
			// Server Selected
			{
				txtName.Text=dbNode.ServerDB;
				txtDescription.Text=dbNode.Description; 
				lblName.Text=SERVER_LABEL;
				txtDescription.Enabled=true;
			}

			// Setting Checked here raises CheckedChanged only if the value changes.
			// UpdateNodeImage then reapplies the image the node already has.
			if (dbNode.ImageIndex==SERVER_VISIBLE_IMAGE 
				|| dbNode.ImageIndex==DATABASE_VISIBLE_IMAGE)
			{
				chkDisplay.Checked=true;
			}
			else
			{
				chkDisplay.Checked=false;
			}	
		}

		private void cmdAddDatabase_Click(object sender, System.EventArgs e)
		{
			DBNode dbNode;
			dbNode=(DBNode)tvwServers.SelectedNode;
			// When a database is selected, selection moves to its server, so the new database
			// becomes that server's sibling entry.
			if (dbNode.Parent != null)
			{
				tvwServers.SelectedNode = dbNode.Parent;	
			}
			// The number comes from the current child count. A server with 2 databases gets
			// "Database3".
			string nodeVarName="Database"+(tvwServers.SelectedNode.GetNodeCount(false) + 1);
			tvwServers.SelectedNode.Expand();
			tvwServers.SelectedNode.Nodes.Add(new DBNode(nodeVarName)); 
			tvwServers.SelectedNode = tvwServers.SelectedNode.Nodes[tvwServers.SelectedNode.Nodes.Count-1];	
			// Selecting the new node ran AfterSelect. That saw the default ImageIndex of -1,
			// matched no visible constant and unchecked the box. Re-checking it here raises
			// CheckedChanged, which gives the node the visible database image.
			chkDisplay.Checked = true;

			txtName.Focus();
			txtName.SelectAll();
		}

		private void cmdAddServer_Click(object sender, System.EventArgs e)
		{
			// With 3 servers the new node is "Server4".
			string	strDispValue="Server"+(tvwServers.Nodes.Count + 1);
			tvwServers.Nodes.Add(new DBNode(strDispValue)); 
			tvwServers.SelectedNode = tvwServers.Nodes[tvwServers.Nodes.Count-1];
			DBNode dbNode=(DBNode)tvwServers.SelectedNode;	
			dbNode.ServerDB=strDispValue;
			// As with databases, the new node first unchecks the box through AfterSelect, so this
			// re-check sets the visible server image.
			chkDisplay.Checked = true;

			txtName.Focus();
			txtName.SelectAll();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			// Tree edits were never written to the collection, so they are dropped. The collection
			// itself is reset through RestoreUserSettings.
			mclsServers.RestoreUserSettings();
			this.Hide();
		}

		private void cmdExit_Click(object sender, System.EventArgs e)
		{
			//Save changes and exit
			if ( ValidateSettings()) 
			{
				// Rebuild the Array..
				mclsServers.BuildServerArray(tvwServers);

				// Save Settings..
				mclsServers.SaveUserSettings(chkDefault.Checked);
				// The form is hidden, not closed, so the caller can show it again.
				this.Hide();
			};
		}

		private void chkDisplay_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateNodeImage(chkDisplay.Checked);
		}

		private void cmdDelete_Click(object sender, System.EventArgs e)
		{
			// Only the last remaining server and the only database of the only server are
			// protected. With two or more servers, a server's last database can be deleted.
			// Removing a server also removes its database nodes.
			if ( tvwServers.SelectedNode.Parent == null && tvwServers.Nodes.Count == 1 )
			{
				// You cannot delete the only server!				
				MessageBox.Show("Cannot delete server.\nAt least one server must be active.",APP_TITLE);
			}
			else if ( tvwServers.SelectedNode.Parent != null && tvwServers.Nodes.Count == 1 && tvwServers.SelectedNode.Parent.Nodes.Count == 1)
			{
				// You cannot Delete the only database!					
				MessageBox.Show("Cannot delete database.\nAt least one database must be active.",APP_TITLE);		
			}
			else
			{
				tvwServers.SelectedNode.Remove();
			}	
		}

		private void cmdDefault_Click(object sender, System.EventArgs e)
		{
			// Set to Factory Default..
			mclsServers.RestoreDefaultSettings();
			// The tree is reloaded so it shows the reset collection.
			LoadTreeView();
		}
		#endregion
	}
}
