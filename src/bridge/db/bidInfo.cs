/*
 * One bid stored as a table cell, displayed as its bid string.
 */
using bridge.core;

namespace bridge.db
{
	public class BidInfo : BaseInfo
	{
		public BidsEnum Bid;

		public override string ToString()
		{
			return BidHelpers.bid2String(Bid);
		}

	}
}
