/*
 * Windows Forms tree node that shows the name given to its constructor as its label and also keeps
 * a description.
 */
using System.Windows.Forms;

namespace MESS
{
	public class DBNode:TreeNode
	{
		private string mstrServerDB="";
		private string mstrDescription="";

		public DBNode(string vstrName):base()
		{
			mstrServerDB=vstrName;
			// The label is set only here, so later changes to ServerDB do not update the text
			// shown.
			base.Text=mstrServerDB;
		}
		public string ServerDB
		{ get{return mstrServerDB;}
			set{mstrServerDB=value;}
		}
		public string Description
		{ get{return mstrDescription;}
			set{mstrDescription=value;}
		}
	}
}
