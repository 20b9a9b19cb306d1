// Stand-in for the SourceGrid2 grid library (and SourceLibrary.Drawing.ContentAlignment),
// written from its callers in src/MESSForm.cs.
// This file: the visual, data and behaviour models that cells share.
using System;
using System.Drawing;
using SourceGrid2.Cells.Real;

namespace SourceLibrary.Drawing
{
	public enum ContentAlignment
	{
		TopLeft = 1, TopCenter = 2, TopRight = 4,
		MiddleLeft = 16, MiddleCenter = 32, MiddleRight = 64,
		BottomLeft = 256, BottomCenter = 512, BottomRight = 1024
	}
}

namespace SourceGrid2.VisualModels
{
	/// <summary>
	/// How a cell looks: a plain cell with grid lines. Cells hold a reference to a (usually
	/// shared) model and every paint reads it, so a colour change shows on the next Refresh.
	/// </summary>
	public class Common
	{
		public Common()
		{
			BackColor = Color.White;
			ForeColor = Color.Black;
			TextAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleLeft;
			StringFormat = new StringFormat(StringFormatFlags.NoWrap);
		}

		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public SourceLibrary.Drawing.ContentAlignment TextAlignment { get; set; }
		public StringFormat StringFormat { get; set; }

		/// <summary>
		/// A separate copy of this model. The read-only flag is not used.
		/// </summary>
		public virtual object Clone(bool vblnReadOnly)
		{
			Common model = (Common)MemberwiseClone();
			model.StringFormat = (StringFormat)StringFormat.Clone();
			return model;
		}

		internal virtual Color GetBackColor(Cell cell)
		{
			return BackColor;
		}

		internal virtual Color GetLineColor()
		{
			return Color.FromArgb(208, 208, 208);
		}

		/// <summary>
		/// Back colour, a line on the right and bottom, then the cell's own content.
		/// </summary>
		internal void DrawCell(Graphics g, Cell cell, Rectangle rc, Font fnt)
		{
			using (SolidBrush br = new SolidBrush(GetBackColor(cell)))
			{
				g.FillRectangle(br, rc);
			}
			using (Pen pen = new Pen(GetLineColor()))
			{
				g.DrawLine(pen, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
				g.DrawLine(pen, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
			}
			cell.DrawContent(g, rc, this, fnt);
		}

		/// <summary>
		/// The model's StringFormat with its alignment set from TextAlignment.
		/// </summary>
		internal StringFormat GetAlignedFormat()
		{
			int intAlign = (int)TextAlignment;
			StringFormat.Alignment = (intAlign & 0x111) != 0 ? StringAlignment.Near : ((intAlign & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far);
			StringFormat.LineAlignment = intAlign < 16 ? StringAlignment.Near : (intAlign < 256 ? StringAlignment.Center : StringAlignment.Far);
			return StringFormat;
		}
	}

	/// <summary>
	/// A flat header: its own back colour and a darker line on the right and bottom.
	/// </summary>
	public class FlatHeader : Common
	{
		public FlatHeader()
		{
			BackColor = SystemColors.Control;
			ForeColor = SystemColors.ControlText;
			TextAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleCenter;
		}

		internal override Color GetLineColor()
		{
			return SystemColors.ControlDark;
		}
	}

	/// <summary>
	/// BackColor on odd data rows (the first row under the fixed rows is 1), BackColor2 on
	/// even ones.
	/// </summary>
	public class CommonAlternate : Common
	{
		public CommonAlternate()
		{
			BackColor2 = Color.FromArgb(240, 240, 240);
		}

		public Color BackColor2 { get; set; }

		internal override Color GetBackColor(Cell cell)
		{
			Grid grid = cell.Grid;
			return (grid != null && (cell.Row - grid.FixedRows) % 2 == 1) ? BackColor2 : BackColor;
		}
	}

	/// <summary>
	/// Alternating model for check box cells; the box is centred.
	/// </summary>
	public class CheckBoxAlternate : CommonAlternate
	{
		public CheckBoxAlternate()
		{
			TextAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleCenter;
		}
	}
}

namespace SourceGrid2.DataModels
{
	/// <summary>
	/// Marks a cell as editable in place with a text box; the text is converted to ValueType.
	/// </summary>
	public class EditorTextBox
	{
		public EditorTextBox(Type valueType)
		{
			ValueType = valueType;
		}

		public Type ValueType { get; private set; }

		internal object Parse(string strText)
		{
			return (ValueType == null || ValueType == typeof(string)) ? strText : Convert.ChangeType(strText, ValueType);
		}
	}
}

namespace SourceGrid2.BehaviorModels
{
	public interface IBehaviorModel
	{
	}

	/// <summary>
	/// Events of the cells that carry this behaviour: the pointer entered the cell, or the
	/// cell's Value changed (by edit, toggle or code).
	/// </summary>
	public class CustomEvents : IBehaviorModel
	{
		public event PositionEventHandler MouseEnter;
		public event PositionEventHandler ValueChanged;

		internal void OnMouseEnter(object sender, PositionEventArgs e)
		{
			if (MouseEnter != null)
			{
				MouseEnter(sender, e);
			}
		}

		internal void OnValueChanged(object sender, PositionEventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(sender, e);
			}
		}
	}

	/// <summary>
	/// A column header: a click sorts the data rows by its column when EnableSort is set.
	/// </summary>
	public class ColumnHeader : IBehaviorModel
	{
		public ColumnHeader(bool vblnEnableSort)
		{
			EnableSort = vblnEnableSort;
		}

		public bool EnableSort { get; set; }
	}

	/// <summary>
	/// A click on a check box cell with this behaviour toggles it.
	/// </summary>
	public class CheckBox : IBehaviorModel
	{
	}
}
