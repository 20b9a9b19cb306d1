/*
 * Holds the user's display, connection and execution settings: it loads them from an XML file
 * beside the executable when constructed and writes them back on SaveOptions. The first load
 * copies the default file to the user file if no user file exists, and RestoreDefault reloads from
 * the default file without saving. Properties carry category and description attributes so a
 * property grid can edit the instance directly. The Caller setting lets that grid see only a
 * masked password while other code reads the real one.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace MESS 
{
	// class to record user options
	public class Options
	{
		public enum SQLAuthenticationEnum
		{
			SQLServer,
			WindowsNT
		}

		public enum CallerEnum
		{
			Options,
			Forms
		}

		const string APP_TITLE = "MESS";
		const string USER_OPTIONS_FILE = "User_Options.opt";
		const string DEFAULT_OPTIONS_FILE = "Default_Options.opt";

		/// <summary>
		/// Replaced with a new document on every load and save; it holds the last file read or
		/// written.
		/// </summary>
		private XmlDocument xmlDoc;
		/// <summary>
		/// Decrypts the stored Password on load and encrypts it again on save.
		/// </summary>
		private Encryption mclsEncrypt = new Encryption();
		private SQLAuthenticationEnum mintAuthentication;
		private bool mblnAllowGridSort = true;
		private bool mblnStopOnError = true;
		/// <summary>
		/// Starts as Forms, so Password returns the real text until the options form marks itself
		/// as the caller.
		/// </summary>
		private CallerEnum mintCaller = CallerEnum.Forms;
		private Color mclrOddRow = Color.WhiteSmoke;
		private Color mclrEvenRow = Color.Beige;
		private Color mclrRowFore = Color.Black;
		private Color mclrHeaderBack = Color.SteelBlue;
		private Color mclrHeaderFore = Color.Ivory;
		private Color mclrDatabaseFore = Color.Black;
		private Color mclrDatabaseBack = System.Drawing.Color.SkyBlue;
		private string mstrUser = "";
		private string mstrPassword = "";
		private string mstrEditor = "notepad.exe";

		public Options()
		{
			LoadOptions(USER_OPTIONS_FILE);
		}
		/// <summary>
		/// Reads one options file into the fields, setting each field only when its element exists,
		/// so absent elements keep whatever value the field already had. Any exception stops
		/// parsing at that point and is swallowed, leaving later fields unchanged. For example,
		/// StopOnError holding yes makes Convert.ToBoolean throw.
		/// </summary>
		private void LoadOptions(string vstrFile)
		{
			xmlDoc = new XmlDocument();
			try
			{
				// When the requested file is missing, the default file is loaded and saved at once
				// as the user file, so the next start reads the user file; if the default file is
				// missing too, Load throws and every field keeps its current value.
				if (System.IO.File.Exists(Application.StartupPath + @"\" + vstrFile))
					xmlDoc.Load(Application.StartupPath + @"\" + vstrFile);
				else
				{
					xmlDoc.Load(Application.StartupPath + @"\" + DEFAULT_OPTIONS_FILE);
					xmlDoc.Save(Application.StartupPath + @"\" + USER_OPTIONS_FILE);
				}

				XmlNode root = xmlDoc.DocumentElement;
				// Colors are stored by name and rebuilt with Color.FromName, matching the Name
				// values SaveOptions writes.
				if (root.SelectSingleNode("OddRowColor") != null)
					mclrOddRow = Color.FromName(root.SelectSingleNode("OddRowColor").InnerText);

				if (root.SelectSingleNode("EvenRowColor") != null)
					mclrEvenRow = Color.FromName(root.SelectSingleNode("EvenRowColor").InnerText);

				if (root.SelectSingleNode("RowForeColor") != null)
					mclrRowFore = Color.FromName(root.SelectSingleNode("RowForeColor").InnerText);

				if (root.SelectSingleNode("HeaderForeColor") != null)
					mclrHeaderFore = Color.FromName(root.SelectSingleNode("HeaderForeColor").InnerText);

				if (root.SelectSingleNode("HeaderBackColor") != null)
					mclrHeaderBack = Color.FromName(root.SelectSingleNode("HeaderBackColor").InnerText);

				if (root.SelectSingleNode("DatabaseBackColor") != null)
					mclrDatabaseBack = Color.FromName(root.SelectSingleNode("DatabaseBackColor").InnerText);

				if (root.SelectSingleNode("DatabaseForeColor") != null)
					mclrDatabaseFore = Color.FromName(root.SelectSingleNode("DatabaseForeColor").InnerText);

				if (root.SelectSingleNode("StopOnError") != null)
					mblnStopOnError = Convert.ToBoolean(root.SelectSingleNode("StopOnError").InnerText);

				if (root.SelectSingleNode("AllowGridSort") != null)
					mblnAllowGridSort = Convert.ToBoolean(root.SelectSingleNode("AllowGridSort").InnerText);

				if (root.SelectSingleNode("Editor") != null)
					mstrEditor = root.SelectSingleNode("Editor").InnerText;

				if (root.SelectSingleNode("User") != null)
					mstrUser = root.SelectSingleNode("User").InnerText;
				
				// The stored password is encrypted text; it is decrypted here before being kept in
				// the field.
				if (root.SelectSingleNode("Password") != null)
					mstrPassword = mclsEncrypt.Decrypt(root.SelectSingleNode("Password").InnerText);

				if (root.SelectSingleNode("Authentication") != null)
				{
					string authentication = root.SelectSingleNode("Authentication").InnerText;
					// Only the exact text SQLServer selects SQL Server authentication; any other
					// value, such as an empty element or Windows, falls back to WindowsNT.
					if (authentication == SQLAuthenticationEnum.SQLServer.ToString())
						mintAuthentication = SQLAuthenticationEnum.SQLServer;
					else
						mintAuthentication = SQLAuthenticationEnum.WindowsNT;
				}
			}
			catch
			{};
		}
		/// <summary>
		/// Builds a fresh document instead of editing the loaded one, so the file ends up with
		/// exactly these thirteen elements under Options, in this order, and anything else the old
		/// file held is dropped. Any exception is caught and ignored.
		/// </summary>
		public void SaveOptions()
		{
			try 
			{
				xmlDoc = new XmlDocument();
				XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "ASCII", null);
				XmlElement elem = xmlDoc.CreateElement("Options");
				xmlDoc.AppendChild(elem);
				// The declaration is inserted ahead of the root so it is the document's first
				// node.
				xmlDoc.InsertBefore(xmldecl, elem);
				
				XmlNode root = xmlDoc.DocumentElement;
				root.AppendChild(xmlDoc.CreateElement("User"));
				root.AppendChild(xmlDoc.CreateElement("Password"));
				root.AppendChild(xmlDoc.CreateElement("Authentication"));
				root.AppendChild(xmlDoc.CreateElement("Editor"));
				root.AppendChild(xmlDoc.CreateElement("StopOnError"));
				root.AppendChild(xmlDoc.CreateElement("AllowGridSort"));
				root.AppendChild(xmlDoc.CreateElement("OddRowColor"));
				root.AppendChild(xmlDoc.CreateElement("EvenRowColor"));
				root.AppendChild(xmlDoc.CreateElement("RowForeColor"));
				root.AppendChild(xmlDoc.CreateElement("DatabaseBackColor"));
				root.AppendChild(xmlDoc.CreateElement("DatabaseForeColor"));
				root.AppendChild(xmlDoc.CreateElement("HeaderBackColor"));
				root.AppendChild(xmlDoc.CreateElement("HeaderForeColor"));
			
				// Each empty element created above is found by its name anywhere in the document
				// and filled; the names must match the ones LoadOptions reads.
				xmlDoc.SelectSingleNode("//User").InnerText = mstrUser;
				xmlDoc.SelectSingleNode("//Password").InnerText = mclsEncrypt.Encrypt(mstrPassword);
				xmlDoc.SelectSingleNode("//Authentication").InnerText = mintAuthentication.ToString();
				xmlDoc.SelectSingleNode("//Editor").InnerText = mstrEditor;
				xmlDoc.SelectSingleNode("//StopOnError").InnerText = mblnStopOnError.ToString();
				xmlDoc.SelectSingleNode("//AllowGridSort").InnerText = mblnAllowGridSort.ToString();
				xmlDoc.SelectSingleNode("//OddRowColor").InnerText = mclrOddRow.Name;
				xmlDoc.SelectSingleNode("//EvenRowColor").InnerText = mclrEvenRow.Name;
				xmlDoc.SelectSingleNode("//RowForeColor").InnerText = mclrRowFore.Name;
				xmlDoc.SelectSingleNode("//DatabaseBackColor").InnerText = mclrDatabaseBack.Name;
				xmlDoc.SelectSingleNode("//DatabaseForeColor").InnerText = mclrDatabaseFore.Name;
				xmlDoc.SelectSingleNode("//HeaderBackColor").InnerText = mclrHeaderBack.Name;
				xmlDoc.SelectSingleNode("//HeaderForeColor").InnerText = mclrHeaderFore.Name;
				xmlDoc.Save(Application.StartupPath + @"\" + USER_OPTIONS_FILE);
			}
			catch
			{};
		}		
		/// <summary>
		/// Loads the default file over the current fields without writing the user file; elements
		/// the default file lacks keep their current values, and SaveOptions must be called for the
		/// defaults to persist.
		/// </summary>
		public void RestoreDefault()
		{
			LoadOptions(DEFAULT_OPTIONS_FILE);
		}
		#region Property List Items

		[Editor(typeof(FilePickUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Category("Server & Database"),
		Description("Default editor used to view scripts.")]
		public string Editor
		{
			get{return mstrEditor;}
			set{mstrEditor = value;}
		}
		[Editor(typeof(PasswordEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Category("Server & Database"),
		Description("Default password to log into server & database.")]
		public string Password
		{
			// While the options form is showing, Caller is Options and the grid is given asterisks
			// of the same length, so a password of secret shows as six stars; other callers get
			// the real text.
			get
			{
				if (mintCaller == CallerEnum.Options)
					return new string('*', mstrPassword.Length);
				else
					return mstrPassword;				
			}
			set{mstrPassword = value;}
		}
		[Category("Server & Database"),
		Description("Default user to log into server & database.")]
		public string User
		{
			get{return mstrUser;}
			set{mstrUser = value;}
		}
		[Category("Server & Database"),
		Description("Default authentication mode to use when logging onto the server.")]
		public SQLAuthenticationEnum Authentication
		{
			get{return mintAuthentication;}
			set{mintAuthentication = value;}
		}
		[Category("Appearance"),
		Description("Grid row fore color.")]
		public Color RowForeColor
		{
			get{return mclrRowFore;}
			set{mclrRowFore = value;}
		}
		[Category("Appearance"),
		Description("Grid odd row color.")]
		public Color RowColorOdd
		{
			get{return mclrOddRow;}
			set{mclrOddRow = value;}
		}
		[Category("Appearance"),
		Description("Grid even row color.")]
		public Color RowColorEven
		{
			get{return mclrEvenRow;}
			set{mclrEvenRow = value;}
		}
		[Category("Appearance"),
		Description("Grid column and row header back color.")]
		public Color HeaderBackColor
		{
			get{return mclrHeaderBack;}
			set{mclrHeaderBack = value;}
		}
		[Category("Appearance"),
		Description("Grid column and row header fore color.")]
		public Color HeaderForeColor
		{
			get{return mclrHeaderFore;}
			set{mclrHeaderFore = value;}
		}
		[Category("Appearance"),
		Description("Database header background color.")]
		public Color DatabaseBackColor
		{
			get{return mclrDatabaseBack;}
			set{mclrDatabaseBack = value;}
		}
		[Category("Appearance"),
		Description("Database header fore color.")]
		public Color DatabaseForeColor
		{
			get{return mclrDatabaseFore;}
			set{mclrDatabaseFore = value;}
		}
		[Category("Execution"),
		Description("Stop executing remaining scripts in the queue when an error occurs.")]
		public bool StopOnError
		{
			get{return mblnStopOnError;}
			set{mblnStopOnError = value;}
		}
		[Category("Grid Behavior"),
		Description("Allow grid to be sorted by clicking on the column headers.")]
		public bool AllowGridSort
		{
			get{return mblnAllowGridSort;}
			set{mblnAllowGridSort = value;}
		}
		/// <summary>
		/// Write-only and hidden from the property grid; the options form sets it as it shows and
		/// hides.
		/// </summary>
		[Browsable(false)]
		public CallerEnum Caller
		{
			set{mintCaller = value;}
		}

		#endregion		
	}

	/// <summary>
	/// Property-grid editor named on Password through the Editor attribute.
	/// </summary>
	public class PasswordEditor : System.Drawing.Design.UITypeEditor
	{
		public PasswordEditor() {}
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// None tells the property grid to show no drop-down or dialog button for this
			// property.
			return System.Drawing.Design.UITypeEditorEditStyle.None;			
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			System.Windows.Forms.Design.IWindowsFormsEditorService editorService = 
				(System.Windows.Forms.Design.IWindowsFormsEditorService)
				provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));

			if(editorService == null) 
				return null;

			System.Windows.Forms.TextBox passwordBox = (System.Windows.Forms.TextBox)
				base.EditValue(context, provider, value);
			char passwordChar = '*';
			passwordBox.PasswordChar = passwordChar;
			return passwordChar;
		}
	}
}
