// Stands in for MenuImageExtension.MenuImage, the extender component that measures and draws
// owner-drawn menu items: an image from a shared ImageList, the text with its mnemonic, the
// shortcut, separators, the highlight and the disabled look. Written from MESSForm's calls only.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;

namespace MenuImageExtension
{
	public class MenuImage : Component
	{
		private const int IMAGE_MARGIN = 24;
		private const int TEXT_GAP = 24;
		private const int RIGHT_MARGIN = 12;
		private const int MIN_HEIGHT = 20;
		private const int SEPARATOR_HEIGHT = 8;

		// MenuItem -> image index as given to SetMenuImage (may be null)
		private Hashtable mhshItems = new Hashtable();
		private ImageList mimlImages;

		public MenuImage(IContainer vcntContainer)
		{
			vcntContainer.Add(this);
		}

		/// <summary>The list the registered image indexes refer to; may be null (no images).</summary>
		public ImageList ImageList
		{
			get{return mimlImages;}
			set{mimlImages = value;}
		}

		/// <summary>
		/// Registers an owner-drawn item: from now on this component measures and draws it.
		/// Calling again for the same item only changes its image index.
		/// </summary>
		public void SetMenuImage(MenuItem vmnuItem, string vstrImageIndex)
		{
			if (!mhshItems.ContainsKey(vmnuItem))
			{
				vmnuItem.MeasureItem += new MeasureItemEventHandler(MenuItem_MeasureItem);
				vmnuItem.DrawItem += new DrawItemEventHandler(MenuItem_DrawItem);
			}
			mhshItems[vmnuItem] = vstrImageIndex;
		}

		private static Font MenuFont
		{
			get{return SystemInformation.MenuFont;}
		}

		private static StringFormat CreateFormat()
		{
			StringFormat fmtText = new StringFormat();
			fmtText.HotkeyPrefix = HotkeyPrefix.None;
			fmtText.LineAlignment = StringAlignment.Center;
			fmtText.FormatFlags |= StringFormatFlags.NoWrap;
			return fmtText;
		}

		/// <summary>
		/// The text as shown: the mnemonic '&amp;' removed and "&amp;&amp;" shown as one '&amp;'. The mnemonic
		/// is underlined by hand, as small fonts lose the underline HotkeyPrefix.Show draws.
		/// </summary>
		private static string PlainText(string vstrText)
		{
			StringBuilder sbText = new StringBuilder();
			for (int intIdx=0; intIdx<vstrText.Length; intIdx++)
			{
				if (vstrText[intIdx] == '&' && intIdx < vstrText.Length-1)
				{
					intIdx++;
				}
				sbText.Append(vstrText[intIdx]);
			}
			return sbText.ToString();
		}

		/// <summary>Index in PlainText of the first mnemonic character, or -1 when there is none.</summary>
		private static int MnemonicIndex(string vstrText)
		{
			int intPlain = 0;
			for (int intIdx=0; intIdx<vstrText.Length-1; intIdx++)
			{
				if (vstrText[intIdx] == '&')
				{
					intIdx++;
					if (vstrText[intIdx] != '&')
					{
						return intPlain;
					}
				}
				intPlain++;
			}
			return -1;
		}

		/// <summary>The shortcut as a menu shows it ("Ctrl+N", "Alt+F4"), or "" when none is shown.</summary>
		private static string ShortcutText(MenuItem vmnuItem)
		{
			if (!vmnuItem.ShowShortcut || vmnuItem.Shortcut == Shortcut.None)
			{
				return "";
			}
			Keys keyAll = (Keys)vmnuItem.Shortcut;
			Keys keyCode = keyAll & Keys.KeyCode;
			string strText = "";
			if ((keyAll & Keys.Control) != 0)
			{
				strText += "Ctrl+";
			}
			if ((keyAll & Keys.Shift) != 0)
			{
				strText += "Shift+";
			}
			if ((keyAll & Keys.Alt) != 0)
			{
				strText += "Alt+";
			}
			switch (keyCode)
			{
				case Keys.Insert: return strText + "Ins";
				case Keys.Delete: return strText + "Del";
			}
			if (keyCode >= Keys.D0 && keyCode <= Keys.D9)
			{
				return strText + (char)('0' + (keyCode - Keys.D0));
			}
			return strText + keyCode.ToString();
		}

		/// <summary>The image at this item's index in the current ImageList, or null.</summary>
		private Image ItemImage(MenuItem vmnuItem)
		{
			string strIndex = mhshItems[vmnuItem] as string;
			int intIndex;
			if (mimlImages == null || strIndex == null || !Int32.TryParse(strIndex, out intIndex))
			{
				return null;
			}
			if (intIndex < 0 || intIndex >= mimlImages.Images.Count)
			{
				return null;
			}
			return mimlImages.Images[intIndex];
		}

		private void MenuItem_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			MenuItem mnuItem = (MenuItem)sender;
			if (mnuItem.Text == "-")
			{
				e.ItemHeight = SEPARATOR_HEIGHT;
				e.ItemWidth = IMAGE_MARGIN;
				return;
			}
			using (StringFormat fmtText = CreateFormat())
			{
				SizeF sizText = e.Graphics.MeasureString(PlainText(mnuItem.Text), MenuFont, PointF.Empty, fmtText);
				int intWidth = IMAGE_MARGIN + (int)Math.Ceiling(sizText.Width) + RIGHT_MARGIN;
				string strShortcut = ShortcutText(mnuItem);
				if (strShortcut.Length > 0)
				{
					intWidth += TEXT_GAP + (int)Math.Ceiling(e.Graphics.MeasureString(strShortcut, MenuFont).Width);
				}
				e.ItemWidth = intWidth;
				e.ItemHeight = Math.Max(MIN_HEIGHT, (int)Math.Ceiling(sizText.Height) + 4);
			}
		}

		private void MenuItem_DrawItem(object sender, DrawItemEventArgs e)
		{
			MenuItem mnuItem = (MenuItem)sender;
			Graphics g = e.Graphics;
			Rectangle rctItem = e.Bounds;
			bool blnDisabled = !mnuItem.Enabled || (e.State & (DrawItemState.Disabled | DrawItemState.Grayed)) != 0;
			bool blnSelected = (e.State & DrawItemState.Selected) != 0 && !blnDisabled;

			using (Brush brsBack = new SolidBrush(blnSelected ? SystemColors.Highlight : SystemColors.Menu))
			{
				g.FillRectangle(brsBack, rctItem);
			}

			if (mnuItem.Text == "-")
			{
				int intY = rctItem.Top + rctItem.Height / 2;
				using (Pen penDark = new Pen(SystemColors.ControlDark), penLight = new Pen(SystemColors.ControlLightLight))
				{
					g.DrawLine(penDark, rctItem.Left + 2, intY - 1, rctItem.Right - 2, intY - 1);
					g.DrawLine(penLight, rctItem.Left + 2, intY, rctItem.Right - 2, intY);
				}
				return;
			}

			Image imgItem = ItemImage(mnuItem);
			if (imgItem != null)
			{
				int intX = rctItem.Left + (IMAGE_MARGIN - imgItem.Width) / 2;
				int intY = rctItem.Top + (rctItem.Height - imgItem.Height) / 2;
				if (blnDisabled)
				{
					ControlPaint.DrawImageDisabled(g, imgItem, intX, intY, SystemColors.Menu);
				}
				else
				{
					g.DrawImage(imgItem, intX, intY, imgItem.Width, imgItem.Height);
				}
			}

			Color clrText = blnDisabled ? SystemColors.GrayText : (blnSelected ? SystemColors.HighlightText : SystemColors.MenuText);
			RectangleF rctText = new RectangleF(rctItem.Left + IMAGE_MARGIN, rctItem.Top, rctItem.Width - IMAGE_MARGIN - RIGHT_MARGIN, rctItem.Height);
			string strText = PlainText(mnuItem.Text);
			int intMnemonic = (e.State & DrawItemState.NoAccelerator) == 0 ? MnemonicIndex(mnuItem.Text) : -1;
			using (StringFormat fmtText = CreateFormat())
			using (Brush brsText = new SolidBrush(clrText))
			{
				g.DrawString(strText, MenuFont, brsText, rctText, fmtText);
				if (intMnemonic >= 0)
				{
					fmtText.SetMeasurableCharacterRanges(new CharacterRange[] {new CharacterRange(intMnemonic, 1)});
					RectangleF rctChar = g.MeasureCharacterRanges(strText, MenuFont, rctText, fmtText)[0].GetBounds(g);
					// One pixel below the baseline of the vertically centred line
					float sngLine = MenuFont.GetHeight(g);
					FontFamily ffMenu = MenuFont.FontFamily;
					float sngAscent = sngLine * ffMenu.GetCellAscent(MenuFont.Style) / ffMenu.GetLineSpacing(MenuFont.Style);
					float sngY = rctText.Top + (rctText.Height - sngLine) / 2 + sngAscent + 1;
					using (Pen penLine = new Pen(clrText))
					{
						g.DrawLine(penLine, rctChar.Left + 1, sngY, rctChar.Right - 1, sngY);
					}
				}
				string strShortcut = ShortcutText(mnuItem);
				if (strShortcut.Length > 0)
				{
					fmtText.Alignment = StringAlignment.Far;
					g.DrawString(strShortcut, MenuFont, brsText, rctText, fmtText);
				}
				if (mnuItem.IsParent)
				{
					// Submenu arrow in the right margin
					int intX = rctItem.Right - RIGHT_MARGIN + 3;
					int intY = rctItem.Top + rctItem.Height / 2;
					g.FillPolygon(brsText, new Point[] {new Point(intX, intY - 4), new Point(intX + 4, intY), new Point(intX, intY + 4)});
				}
			}
		}
	}
}
