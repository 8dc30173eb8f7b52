/*
 * DataTable layouts for the bidding and play records, with one column per seat from South to East
 * and a current row that subclasses fill.
 */
using System.Data;
using bridge.core;

namespace bridge.db
{
	/// <summary>
	/// Table with one column per position
	/// </summary>
	public class InfoTable  : DataTable
	{
		protected DataRow curRow = null;
        
		public InfoTable()
		{
			for (PositionEnum pos = PositionEnum.South; pos <= PositionEnum.East; pos++)
			{
				DataColumn c = new DataColumn(pos.ToString(), typeof(object));
				this.Columns.Add(c);
			}
		}

		protected void addNewRow()
		{
			curRow = this.NewRow();
			for(int i = 0; i < 4; i++)
			{
				// Empty strings mark unfilled cells; read back with as TrickInfo they give null.
				curRow[i] = string.Empty;
			}
			Rows.Add(curRow);
		}
	}
    
	public class BidInfoTable : InfoTable
	{
		public BidInfoTable() : base()
		{
			this.TableName = "Bids";
		}
	}
}
