/*
 * Records the play as a table with one row per trick and one column per position, each card
 * wrapped in a TrickInfo that notes lead and winner. addCard starts a new row on the first card
 * and after every fourth. markTrickWinner flags a cell in the current row, so it must follow that
 * trick's fourth card.
 */
using bridge.core;

namespace bridge.db
{
	/// <summary>
	/// Presentation of one Card in the play
	/// </summary>
	internal class TrickInfo : BaseInfo
	{
		public Card Card;
		public bool IsLead = false;
		public bool IsWinner = false;
		public override string ToString()
		{
			// A winning lead of the spade ace shows as ">S A*".
			string str = string.Format("{0} {1}", SuitHelpers.toShortString(Card.SuitValue), Card.FaceValueString);
			if(IsWinner) str += "*";
			if(IsLead) str = ">" + str;
			return str;

		}
	}

	/// <summary>
	/// Table containing the complete play information
	/// </summary>
	public class TrickInfoTable : InfoTable
	{
		int curCardsInRow = 0;
		public TrickInfoTable() : base()
		{
			this.TableName = "Tricks";
		}

		internal void addCard(Card card, PositionEnum pos)
		{
			if(curRow == null || curCardsInRow >= 4)
			{
				addNewRow();
				curCardsInRow = 0;
			}
			
			TrickInfo ti = new TrickInfo();
			ti.Card = card;
			// The first card stored in each row is the lead.
			if(curCardsInRow == 0) ti.IsLead = true;
			curRow[(int) pos] = ti;
			curCardsInRow ++;
		}

		internal void markTrickWinner(PositionEnum pe)
		{
			TrickInfo ti = curRow[(int) pe] as TrickInfo;
			ti.IsWinner = true;
		}

	}
}
