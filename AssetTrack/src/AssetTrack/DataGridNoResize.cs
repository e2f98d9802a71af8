/*
 * A data grid whose cell taps move the row selection instead of reaching the base grid, and which
 * can ignore column-resize drags.
 */
using System;
using System.Windows.Forms;

namespace AssetTrack
{
	public class DataGridNoResize : System.Windows.Forms.DataGrid
	{
		private bool m_bResizeable = true;

		public DataGridNoResize() {m_bResizeable = true;}

		public DataGridNoResize(bool bResizeable) {m_bResizeable = bResizeable;}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			DataGrid.HitTestInfo hti = this.HitTest(e.X, e.Y);

			switch (hti.Type)
			{
				case DataGrid.HitTestType.Cell:
					if (this.CurrentRowIndex != hti.Row)
					{
						UnSelect(this.CurrentRowIndex);

						this.CurrentRowIndex = hti.Row;
						Select(this.CurrentRowIndex);
					}
					// Returning here keeps every cell tap, even one on the current row, from
					// reaching the base handler.
					return;
				case DataGrid.HitTestType.ColumnResize :
					if (!m_bResizeable)
						return;
					break;
			}
			base.OnMouseDown(e);
		}
	}
}
