using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace MESS
{
	/// <summary>
	/// Property grid editor for Options.Editor: the "..." button opens a file dialog to pick the
	/// program that opens scripts.
	/// </summary>
	public class FilePickUITypeEditor : System.Drawing.Design.UITypeEditor
	{
		public FilePickUITypeEditor() {}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		/// <summary>
		/// Returns the chosen program's full path, or the old value when the dialog is cancelled.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			try
			{
				ofd.Title = "Select Editor";
				ofd.Filter = "Programs (*.exe)|*.exe|All Files (*.*)|*.*";
				ofd.FilterIndex = 1;
				ofd.Multiselect = false;
				if (ofd.ShowDialog() == DialogResult.OK)
				{
					return ofd.FileName;
				}
				return value;
			}
			finally
			{
				ofd.Dispose();
			}
		}
	}
}
