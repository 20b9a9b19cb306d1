// Stand-in for the SourceGrid2 grid library (and SourceLibrary.Drawing.ContentAlignment),
// written from its callers in src/MESSForm.cs.
// This file: the cell kinds.
using System;
using System.Collections.Generic;
using System.Drawing;
using SourceGrid2.BehaviorModels;

namespace SourceGrid2.Cells.Real
{
	/// <summary>
	/// A cell holding a Value. It knows its place from the row that holds it.
	/// </summary>
	public class Cell
	{
		private static readonly VisualModels.Common mDefaultModel = new VisualModels.Common();

		internal RowInfo mRow;
		private object mValue;
		private int mintColumnSpan = 1;
		private VisualModels.Common mVisualModel = mDefaultModel;

		public Cell(object value)
		{
			mValue = value;
			Behaviors = new List<IBehaviorModel>();
			ServerDB = "";
			Description = "";
		}

		/// <summary>
		/// The type is not kept: the DataModel, if any, says what an edit converts to.
		/// </summary>
		public Cell(object value, Type valueType) : this(value)
		{
		}

		/// <summary>
		/// Setting a different value repaints and raises ValueChanged on the cell's CustomEvents
		/// behaviours.
		/// </summary>
		public object Value
		{
			get { return mValue; }
			set
			{
				if (Equals(mValue, value))
				{
					return;
				}
				mValue = value;
				Invalidate();
				PositionEventArgs e = new PositionEventArgs(new Position(Row, Column), this);
				foreach (IBehaviorModel behavior in Behaviors.ToArray())
				{
					if (behavior is CustomEvents)
					{
						((CustomEvents)behavior).OnValueChanged(Grid != null ? (object)Grid : this, e);
					}
				}
			}
		}

		public virtual string DisplayText
		{
			get { return mValue == null ? "" : mValue.ToString(); }
		}

		public VisualModels.Common VisualModel
		{
			get { return mVisualModel; }
			set
			{
				mVisualModel = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Null means the cell cannot be edited in place.
		/// </summary>
		public DataModels.EditorTextBox DataModel { get; set; }

		public List<IBehaviorModel> Behaviors { get; private set; }

		/// <summary>
		/// Number of columns this cell covers, starting with its own.
		/// </summary>
		public int ColumnSpan
		{
			get { return mintColumnSpan; }
			set
			{
				mintColumnSpan = Math.Max(1, value);
				Invalidate();
			}
		}

		/// <summary>
		/// Server or database name and description that the program keeps on header cells.
		/// </summary>
		public string ServerDB { get; set; }
		public string Description { get; set; }

		public Grid Grid
		{
			get { return mRow == null ? null : mRow.mGrid; }
		}

		/// <summary>
		/// The cell's own row, -1 when it is not in a grid.
		/// </summary>
		public int Row
		{
			get { return mRow == null ? -1 : mRow.Index; }
		}

		/// <summary>
		/// The cell's own (first) column, -1 when it is not in a grid.
		/// </summary>
		public int Column
		{
			get { return mRow == null ? -1 : mRow.mCells.IndexOf(this); }
		}

		internal virtual bool CanEdit
		{
			get { return DataModel != null; }
		}

		internal void Invalidate()
		{
			if (Grid != null)
			{
				Grid.Invalidate();
			}
		}

		internal virtual void DrawContent(Graphics g, Rectangle rc, VisualModels.Common model, Font fnt)
		{
			using (SolidBrush br = new SolidBrush(model.ForeColor))
			{
				g.DrawString(DisplayText, fnt, br, Rectangle.Inflate(rc, -3, -1), model.GetAlignedFormat());
			}
		}
	}

	public class Header : Cell
	{
		private static readonly VisualModels.FlatHeader mDefaultHeaderModel = new VisualModels.FlatHeader();

		public Header() : this(null)
		{
		}

		public Header(object value) : this(value, mDefaultHeaderModel, null)
		{
		}

		public Header(object value, VisualModels.Common visualModel, IBehaviorModel behavior) : base(value)
		{
			VisualModel = visualModel;
			if (behavior != null)
			{
				Behaviors.Add(behavior);
			}
		}
	}

	/// <summary>
	/// A header whose ColumnHeader behaviour can sort the grid by its column.
	/// </summary>
	public class ColumnHeader : Header
	{
		public ColumnHeader(object value, VisualModels.Common visualModel, IBehaviorModel behavior) : base(value, visualModel, behavior)
		{
		}
	}

	/// <summary>
	/// Shows the number of its data row: 1 for the first row under the fixed rows.
	/// </summary>
	public class RowHeaderIndex : Header
	{
		public override string DisplayText
		{
			get { return Grid == null ? "" : (Row - Grid.FixedRows + 1).ToString(); }
		}
	}

	/// <summary>
	/// A bool Value drawn as a check box, with an optional caption.
	/// </summary>
	public class CheckBox : Cell
	{
		private string mstrCaption;

		public CheckBox(string strCaption, bool blnChecked, IBehaviorModel behavior) : base(blnChecked)
		{
			mstrCaption = strCaption == null ? "" : strCaption;
			if (behavior != null)
			{
				Behaviors.Add(behavior);
			}
		}

		internal bool Checked
		{
			get { return Value is bool && (bool)Value; }
			set { Value = value; }
		}

		public override string DisplayText
		{
			get { return mstrCaption; }
		}

		internal override void DrawContent(Graphics g, Rectangle rc, VisualModels.Common model, Font fnt)
		{
			int intSize = Math.Min(13, rc.Height - 4);
			string strAlign = model.TextAlignment.ToString();
			int intX = strAlign.EndsWith("Left") ? rc.Left + 3 : (strAlign.EndsWith("Right") ? rc.Right - intSize - 4 : rc.Left + (rc.Width - intSize) / 2);
			Rectangle rcBox = new Rectangle(intX, rc.Top + (rc.Height - intSize) / 2, intSize, intSize);
			g.FillRectangle(Brushes.White, rcBox);
			g.DrawRectangle(SystemPens.ControlDarkDark, rcBox);
			using (Pen pen = new Pen(model.ForeColor, 2))
			using (SolidBrush br = new SolidBrush(model.ForeColor))
			{
				if (Checked)
				{
					g.DrawLines(pen, new Point[] { new Point(rcBox.Left + 3, rcBox.Top + intSize / 2),
						new Point(rcBox.Left + intSize / 2 - 1, rcBox.Bottom - 4), new Point(rcBox.Right - 3, rcBox.Top + 3) });
				}
				Rectangle rcText = new Rectangle(rcBox.Right + 2, rc.Top, Math.Max(0, rc.Right - rcBox.Right - 2), rc.Height);
				g.DrawString(mstrCaption, fnt, br, rcText, model.GetAlignedFormat());
			}
		}
	}

	/// <summary>
	/// Value is the password; it shows as one '*' a character and edits in a masked box.
	/// </summary>
	public class PasswordCell : Cell
	{
		public PasswordCell(string strPassword) : base(strPassword)
		{
		}

		public override string DisplayText
		{
			get { return new string('*', Value == null ? 0 : Value.ToString().Length); }
		}

		internal override bool CanEdit
		{
			get { return true; }
		}
	}
}
