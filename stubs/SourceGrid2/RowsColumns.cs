// Stand-in for the SourceGrid2 grid library (and SourceLibrary.Drawing.ContentAlignment),
// written from its callers in src/MESSForm.cs.
// This file: rows (which own their cells) and columns.
using System;
using System.Collections.Generic;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
	/// <summary>
	/// One grid row. It owns its cells, one slot a column, so moving or sorting rows moves the
	/// cells with them, and a removed row can still be read (the clipboard keeps such rows).
	/// </summary>
	public class RowInfo
	{
		internal Grid mGrid;
		internal int mintIndex = -1;
		internal bool mblnSelected;
		internal List<Cell> mCells = new List<Cell>();
		private RowCells mRowCells;

		internal RowInfo(Grid grid, int intColumns)
		{
			mGrid = grid;
			mCells.AddRange(new Cell[intColumns]);
			mRowCells = new RowCells(this);
		}

		public int Key { get; set; }

		/// <summary>
		/// Place in the grid, -1 once removed.
		/// </summary>
		public int Index
		{
			get { return mintIndex; }
		}

		public bool Select
		{
			get { return mblnSelected; }
			set
			{
				if (mGrid == null)
				{
					mblnSelected = value;
				}
				else
				{
					mGrid.Selection.SetRow(this, value);
				}
			}
		}

		public RowCells Cells
		{
			get { return mRowCells; }
		}

		/// <summary>
		/// Makes this the focus row and the only selected row.
		/// </summary>
		public void Focus()
		{
			if (mGrid != null)
			{
				mGrid.Selection.FocusAt(this, mGrid.Selection.mintFocusColumn, false, false);
			}
		}

		/// <summary>
		/// The cell shown at a column: the leftmost cell whose ColumnSpan covers it, which is
		/// the cell stored there when no cell on its left spans over it.
		/// </summary>
		internal Cell GetCell(int intCol)
		{
			for (int intIdx = 0; intIdx <= intCol; intIdx++)
			{
				Cell cell = mCells[intIdx];
				if (cell != null && intIdx + cell.ColumnSpan > intCol)
				{
					return cell;
				}
			}
			return null;
		}

		internal void SetCell(int intCol, Cell cell)
		{
			if (mCells[intCol] != null)
			{
				mCells[intCol].mRow = null;
			}
			mCells[intCol] = cell;
			if (cell != null)
			{
				cell.mRow = this;
			}
			if (mGrid != null)
			{
				mGrid.Invalidate();
			}
		}
	}

	/// <summary>
	/// Read access to one row's cells.
	/// </summary>
	public class RowCells
	{
		private RowInfo mRow;

		internal RowCells(RowInfo row)
		{
			mRow = row;
		}

		public object GetValue(int intCol)
		{
			Cell cell = mRow.GetCell(intCol);
			return cell == null ? null : cell.Value;
		}
	}

	public class RowInfoCollection
	{
		private Grid mGrid;
		internal List<RowInfo> mList = new List<RowInfo>();

		/// <summary>
		/// Raised once for each Insert or InsertRange call.
		/// </summary>
		public event IndexRangeEventHandler RowsAdded;
		public event IndexRangeEventHandler RowsRemoved;

		internal RowInfoCollection(Grid grid)
		{
			mGrid = grid;
		}

		public int Count
		{
			get { return mList.Count; }
		}

		public RowInfo this[int intIndex]
		{
			get { return mList[intIndex]; }
		}

		public void Insert(int intIndex)
		{
			InsertRange(intIndex, 1);
		}

		public void InsertRange(int intIndex, int intCount)
		{
			for (int intRow = 0; intRow < intCount; intRow++)
			{
				mList.Insert(intIndex + intRow, new RowInfo(mGrid, mGrid.ColumnsCount));
			}
			Reindex();
			if (RowsAdded != null)
			{
				RowsAdded(mGrid, new IndexRangeEventArgs(intIndex, intCount));
			}
		}

		public void Remove(int intIndex)
		{
			RemoveRange(intIndex, 1);
		}

		/// <summary>
		/// Removes rows; their selection goes with them.
		/// </summary>
		public void RemoveRange(int intIndex, int intCount)
		{
			bool blnWasSelected = false;
			mGrid.EndEdit(false);
			foreach (RowInfo row in mList.GetRange(intIndex, intCount))
			{
				blnWasSelected |= row.mblnSelected;
				row.mblnSelected = false;
				row.mGrid = null;
				row.mintIndex = -1;
			}
			mList.RemoveRange(intIndex, intCount);
			Reindex();
			mGrid.Selection.OnRowsRemoved(intIndex, intCount, blnWasSelected);
			if (RowsRemoved != null)
			{
				RowsRemoved(mGrid, new IndexRangeEventArgs(intIndex, intCount));
			}
		}

		/// <summary>
		/// Moves a row, with its cells, key and selection, so that it ends up at intTo.
		/// </summary>
		public void Move(int intFrom, int intTo)
		{
			RowInfo row = mList[intFrom];
			mList.RemoveAt(intFrom);
			mList.Insert(intTo, row);
			Reindex();
		}

		/// <summary>
		/// Renumbers the rows after a change and lets the grid lay out and repaint.
		/// </summary>
		internal void Reindex()
		{
			for (int intRow = 0; intRow < mList.Count; intRow++)
			{
				mList[intRow].mintIndex = intRow;
			}
			mGrid.OnStructureChanged();
		}
	}

	public class ColumnInfo
	{
		private Grid mGrid;
		private int mintWidth = 80;

		internal ColumnInfo(Grid grid)
		{
			mGrid = grid;
		}

		public int Width
		{
			get { return mintWidth; }
			set
			{
				mintWidth = Math.Max(0, value);
				mGrid.OnStructureChanged();
			}
		}
	}

	/// <summary>
	/// Columns. Inserting or removing one shifts the cells to its right in every row. Spans
	/// are left alone: the caller adjusts the spanning header itself.
	/// </summary>
	public class ColumnInfoCollection
	{
		private Grid mGrid;
		internal List<ColumnInfo> mList = new List<ColumnInfo>();

		internal ColumnInfoCollection(Grid grid)
		{
			mGrid = grid;
		}

		public int Count
		{
			get { return mList.Count; }
		}

		public ColumnInfo this[int intIndex]
		{
			get { return mList[intIndex]; }
		}

		public void Insert(int intIndex)
		{
			InsertRange(intIndex, 1);
		}

		public void InsertRange(int intIndex, int intCount)
		{
			for (int intCol = 0; intCol < intCount; intCol++)
			{
				mList.Insert(intIndex, new ColumnInfo(mGrid));
				foreach (RowInfo row in mGrid.Rows.mList)
				{
					row.mCells.Insert(intIndex, null);
				}
			}
			mGrid.OnColumnsChanged();
		}

		public void Remove(int intIndex)
		{
			RemoveRange(intIndex, 1);
		}

		public void RemoveRange(int intIndex, int intCount)
		{
			mGrid.EndEdit(false);
			mList.RemoveRange(intIndex, intCount);
			foreach (RowInfo row in mGrid.Rows.mList)
			{
				for (int intCol = intIndex; intCol < intIndex + intCount; intCol++)
				{
					row.SetCell(intCol, null);
				}
				row.mCells.RemoveRange(intIndex, intCount);
			}
			mGrid.OnColumnsChanged();
		}
	}
}
