// Stand-in for the SourceGrid2 grid library (and SourceLibrary.Drawing.ContentAlignment),
// written from its callers in src/MESSForm.cs.
// This file: the grid control (layout, painting, scrolling, mouse, keys, in-place edit).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
	/// <summary>
	/// A grid of cells in rows and columns. The first FixedRows rows and FixedColumns columns
	/// stay in view while the rest scrolls. Selection is by whole rows.
	/// </summary>
	public class Grid : Panel
	{
		private int mintFixedRows;
		private int mintFixedColumns;

		private HScrollBar mhsbScroll;
		private VScrollBar mvsbScroll;
		private int mintViewWidth;
		private int mintViewHeight;

		private TextBox mtxtEditor;
		private Cell mEditCell;
		private Cell mMouseCell;
		private int mintSortColumn = -1;
		private bool mblnSortAscending;

		public Grid()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			TabStop = true;
			Rows = new RowInfoCollection(this);
			Columns = new ColumnInfoCollection(this);
			Selection = new Selection(this);

			mhsbScroll = new HScrollBar();
			mhsbScroll.Visible = false;
			mhsbScroll.ValueChanged += new EventHandler(Scroll_ValueChanged);
			mvsbScroll = new VScrollBar();
			mvsbScroll.Visible = false;
			mvsbScroll.ValueChanged += new EventHandler(Scroll_ValueChanged);
			Controls.Add(mhsbScroll);
			Controls.Add(mvsbScroll);
		}

		public Cell this[int intRow, int intCol]
		{
			get { return Rows[intRow].GetCell(intCol); }
			set { Rows[intRow].SetCell(intCol, value); }
		}

		public RowInfoCollection Rows { get; private set; }
		public ColumnInfoCollection Columns { get; private set; }
		public Selection Selection { get; private set; }

		public int RowsCount
		{
			get { return Rows.Count; }
			set
			{
				if (value > Rows.Count)
				{
					Rows.InsertRange(Rows.Count, value - Rows.Count);
				}
				else if (value < Rows.Count)
				{
					Rows.RemoveRange(value, Rows.Count - value);
				}
			}
		}

		public int ColumnsCount
		{
			get { return Columns.Count; }
			set
			{
				if (value > Columns.Count)
				{
					Columns.InsertRange(Columns.Count, value - Columns.Count);
				}
				else if (value < Columns.Count)
				{
					Columns.RemoveRange(value, Columns.Count - value);
				}
			}
		}

		public void Redim(int intRows, int intCols)
		{
			ColumnsCount = intCols;
			RowsCount = intRows;
		}

		public int FixedRows
		{
			get { return mintFixedRows; }
			set
			{
				mintFixedRows = value;
				OnStructureChanged();
			}
		}

		public int FixedColumns
		{
			get { return mintFixedColumns; }
			set
			{
				mintFixedColumns = value;
				OnStructureChanged();
			}
		}

		public Range CompleteRange
		{
			get { return new Range(0, 0, Rows.Count - 1, Columns.Count - 1); }
		}

		/// <summary>
		/// The cell at the focus row and column, null when no row has the focus.
		/// </summary>
		public Cell FocusCell
		{
			get
			{
				RowInfo row = Selection.RealFocusRow;
				if (row == null || Columns.Count == 0)
				{
					return null;
				}
				return row.GetCell(Math.Min(Selection.mintFocusColumn, Columns.Count - 1));
			}
		}

		// Values set by the designer that nothing reads.
		public int AutoSizeMinHeight { get; set; }
		public int AutoSizeMinWidth { get; set; }
		public bool AutoStretchColumnsToFitWidth { get; set; }
		public bool AutoStretchRowsToFitHeight { get; set; }
		public ContextMenuStyle ContextMenuStyle { get; set; }
		public bool CustomSort { get; set; }
		public bool GridToolTipActive { get; set; }
		public GridSpecialKeys SpecialKeys { get; set; }

		/// <summary>
		/// Widens every column by the same amount so the columns fill the visible width.
		/// </summary>
		public void StretchColumnsToFitWidth()
		{
			int intCols = Columns.Count;
			if (intCols == 0)
			{
				return;
			}
			UpdateScrollBars();
			int intExtra = mintViewWidth - ColumnLeft(intCols);
			if (intExtra <= 0)
			{
				return;
			}
			for (int intCol = 0; intCol < intCols; intCol++)
			{
				Columns.mList[intCol].Width += intExtra / intCols + (intCol == intCols - 1 ? intExtra % intCols : 0);
			}
		}

		/// <summary>
		/// Sorts the data rows (under the fixed rows) by one column. Whole rows move, so keys,
		/// selection and focus stay with their rows.
		/// </summary>
		private void SortRangeRows(int intColumn, bool blnAscending)
		{
			EndEdit(true);
			int intFirst = Math.Min(mintFixedRows, Rows.Count);
			List<RowInfo> lstData = Rows.mList.GetRange(intFirst, Rows.Count - intFirst);
			lstData.Sort(delegate(RowInfo rowA, RowInfo rowB)
			{
				// Cell values are compared as text, ignoring case, so the numbers 10 and 9 sort as
				// "10" before "9". SourceGrid2 sorts by the cell values themselves through a
				// comparer. Rows whose text is equal keep their earlier order, because the tie is
				// broken on Index.
				int intResult = string.Compare(Convert.ToString(rowA.Cells.GetValue(intColumn)), Convert.ToString(rowB.Cells.GetValue(intColumn)), StringComparison.CurrentCultureIgnoreCase);
				return intResult != 0 ? (blnAscending ? intResult : -intResult) : rowA.Index.CompareTo(rowB.Index);
			});
			Rows.mList.RemoveRange(intFirst, lstData.Count);
			Rows.mList.AddRange(lstData);
			Rows.Reindex();
			mintSortColumn = intColumn;
			mblnSortAscending = blnAscending;
		}

		internal void OnStructureChanged()
		{
			mMouseCell = null;
			UpdateScrollBars();
			Invalidate();
		}

		internal void OnColumnsChanged()
		{
			mintSortColumn = -1;
			OnStructureChanged();
		}

		/// <summary>
		/// Every row gets this one height, worked out from the font, and it changes only when the
		/// font does. In SourceGrid2 each RowInfo keeps its own Height, which can be set row by
		/// row.
		/// </summary>
		private int RowHeight
		{
			get { return Font.Height + 6; }
		}

		/// <summary>
		/// Left edge of a column (or, with Count, the total width) before any scrolling.
		/// </summary>
		private int ColumnLeft(int intCol)
		{
			int intLeft = 0;
			for (int intIdx = 0; intIdx < intCol; intIdx++)
			{
				intLeft += Columns.mList[intIdx].Width;
			}
			return intLeft;
		}

		private int FixedWidth
		{
			get { return ColumnLeft(Math.Min(mintFixedColumns, Columns.Count)); }
		}

		private int FixedHeight
		{
			get { return Math.Min(mintFixedRows, Rows.Count) * RowHeight; }
		}

		private int ScrollX
		{
			get { return mhsbScroll.Visible ? mhsbScroll.Value : 0; }
		}

		private int ScrollY
		{
			get { return mvsbScroll.Visible ? mvsbScroll.Value : 0; }
		}

		/// <summary>
		/// Shows the scroll bars the content needs and sets their ranges (in pixels of the
		/// scrolling part).
		/// </summary>
		private void UpdateScrollBars()
		{
			Size szClient = ClientSize;
			int intTotalW = ColumnLeft(Columns.Count);
			int intTotalH = Rows.Count * RowHeight;
			int intBarW = SystemInformation.VerticalScrollBarWidth;
			int intBarH = SystemInformation.HorizontalScrollBarHeight;
			bool blnV = intTotalH > szClient.Height;
			bool blnH = intTotalW > szClient.Width - (blnV ? intBarW : 0);
			if (blnH && !blnV)
			{
				blnV = intTotalH > szClient.Height - intBarH;
			}
			mintViewWidth = Math.Max(0, szClient.Width - (blnV ? intBarW : 0));
			mintViewHeight = Math.Max(0, szClient.Height - (blnH ? intBarH : 0));

			SetBar(mvsbScroll, blnV, new Rectangle(mintViewWidth, 0, intBarW, mintViewHeight),
				intTotalH - FixedHeight, mintViewHeight - FixedHeight, RowHeight);
			SetBar(mhsbScroll, blnH, new Rectangle(0, mintViewHeight, mintViewWidth, intBarH),
				intTotalW - FixedWidth, mintViewWidth - FixedWidth, 20);
		}

		private static void SetBar(ScrollBar bar, bool blnVisible, Rectangle rc, int intContent, int intView, int intSmall)
		{
			intView = Math.Max(1, intView);
			bar.Bounds = rc;
			bar.Maximum = Math.Max(0, intContent - 1);
			bar.LargeChange = intView;
			bar.SmallChange = intSmall;
			bar.Value = blnVisible ? Math.Min(bar.Value, Math.Max(0, intContent - intView)) : 0;
			bar.Visible = blnVisible;
		}

		private int[] ColumnLefts()
		{
			int[] aintLeft = new int[Columns.Count + 1];
			for (int intCol = 0; intCol < Columns.Count; intCol++)
			{
				aintLeft[intCol + 1] = aintLeft[intCol] + Columns.mList[intCol].Width;
			}
			return aintLeft;
		}

		private int ColumnX(int[] aintLeft, int intCol)
		{
			return intCol < mintFixedColumns ? aintLeft[intCol] : aintLeft[intCol] - ScrollX;
		}

		private int RowY(int intRow)
		{
			return intRow < mintFixedRows ? intRow * RowHeight : intRow * RowHeight - ScrollY;
		}

		/// <summary>
		/// Screen rectangle of a cell, over all the columns it spans. A span that starts in a
		/// fixed column reaches at least to the end of the fixed area.
		/// </summary>
		private Rectangle CellRectangle(int[] aintLeft, int intRow, int intCol, int intSpan)
		{
			int intLast = Math.Min(intCol + intSpan, Columns.Count) - 1;
			int intLeft = ColumnX(aintLeft, intCol);
			int intRight = ColumnX(aintLeft, intLast) + Columns.mList[intLast].Width;
			if (intCol < mintFixedColumns && intLast >= mintFixedColumns)
			{
				intRight = Math.Max(intRight, aintLeft[Math.Min(mintFixedColumns, Columns.Count)]);
			}
			return new Rectangle(intLeft, RowY(intRow), Math.Max(0, intRight - intLeft), RowHeight);
		}

		/// <summary>
		/// Row and column under a point of the client area, or Position.Empty.
		/// </summary>
		private Position PositionAtPoint(Point pt)
		{
			if (pt.X < 0 || pt.Y < 0 || pt.X >= mintViewWidth || pt.Y >= mintViewHeight)
			{
				return Position.Empty;
			}
			int intRow = pt.Y < FixedHeight ? pt.Y / RowHeight : (pt.Y + ScrollY) / RowHeight;
			int[] aintLeft = ColumnLefts();
			int intX = pt.X < FixedWidth ? pt.X : pt.X + ScrollX;
			int intCol = -1;
			for (int intIdx = pt.X < FixedWidth ? 0 : mintFixedColumns; intIdx < Columns.Count; intIdx++)
			{
				if (intX >= aintLeft[intIdx] && intX < aintLeft[intIdx + 1])
				{
					intCol = intIdx;
					break;
				}
			}
			if (intRow >= Rows.Count || intCol < 0)
			{
				return Position.Empty;
			}
			return new Position(intRow, intCol);
		}

		/// <summary>
		/// Scrolls so that a data row is entirely in view.
		/// </summary>
		internal void EnsureVisible(int intRow)
		{
			if (!mvsbScroll.Visible || intRow < mintFixedRows)
			{
				return;
			}
			int intTop = (intRow - mintFixedRows) * RowHeight;
			int intView = Math.Max(RowHeight, mintViewHeight - FixedHeight);
			int intValue = mvsbScroll.Value;
			if (intTop < intValue)
			{
				intValue = intTop;
			}
			else if (intTop + RowHeight > intValue + intView)
			{
				intValue = intTop + RowHeight - intView;
			}
			mvsbScroll.Value = Math.Max(0, Math.Min(intValue, mvsbScroll.Maximum - mvsbScroll.LargeChange + 1));
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateScrollBars();
			Invalidate();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			OnStructureChanged();
		}

		private void Scroll_ValueChanged(object sender, EventArgs e)
		{
			EndEdit(true);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			if (Columns.Count == 0)
			{
				return;
			}
			int[] aintLeft = ColumnLefts();
			int intFixedW = FixedWidth;
			int intFixedH = FixedHeight;
			// Scrolling cells first, then the fixed columns over them, then the fixed rows.
			PaintCells(g, aintLeft, false, false, new Rectangle(intFixedW, intFixedH, mintViewWidth - intFixedW, mintViewHeight - intFixedH));
			PaintCells(g, aintLeft, false, true, new Rectangle(0, intFixedH, mintViewWidth, mintViewHeight - intFixedH));
			PaintSelection(g, aintLeft, new Rectangle(0, intFixedH, mintViewWidth, mintViewHeight - intFixedH));
			PaintCells(g, aintLeft, true, false, new Rectangle(intFixedW, 0, mintViewWidth - intFixedW, intFixedH));
			PaintCells(g, aintLeft, true, true, new Rectangle(0, 0, mintViewWidth, intFixedH));
			g.ResetClip();
		}

		private void PaintCells(Graphics g, int[] aintLeft, bool blnFixedRows, bool blnFixedCols, Rectangle rcClip)
		{
			if (rcClip.Width <= 0 || rcClip.Height <= 0)
			{
				return;
			}
			g.SetClip(rcClip);
			int intFirst = blnFixedRows ? 0 : mintFixedRows + ScrollY / RowHeight;
			int intLast = blnFixedRows ? Math.Min(mintFixedRows, Rows.Count) - 1 : Math.Min(Rows.Count - 1, mintFixedRows + (ScrollY + mintViewHeight) / RowHeight);
			for (int intRow = intFirst; intRow <= intLast; intRow++)
			{
				RowInfo row = Rows.mList[intRow];
				for (int intCol = 0; intCol < Columns.Count; intCol++)
				{
					Cell cell = row.mCells[intCol];
					if (cell == null || (intCol < mintFixedColumns) != blnFixedCols || row.GetCell(intCol) != cell)
					{
						continue;
					}
					Rectangle rc = CellRectangle(aintLeft, intRow, intCol, cell.ColumnSpan);
					if (rc.Right <= rcClip.Left || rc.Left >= rcClip.Right || rc.Width == 0)
					{
						continue;
					}
					(cell.VisualModel != null ? cell.VisualModel : new VisualModels.Common()).DrawCell(g, cell, rc, Font);
				}
			}
		}

		/// <summary>
		/// Tints the selected rows and draws the selection border around each block of
		/// consecutive selected rows.
		/// </summary>
		private void PaintSelection(Graphics g, int[] aintLeft, Rectangle rcClip)
		{
			if (rcClip.Width <= 0 || rcClip.Height <= 0)
			{
				return;
			}
			g.SetClip(rcClip);
			int intLast = Columns.Count - 1;
			int intRight = Math.Min(mintViewWidth, ColumnX(aintLeft, intLast) + Columns.mList[intLast].Width);
			RectangleBorder border = Selection.Border;
			using (SolidBrush br = new SolidBrush(Color.FromArgb(50, SystemColors.Highlight)))
			using (Pen pen = new Pen(border.Color, Math.Max(1, border.Width)))
			{
				pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
				int intRow = mintFixedRows;
				while (intRow < Rows.Count)
				{
					if (!Rows.mList[intRow].mblnSelected)
					{
						intRow++;
						continue;
					}
					int intStart = intRow;
					while (intRow < Rows.Count && Rows.mList[intRow].mblnSelected)
					{
						intRow++;
					}
					Rectangle rc = new Rectangle(0, RowY(intStart), intRight, (intRow - intStart) * RowHeight);
					g.FillRectangle(br, rc);
					if (Selection.BorderMode != SelectionBorderMode.None && border.Width > 0)
					{
						g.DrawRectangle(pen, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
					}
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			EndEdit(true);
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			Focus();
			Position pos = PositionAtPoint(e.Location);
			if (pos.Row < 0)
			{
				return;
			}
			Cell cell = this[pos.Row, pos.Column];
			if (pos.Row < mintFixedRows)
			{
				ClickHeader(cell);
				return;
			}
			Selection.FocusAt(Rows[pos.Row], pos.Column, (ModifierKeys & Keys.Control) != 0, (ModifierKeys & Keys.Shift) != 0);
			if (cell is Cells.Real.CheckBox && cell.Behaviors.Exists(delegate(BehaviorModels.IBehaviorModel behavior) { return behavior is BehaviorModels.CheckBox; }))
			{
				((Cells.Real.CheckBox)cell).Checked = !((Cells.Real.CheckBox)cell).Checked;
			}
		}

		/// <summary>
		/// A header with a ColumnHeader behaviour that has EnableSort sorts by its column; a
		/// second click on the same column reverses the order.
		/// </summary>
		private void ClickHeader(Cell cell)
		{
			if (cell != null && cell.Behaviors.Exists(delegate(BehaviorModels.IBehaviorModel behavior)
				{ return behavior is BehaviorModels.ColumnHeader && ((BehaviorModels.ColumnHeader)behavior).EnableSort; }))
			{
				SortRangeRows(cell.Column, cell.Column == mintSortColumn ? !mblnSortAscending : true);
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			Position pos = PositionAtPoint(e.Location);
			if (pos.Row >= mintFixedRows)
			{
				BeginEdit(this[pos.Row, pos.Column]);
			}
		}

		/// <summary>
		/// Raises MouseEnter of the CustomEvents behaviours when the pointer comes onto another
		/// cell. The position given is the cell's own (first column of a span).
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Position pos = PositionAtPoint(e.Location);
			Cell cell = pos.Row < 0 ? null : this[pos.Row, pos.Column];
			if (cell == mMouseCell)
			{
				return;
			}
			mMouseCell = cell;
			if (cell == null)
			{
				return;
			}
			PositionEventArgs args = new PositionEventArgs(new Position(cell.Row, cell.Column), cell);
			foreach (BehaviorModels.IBehaviorModel behavior in cell.Behaviors.ToArray())
			{
				if (behavior is BehaviorModels.CustomEvents)
				{
					((BehaviorModels.CustomEvents)behavior).OnMouseEnter(this, args);
				}
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			mMouseCell = null;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (mvsbScroll.Visible)
			{
				int intValue = mvsbScroll.Value - e.Delta / 120 * 3 * RowHeight;
				mvsbScroll.Value = Math.Max(0, Math.Min(intValue, mvsbScroll.Maximum - mvsbScroll.LargeChange + 1));
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.F2)
			{
				BeginEdit(FocusCell);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Edits a cell that has a data model (or a password cell) with a text box over it.
		/// Enter or leaving the box commits, Escape cancels.
		/// </summary>
		private void BeginEdit(Cell cell)
		{
			if (cell == null || !cell.CanEdit || cell.Grid != this)
			{
				return;
			}
			EndEdit(true);
			EnsureVisible(cell.Row);
			if (mtxtEditor == null)
			{
				mtxtEditor = new TextBox();
				mtxtEditor.Visible = false;
				mtxtEditor.BorderStyle = BorderStyle.FixedSingle;
				mtxtEditor.KeyDown += new KeyEventHandler(Editor_KeyDown);
				mtxtEditor.Leave += new EventHandler(Editor_Leave);
				Controls.Add(mtxtEditor);
			}
			mEditCell = cell;
			Rectangle rc = CellRectangle(ColumnLefts(), cell.Row, cell.Column, cell.ColumnSpan);
			mtxtEditor.Font = Font;
			mtxtEditor.PasswordChar = cell is PasswordCell ? '*' : '\0';
			mtxtEditor.Text = cell.Value == null ? "" : cell.Value.ToString();
			mtxtEditor.Bounds = rc;
			mtxtEditor.Visible = true;
			mtxtEditor.BringToFront();
			mtxtEditor.Focus();
			mtxtEditor.SelectAll();
		}

		internal void EndEdit(bool blnCommit)
		{
			if (mEditCell == null)
			{
				return;
			}
			Cell cell = mEditCell;
			mEditCell = null;
			string strText = mtxtEditor.Text;
			bool blnHadFocus = mtxtEditor.Focused;
			mtxtEditor.Visible = false;
			if (blnHadFocus)
			{
				Focus();
			}
			if (blnCommit && cell.Grid == this)
			{
				try
				{
					cell.Value = cell.DataModel != null ? cell.DataModel.Parse(strText) : strText;
				}
				catch (FormatException)
				{
				}
			}
		}

		private void Editor_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
			{
				EndEdit(e.KeyCode == Keys.Enter);
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}

		private void Editor_Leave(object sender, EventArgs e)
		{
			EndEdit(true);
		}
	}
}
