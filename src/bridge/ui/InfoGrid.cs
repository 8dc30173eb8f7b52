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
			bridge.db.InfoTable table =
				this.DataSource as bridge.db.InfoTable;
			int row = this.CurrentCell.RowNumber;
			// The grid shows the table's default view, so its row numbers follow the view's sort;
			// indexes outside the view's rows are ignored.
			if(row < 0 || row >= table.DefaultView.Count)
				return;
			System.Data.DataRow dr = table.DefaultView[row].Row;

			bridge.db.BaseInfo info = dr[this.CurrentCell.ColumnNumber] 
				as bridge.db.BaseInfo;
			if(info == null)
				return;
			if(info.Explanation == null || info.Explanation.Length == 0)
				return;

			string title = info is bridge.db.BidInfo ?
				"Bid info" : "Play info";
			MessageBox.Show(info.Explanation, title, 
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
