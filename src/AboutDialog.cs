/*
 * Shows a fixed-size About window: the constructor builds the labels in InitializeComponent, then
 * Initialize fills in the version, company and contact and shows the "Registered to:" caption only
 * when registered. The one button is both AcceptButton and CancelButton, so Enter and Escape both
 * close the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace MESS
{
	/// <summary>
	/// Shows the program name, its version and the registration text the main window passes in.
	/// Unregistered, the company text is the "not licensed" notice and is shown as given.
	/// </summary>
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblRegisteredTo;
		private System.Windows.Forms.Label lblCompany;
		private System.Windows.Forms.Label lblContact;
		private System.Windows.Forms.Button cmdOK;
		private System.ComponentModel.Container components = null;

		public AboutDialog(string vstrCompany, string vstrContact, bool vblnRegistered)
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it writes to the labels that call
			// creates.
			Initialize(vstrCompany, vstrContact, vblnRegistered);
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
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblRegisteredTo = new System.Windows.Forms.Label();
			this.lblCompany = new System.Windows.Forms.Label();
			this.lblContact = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblProduct.Location = new System.Drawing.Point(12, 12);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(268, 22);
			this.lblProduct.TabIndex = 0;
			this.lblProduct.Text = "MESS";
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(12, 38);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(268, 15);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.Text = "Version";
			// 
			// lblRegisteredTo
			// 
			this.lblRegisteredTo.Location = new System.Drawing.Point(12, 66);
			this.lblRegisteredTo.Name = "lblRegisteredTo";
			this.lblRegisteredTo.Size = new System.Drawing.Size(268, 15);
			this.lblRegisteredTo.TabIndex = 2;
			this.lblRegisteredTo.Text = "Registered to:";
			// 
			// lblCompany
			// 
			this.lblCompany.Location = new System.Drawing.Point(12, 84);
			this.lblCompany.Name = "lblCompany";
			this.lblCompany.Size = new System.Drawing.Size(268, 15);
			this.lblCompany.TabIndex = 3;
			// 
			// lblContact
			// 
			this.lblContact.Location = new System.Drawing.Point(12, 102);
			this.lblContact.Name = "lblContact";
			this.lblContact.Size = new System.Drawing.Size(268, 15);
			this.lblContact.TabIndex = 4;
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(205, 128);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 25);
			this.cmdOK.TabIndex = 5;
			this.cmdOK.Text = "OK";
			// 
			// AboutDialog
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdOK;
			this.ClientSize = new System.Drawing.Size(292, 165);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lblContact);
			this.Controls.Add(this.lblCompany);
			this.Controls.Add(this.lblRegisteredTo);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblProduct);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About MESS";
			this.ResumeLayout(false);

		}
		#endregion

		private void Initialize(string vstrCompany, string vstrContact, bool vblnRegistered)
		{
			// The assembly's own version, since under a host (tests) Application.ProductVersion
			// belongs to the host's executable.
			lblVersion.Text = "Version " + typeof(AboutDialog).Assembly.GetName().Version.ToString();
			// Only the caption is hidden; the company and contact labels stay visible with
			// whatever text was passed in.
			lblRegisteredTo.Visible = vblnRegistered;
			lblCompany.Text = vstrCompany;
			lblContact.Text = vstrContact;
		}
	}
}
