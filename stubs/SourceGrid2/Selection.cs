// Stand-in for the SourceGrid2 grid library (and SourceLibrary.Drawing.ContentAlignment),
// written from its callers in src/MESSForm.cs.
// This file: positions, ranges, event arguments, enums and the row selection.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SourceGrid2
{
	public enum GridSelectionMode { Cell, Row, Column }

	public enum SelectionBorderMode { None, FocusCell, All }

	public enum ContextMenuStyle { None = 0, ColumnResize = 1, RowResize = 2, AutoSize = 4 }

	/// <summary>
	/// Keys the grid handles by itself. Only stored; the designer sets it from an int.
	/// </summary>
	[Flags]
	public enum GridSpecialKeys { None = 0, Ctrl_C = 1, Ctrl_V = 2, Ctrl_X = 4, Delete = 8, Arrows = 16, Tab = 32, PageDownUp = 64, Enter = 128, Escape = 256, Control = 512, Shift = 1024 }

	public struct Position
	{
		internal static readonly Position Empty = new Position(-1, -1);

		public Position(int intRow, int intColumn) : this()
		{
			Row = intRow;
			Column = intColumn;
		}

		public int Row { get; private set; }
		public int Column { get; private set; }
	}

	public struct Range
	{
		private int mintFirstRow;
		private int mintLastRow;
		private int mintFirstCol;
		private int mintLastCol;

		public Range(int intStartRow, int intStartCol, int intEndRow, int intEndCol)
		{
			mintFirstRow = Math.Min(intStartRow, intEndRow);
			mintLastRow = Math.Max(intStartRow, intEndRow);
			mintFirstCol = Math.Min(intStartCol, intEndCol);
			mintLastCol = Math.Max(intStartCol, intEndCol);
		}

		public bool ContainsRow(int intRow)
		{
			return intRow >= mintFirstRow && intRow <= mintLastRow;
		}
	}

	/// <summary>
	/// Colour and width of the line drawn around selected rows. A struct: callers copy it,
	/// change the copy and assign it back.
	/// </summary>
	public struct RectangleBorder
	{
		public Color Color { get; private set; }
		public int Width { get; private set; }

		public void SetColor(Color clr)
		{
			Color = clr;
		}

		public void SetWidth(int intWidth)
		{
			Width = intWidth;
		}
	}

	public class PositionEventArgs : EventArgs
	{
		public PositionEventArgs(Position pos, Cells.Real.Cell cell)
		{
			Position = pos;
			Cell = cell;
		}

		public Position Position { get; private set; }
		public Cells.Real.Cell Cell { get; private set; }
	}

	public class IndexRangeEventArgs : EventArgs
	{
		public IndexRangeEventArgs(int intStartIndex, int intCount)
		{
			StartIndex = intStartIndex;
			Count = intCount;
		}

		public int StartIndex { get; private set; }
		public int Count { get; private set; }
	}

	public class SelectionChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Range is the rows whose selected state changed (every column).
		/// </summary>
		public SelectionChangeEventArgs(Range rng)
		{
			Range = rng;
		}

		public Range Range { get; private set; }
	}

	public delegate void PositionEventHandler(object sender, PositionEventArgs e);
	public delegate void IndexRangeEventHandler(object sender, IndexRangeEventArgs e);
	public delegate void SelectionChangeEventHandler(object sender, SelectionChangeEventArgs e);

	/// <summary>
	/// Whole-row selection with a focus row. The selected flag lives on each RowInfo, so it
	/// follows the row when rows are moved or sorted.
	/// </summary>
	public class Selection
	{
		private Grid mGrid;
		private RowInfo mFocusRow;
		private RowInfo mAnchorRow;
		internal int mintFocusColumn;
		private RectangleBorder mBorder;

		public event SelectionChangeEventHandler SelectionChange;

		internal Selection(Grid grid)
		{
			mGrid = grid;
			mBorder.SetColor(SystemColors.Highlight);
			mBorder.SetWidth(2);
			SelectionMode = GridSelectionMode.Row;
			BorderMode = SelectionBorderMode.All;
		}

		/// <summary>
		/// Only whole rows are selected, whatever the mode says.
		/// </summary>
		public GridSelectionMode SelectionMode { get; set; }
		public SelectionBorderMode BorderMode { get; set; }

		public RectangleBorder Border
		{
			get { return mBorder; }
			set
			{
				mBorder = value;
				mGrid.Invalidate();
			}
		}

		/// <summary>
		/// Number of selected rows.
		/// </summary>
		public int Count
		{
			get { return SelectedRows.Length; }
		}

		/// <summary>
		/// The row of the focus cell. When rows were selected without focusing one (select all
		/// from code), the first selected row stands in for it.
		/// </summary>
		public RowInfo FocusRow
		{
			get
			{
				RowInfo[] arrRows = SelectedRows;
				return RealFocusRow != null ? RealFocusRow : (arrRows.Length > 0 ? arrRows[0] : null);
			}
		}

		internal RowInfo RealFocusRow
		{
			get { return (mFocusRow != null && mFocusRow.mGrid == mGrid) ? mFocusRow : null; }
		}

		/// <summary>
		/// Selected rows in row order.
		/// </summary>
		public RowInfo[] SelectedRows
		{
			get { return mGrid.Rows.mList.FindAll(delegate(RowInfo row) { return row.mblnSelected; }).ToArray(); }
		}

		public void AddRange(Range rng)
		{
			Apply(delegate(int intRow, bool blnSelected) { return blnSelected || rng.ContainsRow(intRow); });
		}

		public void RemoveRange(Range rng)
		{
			Apply(delegate(int intRow, bool blnSelected) { return blnSelected && !rng.ContainsRow(intRow); });
		}

		internal void SetRow(RowInfo row, bool blnSelect)
		{
			int intIndex = row.Index;
			Apply(delegate(int intRow, bool blnSelected) { return intRow == intIndex ? blnSelect : blnSelected; });
		}

		/// <summary>
		/// Focuses a row at a column and selects it. Ctrl toggles the row and keeps the others,
		/// Shift selects from the anchor row to this one, otherwise it becomes the only selected
		/// row.
		/// </summary>
		internal void FocusAt(RowInfo row, int intColumn, bool blnToggle, bool blnExtend)
		{
			int intIndex = row.Index;
			mFocusRow = row;
			mintFocusColumn = intColumn;
			if (blnExtend && mAnchorRow != null && mAnchorRow.mGrid == mGrid)
			{
				int intFrom = Math.Min(mAnchorRow.Index, intIndex);
				int intTo = Math.Max(mAnchorRow.Index, intIndex);
				Apply(delegate(int intRow, bool blnSelected) { return intRow >= intFrom && intRow <= intTo; });
			}
			else
			{
				mAnchorRow = row;
				Apply(delegate(int intRow, bool blnSelected) { return intRow == intIndex ? !(blnToggle && blnSelected) : blnToggle && blnSelected; });
			}
			mGrid.EnsureVisible(intIndex);
			mGrid.Invalidate();
		}

		/// <summary>
		/// Sets every row's selected state from fnState and raises SelectionChange once, with the
		/// span of changed rows, if anything changed. A handler that removes rows again only
		/// raises a further event when that removal changes something, so it cannot recurse
		/// forever.
		/// </summary>
		private void Apply(Func<int, bool, bool> fnState)
		{
			int intMin = int.MaxValue;
			int intMax = -1;
			List<RowInfo> lstRows = mGrid.Rows.mList;
			for (int intRow = 0; intRow < lstRows.Count; intRow++)
			{
				bool blnNew = fnState(intRow, lstRows[intRow].mblnSelected);
				if (blnNew != lstRows[intRow].mblnSelected)
				{
					lstRows[intRow].mblnSelected = blnNew;
					intMin = Math.Min(intMin, intRow);
					intMax = Math.Max(intMax, intRow);
				}
			}
			if (intMax >= 0)
			{
				mGrid.Invalidate();
				OnSelectionChange(intMin, intMax);
			}
		}

		internal void OnRowsRemoved(int intIndex, int intCount, bool blnWasSelected)
		{
			if (blnWasSelected)
			{
				OnSelectionChange(intIndex, intIndex + intCount - 1);
			}
		}

		private void OnSelectionChange(int intFirstRow, int intLastRow)
		{
			if (SelectionChange != null)
			{
				SelectionChange(mGrid, new SelectionChangeEventArgs(new Range(intFirstRow, 0, intLastRow, Math.Max(0, mGrid.ColumnsCount - 1))));
			}
		}
	}
}
