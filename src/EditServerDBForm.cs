/*
 * Edits a name and, for a server only, a description. The constructor lays out the controls, then
 * Initialize fills them and switches the label and title for a database. cmdOK_Click copies the
 * boxes into the fields that ObjectName and Description return. Cancel closes through its own
 * DialogResult without touching those fields, so after Cancel both properties still return empty
 * strings. Typing is limited to 20 characters in the name box and 40 in the description.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace MESS
{
	/// <summary>
	/// Edits the name and description of one server or database grid header. A database has no
	/// description, so for a database the description box is cleared and disabled, as in Server
	/// Utilities.
	/// </summary>
	public class EditServerDBForm : System.Windows.Forms.Form
	{
		private const string SERVER_LABEL = "Server DNS or IP Address:";
		private const string DATABASE_LABEL = "Database name:";

		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		private string mstrObjectName = "";
		private string mstrDescription = "";

		public EditServerDBForm(bool vblnServer, string vstrName, string vstrDescription)
		{
			InitializeComponent();
			Initialize(vblnServer, vstrName, vstrDescription);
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
			this.lblName = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(12, 10);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(260, 15);
			this.lblName.TabIndex = 0;
			this.lblName.Text = SERVER_LABEL;
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(12, 26);
			this.txtName.MaxLength = 20;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(260, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(12, 54);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(260, 15);
			this.lblDescription.TabIndex = 2;
			this.lblDescription.Text = "Description:";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(12, 70);
			this.txtDescription.MaxLength = 40;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(260, 20);
			this.txtDescription.TabIndex = 3;
			this.txtDescription.Text = "";
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(112, 104);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 25);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(197, 104);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 25);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "&Cancel";
			// 
			// EditServerDBForm
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(284, 141);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditServerDBForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Server Information";
			this.ResumeLayout(false);

		}
		#endregion

		private void Initialize(bool vblnServer, string vstrName, string vstrDescription)
		{
			// A null name shows as an empty box, so the text box never receives null.
			txtName.Text = (vstrName == null ? "" : vstrName);
			if (vblnServer)
			{
				lblName.Text = SERVER_LABEL;
				txtDescription.Text = (vstrDescription == null ? "" : vstrDescription);
				txtDescription.Enabled = true;
			}
			else
			{
				// Databases carry no description.
				this.Text = "Edit Database Information";
				lblName.Text = DATABASE_LABEL;
				txtDescription.Text = "";
				txtDescription.Enabled = false;
			}
			// Selects the loaded name so that typing at once replaces it instead of adding to it.
			txtName.SelectAll();
		}

		/// <summary>
		/// The edited name, set when OK is pressed.
		/// </summary>
		public string ObjectName
		{
			get{return mstrObjectName;}
		}

		/// <summary>
		/// The edited description, set when OK is pressed; always "" for a database.
		/// </summary>
		public string Description
		{
			get{return mstrDescription;}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			mstrObjectName = txtName.Text;
			mstrDescription = txtDescription.Text;
			// cmdOK has no DialogResult of its own, so setting it here is what closes the modal
			// dialog with OK, after the fields are filled.
			this.DialogResult = DialogResult.OK;
		}
	}
}
