/*
 * Keeps an in-memory array of servers, each with its databases and visibility flags. The array is
 * loaded from a user XML file beside the executable, falling back to a default file and then to a
 * single placeholder entry. The list can also be replaced from an imported file or rebuilt from a
 * tree view of DBNode items. SaveUserSettings writes it back to the user file and optionally the
 * default file, and callers read it through the indexer and Count.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace MESS
{
	// class to supply rdServers with list of servers/databases
	public class RDServers
	{
		/// <summary>
		/// Visible and the database list mirror the visible attribute and the Name elements of one
		/// Server element.
		/// </summary>
		public struct Server
		{
			public string Name;
			public string Description;
			public bool Visible;
			public DataBase[] Databases;
		}
		public struct DataBase
		{
			public string Name;
			public bool Visible;
		}

		const string APP_TITLE = "MESS";
		const string DEFAULT_XML_FILE = "Default_Servers.opt";
		const string USER_XML_FILE = "User_Servers.opt";

		private Server[] maServers;
		private XmlDocument xmlDoc;
		/// <summary>
		/// Returns a copy of the struct, so changes to the returned value's fields do not reach the
		/// stored array; an index outside 0 to Count minus 1 throws.
		/// </summary>
		public Server this[int index]
		{ get {return maServers[index];}}

		public RDServers()
		{
			Initialize();
		}
		/// <summary>
		/// A missing user file is first copied from the default file. If that copy fails, the
		/// default file is loaded instead, and if it is also missing, one placeholder server is
		/// used. If the user file cannot be loaded or parsed, the default file is tried, then the
		/// placeholder.
		/// </summary>
		public void RestoreUserSettings()
		{
			xmlDoc = new XmlDocument();

			if(!(System.IO.File.Exists(Application.StartupPath + @"\" + USER_XML_FILE)))
			{
				try
				{
					System.IO.File.Copy(Application.StartupPath + @"\" + DEFAULT_XML_FILE, Application.StartupPath + @"\" + USER_XML_FILE);
				}
				catch
				{
					RestoreDefaultSettings();
					return;
				}
			}
			try
			{
				xmlDoc.Load(Application.StartupPath + @"\" + USER_XML_FILE);
				BuildServerArray();
			}
			catch
			{
				RestoreDefaultSettings();
			}
		}
		public void RestoreDefaultSettings()
		{
			xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.Load(Application.StartupPath + @"\" + DEFAULT_XML_FILE);
				BuildServerArray();
			}
			catch
			{
				BuildDefaultArray();
			}
		}
		#region Local Methods

		private void Initialize()
		{
			RestoreUserSettings();
		}
		/// <summary>
		/// Placeholder used when neither file can be read: one visible server with one visible
		/// database.
		/// </summary>
		private void BuildDefaultArray()
		{
			maServers = new Server[1];
			maServers[0].Name = "NewServer";
			maServers[0].Description = String.Empty;
			maServers[0].Visible = true;
			
			maServers[0].Databases = new DataBase[1];
			maServers[0].Databases[0].Name = "NewDatabase";
			maServers[0].Databases[0].Visible = true;
		}
		/// <summary>
		/// Expects each Server element to carry machine, description and visible attributes and its
		/// first child to hold Name elements with a visible attribute; a missing attribute or
		/// non-boolean text throws, which callers catch. The new array replaces the old one before
		/// it is filled, so a failure leaves it partly built.
		/// </summary>
		private void BuildServerArray()
		{
			int intNode = 0;
			XmlNodeList xnlServers = xmlDoc.SelectNodes("//Server");
			maServers = new Server[xnlServers.Count];
			foreach(XmlNode xmlNode in xnlServers)
			{
				maServers[intNode].Name = xmlNode.Attributes["machine"].Value;
				maServers[intNode].Description = xmlNode.Attributes["description"].Value;
				maServers[intNode].Visible = Convert.ToBoolean(xmlNode.Attributes["visible"].Value);

				XmlNodeList xnlDatabases = xmlNode.ChildNodes[0].SelectNodes("Name");
				maServers[intNode].Databases = new DataBase[xnlDatabases.Count];
				int intCount = 0;
				foreach(XmlNode xmlDb in xnlDatabases)
				{
					maServers[intNode].Databases[intCount].Name = xmlDb.InnerText;
					maServers[intNode].Databases[intCount].Visible = Convert.ToBoolean(xmlDb.Attributes["visible"].Value);
					intCount++;
				}
				intNode++;
			}
		}
		/// <summary>
		/// Loads an external file in the same format; unlike the startup path, a failure shows a
		/// message and does not fall back to the default file.
		/// </summary>
		public void BuildServerArray(string vstrImport)
		{
			Server[] aServers = maServers;
			xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.Load(vstrImport);
				BuildServerArray();
			}
			catch
			{
				// A file that fails partway leaves the list as it was.
				maServers = aServers;
				MessageBox.Show("Import unsuccessful.", APP_TITLE);
			}
		}
		/// <summary>
		/// Reads the list back from a tree whose top-level nodes are servers and whose children are
		/// databases, all DBNode; image index 0 marks a visible server and 2 a visible database,
		/// and any other index means hidden.
		/// </summary>
		public void BuildServerArray(System.Windows.Forms.TreeView rtvwServers)
		{
			maServers = new Server[rtvwServers.Nodes.Count];
			for (int intServer = 0; intServer < rtvwServers.Nodes.Count; intServer++)
			{
				DBNode nodServer = (DBNode)rtvwServers.Nodes[intServer];
				maServers[intServer].Name = nodServer.ServerDB;
				maServers[intServer].Description = nodServer.Description;

				if (nodServer.ImageIndex == 0)
					maServers[intServer].Visible = true;
				else
					maServers[intServer].Visible = false;

				maServers[intServer].Databases = new DataBase[nodServer.Nodes.Count];
				for (int intDatabase = 0; intDatabase < nodServer.Nodes.Count; intDatabase++)
				{
					DBNode nodSub = (DBNode)nodServer.Nodes[intDatabase];
					maServers[intServer].Databases[intDatabase].Name = nodSub.ServerDB;

					if (nodSub.ImageIndex == 2)
						maServers[intServer].Databases[intDatabase].Visible = true;
					else
						maServers[intServer].Databases[intDatabase].Visible = false;
				}
			}
		}
		/// <summary>
		/// Only Server, Database and Name elements are written, in the shape BuildServerArray
		/// reads. When vblnDefault is set, the saved file also replaces the default file, so this
		/// list becomes the new default. A file error is reported.
		/// </summary>
		public void SaveUserSettings(bool vblnDefault)
		{
			xmlDoc = new XmlDocument();
			XmlNode node;
			XmlElement elem = xmlDoc.CreateElement("Servers");
			xmlDoc.AppendChild(elem);

			// Every server gets exactly one Database element, even when it has no databases,
			// matching the ChildNodes[0] lookup on load.
			foreach(Server sub in maServers) 
			{
				node = xmlDoc.DocumentElement;
				elem = xmlDoc.CreateElement("Server");
				elem.SetAttribute("machine", sub.Name);
				elem.SetAttribute("description", sub.Description);
				elem.SetAttribute("visible", Convert.ToString(sub.Visible));
				node.AppendChild(elem);
				
				node = elem;
				elem = xmlDoc.CreateElement("Database");
				node.AppendChild(elem);

				node = elem;
				foreach(DataBase sub2 in sub.Databases)
				{
					elem = xmlDoc.CreateElement("Name");
					elem.InnerText = sub2.Name;
					elem.SetAttribute("visible", Convert.ToString(sub2.Visible));
					node.AppendChild(elem);
				}
			}
			try
			{
				xmlDoc.Save(Application.StartupPath + @"\" + USER_XML_FILE);
				if (vblnDefault)
					System.IO.File.Copy(Application.StartupPath + @"\" + USER_XML_FILE, Application.StartupPath + @"\" + DEFAULT_XML_FILE, true);
			}
			catch(Exception objException)
			{
				MessageBox.Show("The server settings could not be saved.\n" + objException.Message, APP_TITLE);
			}		
		}

		#endregion
	
		#region Properties
		public int Count
		{
			get
			{				
				// Guards against an array that was never assigned.
				if (maServers == null) return 0;
				return maServers.Length;
			}
		}
		#endregion
	}
}
