/*
 * Static conversions between positions, teams, suits and bids and their text forms. Positions step
 * round one at a time, and a team is a position modulo two. A bid packs level and strain as
 * (level-1)*5+strain+1, which makeBid encodes and trumpSuit and bidLevel decode.
 */
using System;

namespace bridge.core
{
	public class PositionHelpers
	{
		/// <summary>
		/// Indexed by position value plus one; findPosition searches from the second entry.
		/// </summary>
		private static string[] pbnString = new string[] {"","S","W","N","E"};
		private static string[] vulString = new string[] {"None", "NS", "EW", "All"};

		public static PositionEnum getPrev(PositionEnum pe)
		{
			pe = (PositionEnum) (((int) pe) -1);
			if(pe < PositionEnum.South)	pe = PositionEnum.East;
			return pe;
		}
		public static PositionEnum getNext(PositionEnum pe)
		{
			pe = (PositionEnum) (((int) pe) +1);
			// After East the order wraps back to South, so four calls return to the start.
			if(pe > PositionEnum.East) pe = PositionEnum.South;
			return pe;
		}

		public static TeamEnum pos2Team(PositionEnum pos)
		{
			// Alternate positions form a team: in the S, W, N, E order used by pbnString, South
			// and North give one value and West and East the other.
			return (TeamEnum) (((int) pos) % 2);
		}

		public static string toPbnString(PositionEnum pos)
		{
			return pbnString[((int)pos) + 1];
		}

		public static PositionEnum findPosition(char c)
		{
			for (int i=1; i<pbnString.Length; i++) 
			{
				if(pbnString[i][0] == c)
					return (PositionEnum) (i-1);
			}
			// No letter matches.
			return PositionEnum.NotSet;
		}

		public static string toPbnString(TeamEnum team)
		{
			return vulString[((int)team) + 1];
		}

	}

	public class SuitHelpers
	{
		/// <summary>
		/// Indexed by suit value; the last entry is no-trump.
		/// </summary>
		static string[] suitStrings = new String[]{"C", "D", "H", "S", "NT"};

		public static string toShortString(SuitEnum se)
		{
			return suitStrings[(int)se];
		}

		public static SuitEnum parse(string str)
		{
			for (int i = 0; i < suitStrings.Length; i++) 
			{
				if(suitStrings[i] == str)
					return (SuitEnum) i;
			}
			// Text matching no entry gives SuitEnum.ANY.
			return SuitEnum.ANY;
		}

		/// <summary>
		/// Points per contracted trick; the caller adds the extra 10 for the first no-trump trick.
		/// Any other value gives 0.
		/// </summary>
		public static int getSuitValue(SuitEnum se)
		{
			int suitFactor = 0;
			switch (se)
			{
				case SuitEnum.Clubs:
				case SuitEnum.Diamonds:
					suitFactor = 20;
					break;
				case SuitEnum.Hearts:
				case SuitEnum.Spades:
				case SuitEnum.NoTrump:
					suitFactor = 30;
					break;
			}
			return suitFactor;
		}
	}

	public class BidHelpers
	{
		public static string bid2String(BidsEnum be)
		{
			string str = be.ToString();

			// Names of level bids carry one leading character, which is dropped.
			if(be >= BidsEnum.I1c && be <= BidsEnum.I7NT)
				str = str.Substring(1);
			return str;
		}

		public static string contract2Pbn(BidsEnum bid)
		{
			if(bid == BidsEnum.NotSet) return "?";
			// A 4 spades contract gives "4S".
			return string.Format("{0}{1}", bidLevel(bid), SuitHelpers.toShortString(trumpSuit(bid)));
		}

		public static BidsEnum parseContract(string str)
		{
			try
			{
				// The first character is the level digit and the rest is the suit text; anything
				// that throws, such as an empty string, gives NotSet.
				int level = Convert.ToInt32(str[0] - '0');
				SuitEnum suit = SuitHelpers.parse(str.Substring(1));
				return makeBid(level, suit);

			}
			catch(Exception)
			{ }
			return BidsEnum.NotSet;
		}

		public static SuitEnum trumpSuit(BidsEnum bid)
		{
			// Bid value 13 gives 12%5=2, the suit written "H"; bidLevel gives 12/5+1=3, and
			// makeBid with 3 and that suit returns 13 again.
			return (SuitEnum)(((int)bid-1) % 5);
		}

		public static int bidLevel(BidsEnum bid)
		{
			return (((int)bid - 1) / 5) + 1;
		}

		public static BidsEnum makeBid(int level, SuitEnum suit)
		{
			return (BidsEnum) ((level-1) * 5 + (int) suit + 1);
		}

	}

	public class BridgeHelpers : BidHelpers
	{
		public static bool isSuitBlack(SuitEnum s)
		{
			return (s == SuitEnum.Clubs || s == SuitEnum.Spades);
		}

	}

}
