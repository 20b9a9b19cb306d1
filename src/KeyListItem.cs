/*
 * A ListViewItem that also carries an integer key, result text and a script status that starts as
 * Ready.
 */
using System.Windows.Forms;

namespace MESS
{
	///<summary>Represents an enhanced ListViewItem</summary>
	public class KeyListItem : System.Windows.Forms.ListViewItem
	{
		public enum ScriptStatus
		{
			Complete,
			Ready,
			Executing,
			Error,
			Warning
		}
		
		private int intKey;
		private string strResult = "";
		private ScriptStatus intStatus = ScriptStatus.Ready;
		public int Key
		{
			get{return intKey;}
			set{intKey = value;}
		}
		public string Result
		{
			get{return strResult;}
			// Assignment appends rather than replaces, so repeated sets accumulate text.
			set{strResult += value;}
		}
		public ScriptStatus Status
		{
			get{return intStatus;}
			set{intStatus = value;}
		}
	}
}
