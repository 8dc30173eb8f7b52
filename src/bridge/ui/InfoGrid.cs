using System;
using System.Windows.Forms;

namespace bridge.ui
{
	/// <summary>
	/// DataGrid that shows the explanation of a selected cell
	/// </summary>
	public class InfoGrid : DataGrid
	{
        public InfoGrid() : base()
		{
			this.CurrentCellChanged += new EventHandler(currentCellChanged);
		}
		private void currentCellChanged(object sender, EventArgs e)
		{
			// Only a cell that holds an info object with a non-empty explanation opens a message;
			// bid info and play info get different titles.
			bridge.db.InfoTable ds =
				this.DataSource as bridge.db.InfoTable;
			int row = this.CurrentCell.RowNumber;
			// The grid shows the table's default view, so its row numbers follow the view's sort;
			// indexes outside the view's rows are ignored.
			if(row < 0 || row >= ds.DefaultView.Count)
				return;
			System.Data.DataRow dr = ds.DefaultView[row].Row;

			bridge.db.BaseInfo bid = dr[this.CurrentCell.ColumnNumber] 
				as bridge.db.BaseInfo;
			if(bid == null)
				return;
			if(bid.Explanation == null || bid.Explanation.Length == 0)
				return;

			string title = (bid as bridge.db.BidInfo) != null ?
				"Bid info" : "Play info";
			MessageBox.Show(bid.Explanation, title, 
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
