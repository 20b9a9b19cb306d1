// Stands in for DragNDrop.DragAndDropListView, a ListView whose items the user can drag to a new
// place in the same list (AllowReorder), with a line in LineColor marking where they will drop.
// Written from MESSForm's calls only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DragNDrop
{
	public class DragAndDropListView : ListView
	{
		private const string DRAG_FORMAT = "DragNDrop.DragAndDropListView.Items";

		private bool mblnAllowReorder;
		private Color mclrLine = Color.Red;
		// The drop line shown during drag-over, or null when none is shown
		private Control mctlLine;

		public bool AllowReorder
		{
			get{return mblnAllowReorder;}
			set{mblnAllowReorder = value;}
		}

		public Color LineColor
		{
			get{return mclrLine;}
			set{mclrLine = value;}
		}

		/// <summary>
		/// The index the dragged items are inserted before for a point in client coordinates: the
		/// first item whose vertical middle is below the point, or Count past the last item.
		/// </summary>
		private int DropIndex(Point vptClient)
		{
			for (int intIndex=0; intIndex<Items.Count; intIndex++)
			{
				Rectangle rctItem = Items[intIndex].Bounds;
				if (vptClient.Y < rctItem.Top + rctItem.Height / 2)
				{
					return intIndex;
				}
			}
			return Items.Count;
		}

		/// <summary>
		/// What a drop at this client point does: the selected items are moved, as the same item
		/// objects and in their present order, to the place DropIndex finds. OnDragDrop calls this.
		/// </summary>
		public void DropSelectedItems(Point vptClient)
		{
			int intTarget = DropIndex(vptClient);
			ListViewItem[] alviMoved = new ListViewItem[SelectedItems.Count];
			SelectedItems.CopyTo(alviMoved, 0);
			if (alviMoved.Length == 0)
			{
				return;
			}
			Array.Sort(alviMoved, delegate(ListViewItem vlviA, ListViewItem vlviB) { return vlviA.Index.CompareTo(vlviB.Index); });
			foreach (ListViewItem lviMoved in alviMoved)
			{
				if (lviMoved.Index < intTarget)
				{
					intTarget--;
				}
			}

			BeginUpdate();
			foreach (ListViewItem lviMoved in alviMoved)
			{
				lviMoved.Remove();
			}
			for (int intIdx=0; intIdx<alviMoved.Length; intIdx++)
			{
				Items.Insert(intTarget + intIdx, alviMoved[intIdx]);
			}
			EndUpdate();
			foreach (ListViewItem lviMoved in alviMoved)
			{
				lviMoved.Selected = true;
			}
			alviMoved[0].Focused = true;
		}

		/// <summary>
		/// Shows the drop line above the item at vintIndex (below the last item for Count). The line
		/// is a thin child control rather than painting, so it stays above the items and needs no
		/// erasing (Mono draws the items in a child window that would cover painted lines).
		/// </summary>
		private void ShowDropLine(int vintIndex)
		{
			int intY = 0;
			if (Items.Count > 0)
			{
				intY = vintIndex < Items.Count ? Items[vintIndex].Bounds.Top : Items[Items.Count-1].Bounds.Bottom;
			}
			if (mctlLine == null)
			{
				mctlLine = new Control();
				mctlLine.Enabled = false;
				Controls.Add(mctlLine);
			}
			mctlLine.BackColor = mclrLine;
			mctlLine.Bounds = new Rectangle(0, Math.Max(0, intY - 1), ClientSize.Width, 2);
			mctlLine.BringToFront();
		}

		private void HideDropLine()
		{
			// Removed rather than hidden: under Mono a line hidden and shown again is not repainted
			if (mctlLine != null)
			{
				Controls.Remove(mctlLine);
				mctlLine.Dispose();
				mctlLine = null;
			}
		}

		private bool IsOwnDrag(DragEventArgs e)
		{
			return mblnAllowReorder && e.Data != null && e.Data.GetDataPresent(DRAG_FORMAT) && e.Data.GetData(DRAG_FORMAT) == (object)this;
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);
			if (mblnAllowReorder && SelectedItems.Count > 0)
			{
				DataObject objData = new DataObject();
				objData.SetData(DRAG_FORMAT, this);
				DoDragDrop(objData, DragDropEffects.Move);
				HideDropLine();
			}
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter(e);
			if (IsOwnDrag(e))
			{
				e.Effect = DragDropEffects.Move;
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			if (IsOwnDrag(e))
			{
				e.Effect = DragDropEffects.Move;
				ShowDropLine(DropIndex(PointToClient(new Point(e.X, e.Y))));
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			HideDropLine();
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			HideDropLine();
			if (IsOwnDrag(e))
			{
				DropSelectedItems(PointToClient(new Point(e.X, e.Y)));
			}
			base.OnDragDrop(e);
		}
	}
}
