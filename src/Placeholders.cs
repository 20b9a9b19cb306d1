// PLACEHOLDER (compile only): replaced by the program's own dialogs.
using System.Windows.Forms;
namespace MESS
{
	public class EditServerDBForm : Form { public EditServerDBForm(bool s, string n, string d) {} public string ObjectName = ""; public string Description = ""; }
	public class EditUserPasswordForm : Form { public EditUserPasswordForm(bool p) {} public string Value = ""; }
	public class AboutDialog : Form { public AboutDialog(string c, string ct, bool r) {} }
	public class FilePickUITypeEditor : System.Drawing.Design.UITypeEditor {}
}
