using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MESS.Tests
{
	/// <summary>
	/// Drives the program's forms through their own handlers: private members are reached by
	/// reflection, and a modal dialog is answered from a timer instead of being waited on.
	/// </summary>
	public static class FormHarness
	{
		private const BindingFlags ALL = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		private const string MRU_KEY = @"Software\MESS\MRUList";

		/// <summary>
		/// Shows a new main window, so its Load runs Initialize, from the shipped defaults: the
		/// user option and server files left by an earlier test are removed first. The user's
		/// recent-plans list, which the window saves when it is disposed, is put back afterwards.
		/// </summary>
		public static MESSForm Start()
		{
			Reset();
			MESSForm frmMain = new MESSForm();
			Hashtable htbRecent = new Hashtable();
			RegistryKey objKey = Registry.CurrentUser.CreateSubKey(MRU_KEY);
			foreach (string strName in objKey.GetValueNames())
			{
				htbRecent[strName] = objKey.GetValue(strName);
			}
			objKey.Close();
			frmMain.Disposed += delegate
			{
				Registry.CurrentUser.DeleteSubKeyTree(MRU_KEY, false);
				RegistryKey objRestore = Registry.CurrentUser.CreateSubKey(MRU_KEY);
				foreach (DictionaryEntry objValue in htbRecent)
				{
					objRestore.SetValue((string)objValue.Key, objValue.Value);
				}
				objRestore.Close();
			};
			frmMain.Show();
			Application.DoEvents();
			return frmMain;
		}

		/// <summary>
		/// Removes the option and server files that an earlier test saved next to the program.
		/// Under the test host the program's folder (StartupPath) is the host's, so the files
		/// that the build puts next to MESS.exe are copied there first.
		/// </summary>
		public static void Reset()
		{
			foreach (string strFile in new string[] {"Default_Options.opt", "Mess.xsl", "MESS.chm"})
			{
				string strBuilt = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strFile);
				if (System.IO.File.Exists(strBuilt))
				{
					System.IO.File.Copy(strBuilt, System.IO.Path.Combine(Application.StartupPath, strFile), true);
				}
			}
			System.IO.File.Delete(Application.StartupPath + @"\User_Options.opt");
			System.IO.File.Delete(Application.StartupPath + @"\User_Servers.opt");
			System.IO.File.Delete(Application.StartupPath + @"\Default_Servers.opt");
		}

		/// <summary>A new, empty folder under the system's temporary folder.</summary>
		public static string TempDirectory()
		{
			string strDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MESS.Tests." + Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(strDirectory);
			return strDirectory;
		}

		public static object Call(object vobjTarget, string vstrMethod, params object[] vaobjArgs)
		{
			foreach (MethodInfo method in vobjTarget.GetType().GetMethods(ALL))
			{
				if (method.Name == vstrMethod && method.GetParameters().Length == vaobjArgs.Length)
				{
					try
					{
						return method.Invoke(vobjTarget, vaobjArgs);
					}
					catch (TargetInvocationException objException)
					{
						throw objException.InnerException;
					}
				}
			}
			throw new MissingMethodException(vobjTarget.GetType().Name, vstrMethod);
		}

		public static T Get<T>(object vobjTarget, string vstrField)
		{
			return (T)vobjTarget.GetType().GetField(vstrField, ALL).GetValue(vobjTarget);
		}

		public static void Set(object vobjTarget, string vstrField, object vobjValue)
		{
			vobjTarget.GetType().GetField(vstrField, ALL).SetValue(vobjTarget, vobjValue);
		}

		/// <summary>
		/// Runs vactAnswer on the next form of type T that opens (a modal dialog shown by the code
		/// under test), from a timer on the UI thread, so the test never waits on the dialog.
		/// </summary>
		public static void Answer<T>(Action<T> vactAnswer) where T : Form
		{
			AnswerWhen(delegate(Form frmOpen) { return frmOpen is T; }, delegate(Form frmOpen) { vactAnswer((T)frmOpen); });
		}

		private static void AnswerWhen(Predicate<Form> vprdMatch, Action<Form> vactAnswer)
		{
			ArrayList alstOpen = new ArrayList(Application.OpenForms);
			Timer tmrAnswer = new Timer();
			tmrAnswer.Interval = 50;
			tmrAnswer.Tick += delegate
			{
				foreach (Form frmOpen in new ArrayList(Application.OpenForms))
				{
					if (vprdMatch(frmOpen) && frmOpen.Visible && !alstOpen.Contains(frmOpen))
					{
						tmrAnswer.Stop();
						tmrAnswer.Dispose();
						vactAnswer(frmOpen);
						return;
					}
				}
			};
			tmrAnswer.Start();
		}

		/// <summary>Answers the next message box with vdlgResult.</summary>
		public static void AnswerMessage(DialogResult vdlgResult)
		{
			AnswerWhen(delegate(Form frmOpen) { return frmOpen.GetType().Name == "MessageBoxForm"; },
				delegate(Form frmBox) { frmBox.DialogResult = vdlgResult; });
		}

		/// <summary>
		/// Answers the next file dialog (Mono's form of it) with vstrFiles, several files each in
		/// quotes, or cancels it when vstrFiles is null.
		/// </summary>
		public static void AnswerFile(string vstrFiles)
		{
			AnswerWhen(delegate(Form frmOpen) { return frmOpen.GetType().Name == "DialogForm"; }, delegate(Form frmDialog)
			{
				FileDialog dlgFile = (FileDialog)frmDialog.GetType().GetField("owner", ALL).GetValue(frmDialog);
				WaitForFolderList(frmDialog);
				if (vstrFiles == null)
				{
					((Button)typeof(FileDialog).GetField("cancelButton", ALL).GetValue(dlgFile)).PerformClick();
					return;
				}
				// The dialog is first taken to the folder of the (first) file, as a user browses there:
				// Mono's dialog refuses any file while it shows a folder that does not exist, and the
				// folder it starts in, the last one kept in ~/.mono, may have been deleted since.
				object objView = typeof(FileDialog).GetField("mwfFileView", ALL).GetValue(dlgFile);
				objView.GetType().GetMethod("ChangeDirectory", new Type[] {typeof(object), typeof(string)})
					.Invoke(objView, new object[] {null, System.IO.Path.GetDirectoryName(vstrFiles.Trim('"').Split('"')[0])});
				WaitForFolderList(frmDialog);
				((Control)typeof(FileDialog).GetField("fileNameComboBox", ALL).GetValue(dlgFile)).Text = vstrFiles;
				((Button)typeof(FileDialog).GetField("openSaveButton", ALL).GetValue(dlgFile)).PerformClick();
			});
		}

		/// <summary>
		/// Mono's dialog lists a folder on a thread of its own, which then hands the list to the
		/// dialog's view. The answer waits for that thread and takes the list, so that no list
		/// is handed to a view whose window the test has already disposed (which ends the run).
		/// </summary>
		public static void WaitForFolderList(Form vfrmDialog)
		{
			FileDialog dlgFile = (FileDialog)vfrmDialog.GetType().GetField("owner", ALL).GetValue(vfrmDialog);
			object objView = typeof(FileDialog).GetField("mwfFileView", ALL).GetValue(dlgFile);
			object objFolders = objView.GetType().GetField("vfs", ALL).GetValue(objView);
			System.Threading.Thread thrdList = (System.Threading.Thread)objFolders.GetType().GetField("worker", ALL).GetValue(objFolders);
			if (thrdList != null)
			{
				thrdList.Join();
			}
			Application.DoEvents();
		}
	}
}
