/*
 * Asks for one text value. The constructor lays out a user id prompt, and for a password
 * Initialize retitles the dialog and masks the box with '*'. OK copies the box into the field
 * Value returns and closes with OK. Cancel closes without copying, so Value stays an empty string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace MESS
{
	/// <summary>
	/// Asks for one user id or, masked, one password, which the caller applies to the selected
	/// script rows.
	/// </summary>
	public class EditUserPasswordForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		private string mstrValue = "";

		public EditUserPasswordForm(bool vblnPassword)
		{
			InitializeComponent();
			Initialize(vblnPassword);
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
			this.lblValue = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblValue
			// 
			this.lblValue.Location = new System.Drawing.Point(12, 10);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(220, 15);
			this.lblValue.TabIndex = 0;
			this.lblValue.Text = "User Id:";
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(12, 26);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(220, 20);
			this.txtValue.TabIndex = 1;
			this.txtValue.Text = "";
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(72, 60);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 25);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(157, 60);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 25);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "&Cancel";
			// 
			// EditUserPasswordForm
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(244, 97);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.lblValue);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditUserPasswordForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit User Id";
			this.ResumeLayout(false);

		}
		#endregion

		private void Initialize(bool vblnPassword)
		{
			if (vblnPassword)
			{
				this.Text = "Edit Password";
				lblValue.Text = "Password:";
				// The mask changes only what is shown; Value still returns the characters as
				// typed.
				txtValue.PasswordChar = '*';
			}
		}

		/// <summary>
		/// The entered user id or password, set when OK is pressed.
		/// </summary>
		public string Value
		{
			get{return mstrValue;}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			mstrValue = txtValue.Text;
			this.DialogResult = DialogResult.OK;
		}
	}
}
