using System;
using System.Collections;
using bridge.core;

namespace bridge.idiot
{
	/// <summary>
	/// The built-in bidder. It keeps the auction, judges each call by the rules of bridge and
	/// gives simple natural calls from high-card points and suit lengths.
	/// </summary>
	public class BidIdiot : IBridgeBidder
	{
		static string[] suitNames = new string[] {"clubs", "diamonds", "hearts", "spades", "no trump"};

		private PositionEnum dealer = PositionEnum.NotSet;
		// suit lengths and high-card points per position, read from the deal string
		private int[][] lengths;
		private int[] points;
		private ArrayList bids = new ArrayList();
		private PositionEnum declarer = PositionEnum.NotSet;
		private BidsEnum contract = BidsEnum.NotSet;

		// the hand and the result of the call being worked out
		private int[] len;
		private BidsEnum choice;
		private string why;

		public PositionEnum Declarer
		{
			get {return declarer;}
		}

		public BidsEnum Contract
		{
			get {return contract;}
		}

		/// <summary>
		/// Hands are South, West, North, East, each ended by ';'; suits are a letter followed by
		/// the faces, where "10" is the only face of two characters.
		/// </summary>
		public void setDeal(PositionEnum dealer, TeamEnum vulnerability, string dealString)
		{
			this.dealer = dealer;
			bids.Clear();
			declarer = PositionEnum.NotSet;
			contract = BidsEnum.NotSet;
			lengths = new int[4][];
			points = new int[4];
			string[] hands = dealString.Split(';');
			for (int p=0; p<4; p++)
			{
				lengths[p] = new int[4];
				foreach (string suit in hands[p].Split(' '))
				{
					if(suit.Length == 0) continue;
					int s = (int) SuitHelpers.parse(suit.Substring(0, 1));
					for (int i=1; i<suit.Length; i++)
					{
						if(suit[i] == '0') continue;
						lengths[p][s]++;
						points[p] += "JQKA".IndexOf(suit[i]) + 1;
					}
				}
			}
		}

		public AddBidResultEnum addBid(BidsEnum bid)
		{
			if(!isLegal(bid))
				return AddBidResultEnum.InvalidBid;
			bids.Add(bid);
			int n = bids.Count;
			if(n < 4 || at(n-1) != BidsEnum.Pass || at(n-2) != BidsEnum.Pass || at(n-3) != BidsEnum.Pass)
				return AddBidResultEnum.Continue;
			int k = lastLevelBid();
			if(k < 0)
				return AddBidResultEnum.AllPass;

			// The declarer is the first of the declaring side, whose calls have the parity of k,
			// to name the final strain.
			contract = at(k);
			SuitEnum strain = BidHelpers.trumpSuit(contract);
			int i = k % 2;
			while (!isLevel(at(i)) || BidHelpers.trumpSuit(at(i)) != strain)
				i += 2;
			declarer = seatOf(i);
			return AddBidResultEnum.Completed;
		}

		public BidsEnum calculateBid(ref string explanation)
		{
			int me = (int) seatOf(bids.Count);
			len = lengths[me];
			choice = BidsEnum.Pass;
			decide(me, points[me]);
			if(!isLegal(choice))
			{
				choice = BidsEnum.Pass;
				why = "Pass: no legal call found.";
			}
			explanation = why;
			return choice;
		}

		/// <summary>
		/// Sets choice and why. Partner's strength is estimated from the auction, and no call goes
		/// above the level the estimated combined points allow.
		/// </summary>
		private void decide(int me, int h)
		{
			int partner = (me + 2) % 4;
			int k = lastLevelBid();
			BidsEnum pb = lastBidOf(partner);
			BidsEnum mb = lastBidOf(me);
			SuitEnum longest = longestSuit(SuitEnum.ANY);
			int pts = h + estimate()[partner];
			why = string.Format("Pass: {0} points and {1} as longest suit, no better call.", h, cards(longest));

			if(k < 0)
			{
				if(balanced() && h >= 20 && h <= 21)
					tryBid(SuitEnum.NoTrump, 2, 2, string.Format("Opening 2NT: balanced {0} points, longest suit {1}.", h, cards(longest)));
				else if(balanced() && h >= 15 && h <= 17)
					tryBid(SuitEnum.NoTrump, 1, 1, string.Format("Opening 1NT: balanced {0} points, longest suit {1}.", h, cards(longest)));
				else if(h >= 12)
				{
					// A major only with five cards, else the longer minor.
					SuitEnum s = longest;
					if(s >= SuitEnum.Hearts && len[(int) s] < 5)
						s = (len[1] > len[0] || (len[1] == len[0] && len[1] >= 4)) ? SuitEnum.Diamonds : SuitEnum.Clubs;
					tryBid(s, 1, 1, string.Format("Opening: {0} points and {1}.", h, cards(s)));
				}
				else
					why = string.Format("Pass: {0} points and {1} as longest suit are not enough to open.", h, cards(longest));
			}
			else if(pb != BidsEnum.NotSet)
			{
				SuitEnum ps = BidHelpers.trumpSuit(pb);
				if(mb == BidsEnum.NotSet && h < 6)
					why = string.Format("Pass: {0} points are too few to answer partner (longest suit {1}).", h, cards(longest));
				else if(ps == SuitEnum.NoTrump)
				{
					if(pts >= 25 && len[(int) longest] >= 6 && longest >= SuitEnum.Hearts
						&& tryBid(longest, 4, 4, string.Format("Game in the major: {0} and {1} points, about {2} together.", cards(longest), h, pts)))
						return;
					int l = levelFor(pts, SuitEnum.NoTrump);
					tryBid(SuitEnum.NoTrump, l, l, string.Format("Partner bid no trump: {0} points, about {1} together, longest suit {2}.", h, pts, cards(longest)));
				}
				else if(len[(int) ps] >= (ps >= SuitEnum.Hearts ? 3 : 4))
				{
					if(ps < SuitEnum.Hearts && pts >= 25 && pts < 29
						&& tryBid(SuitEnum.NoTrump, 3, 3, string.Format("Game in no trump: {0} with partner and {1} points, about {2} together.", cards(ps), h, pts)))
						return;
					int l = levelFor(pts, ps);
					tryBid(ps, l, l, string.Format("Fit with partner: {0} and {1} points, about {2} together.", cards(ps), h, pts));
				}
				else if(mb == BidsEnum.NotSet)
				{
					SuitEnum s = longestSuit(ps);
					if(len[(int) s] >= 4 && tryBid(s, 1, h >= 10 ? 2 : 1,
						string.Format("Own suit: {0} and {1} points, no fit for partner's {2}.", cards(s), h, suitNames[(int) ps])))
						return;
					if(h <= 10)
						tryBid(SuitEnum.NoTrump, 1, 1, string.Format("No fit and no suit to name: {0} points, longest suit {1}.", h, cards(s)));
					else if(pts >= 25)
						tryBid(SuitEnum.NoTrump, 3, 3, string.Format("No fit but game values: {0} points, about {1} together, longest suit {2}.", h, pts, cards(s)));
				}
				else
				{
					SuitEnum ms = BidHelpers.trumpSuit(mb);
					if(ms != SuitEnum.NoTrump && len[(int) ms] >= 6
						&& tryBid(ms, 1, levelFor(pts, ms), string.Format("Rebid of a long suit: {0} and {1} points, about {2} together.", cards(ms), h, pts)))
						return;
					if(balanced())
						tryBid(SuitEnum.NoTrump, 1, levelFor(pts, SuitEnum.NoTrump), string.Format("No fit, balanced {0} points, about {1} together, longest suit {2}.", h, pts, cards(longest)));
				}
			}
			else if(mb == BidsEnum.NotSet)
			{
				// The opponents opened and partner is silent: a small overcall.
				if(balanced() && h >= 15 && h <= 18
					&& tryBid(SuitEnum.NoTrump, 1, 1, string.Format("Overcall 1NT: balanced {0} points, longest suit {1}.", h, cards(longest))))
					return;
				if(len[(int) longest] >= 5 && h >= 8 && longest != BidHelpers.trumpSuit(at(k)))
					tryBid(longest, 1, h >= 12 ? 2 : 1, string.Format("Overcall: {0} and {1} points.", cards(longest), h));
			}
		}

		// Takes the cheapest legal level in the strain, at least min; fails above max.
		private bool tryBid(SuitEnum s, int min, int max, string reason)
		{
			int level = 1;
			while (level <= 7 && !isLegal(BidHelpers.makeBid(level, s)))
				level++;
			level = Math.Max(level, min);
			if(level > Math.Min(max, 7))
				return false;
			choice = BidHelpers.makeBid(level, s);
			why = reason;
			return true;
		}

		/// <summary>
		/// The highest level combined points allow: 23 for 2NT, 25 for 3NT or four of a major,
		/// 29 for five of a minor, 33 for a small and 37 for a grand slam.
		/// </summary>
		private static int levelFor(int pts, SuitEnum s)
		{
			if(pts >= 37) return 7;
			if(pts >= 33) return 6;
			if(s == SuitEnum.NoTrump) return pts >= 25 ? 3 : (pts >= 23 ? 2 : 1);
			if(s >= SuitEnum.Hearts && pts >= 25) return 4;
			if(s < SuitEnum.Hearts && pts >= 29) return 5;
			return pts >= 22 ? 3 : 2;
		}

		/// <summary>
		/// The least points per position that the level bids so far show: 12 to open (15 for
		/// 1NT, 20 for 2NT), 8 or 12 to overcall, else what the level needs beyond partner's.
		/// </summary>
		private int[] estimate()
		{
			int[] shown = new int[4];
			bool opened = false;
			for (int i=0; i<bids.Count; i++)
			{
				BidsEnum b = at(i);
				if(!isLevel(b)) continue;
				int seat = (int) seatOf(i);
				int part = shown[(seat + 2) % 4];
				int e;
				if(!opened)
					e = (b == BidsEnum.I1NT) ? 15 : (b == BidsEnum.I2NT) ? 20 : 12;
				else if(part == 0)
					e = (b == BidsEnum.I1NT) ? 15 : (BidHelpers.bidLevel(b) == 1) ? 8 : 12;
				else
				{
					int need = 0;
					while (levelFor(need, BidHelpers.trumpSuit(b)) < BidHelpers.bidLevel(b))
						need++;
					e = Math.Max(6, need - part);
				}
				shown[seat] = Math.Max(shown[seat], e);
				opened = true;
			}
			return shown;
		}

		/// <summary>
		/// A level bid must be higher than the last one, a double needs an undoubled level bid of
		/// the opponents and a redouble their double as the last call other than pass.
		/// </summary>
		private bool isLegal(BidsEnum bid)
		{
			if(bid == BidsEnum.Pass)
				return true;
			if(isLevel(bid))
			{
				int k = lastLevelBid();
				return k < 0 || bid > at(k);
			}
			int i = bids.Count - 1;
			while (i >= 0 && at(i) == BidsEnum.Pass)
				i--;
			// Calls of the same side have the same parity as the call to come.
			if(i < 0 || i % 2 == bids.Count % 2)
				return false;
			if(bid == BidsEnum.X)
				return isLevel(at(i));
			return bid == BidsEnum.XX && at(i) == BidsEnum.X;
		}

		private static bool isLevel(BidsEnum bid)
		{
			return bid >= BidsEnum.I1c && bid <= BidsEnum.I7NT;
		}

		private BidsEnum at(int i)
		{
			return (BidsEnum) bids[i];
		}

		private PositionEnum seatOf(int i)
		{
			return (PositionEnum) (((int) dealer + i) % 4);
		}

		private int lastLevelBid()
		{
			int i = bids.Count - 1;
			while (i >= 0 && !isLevel(at(i)))
				i--;
			return i;
		}

		private BidsEnum lastBidOf(int seat)
		{
			for (int i=bids.Count-1; i>=0; i--)
				if((int) seatOf(i) == seat && isLevel(at(i)))
					return at(i);
			return BidsEnum.NotSet;
		}

		// The longest suit other than skip; the higher suit wins a tie.
		private SuitEnum longestSuit(SuitEnum skip)
		{
			SuitEnum best = SuitEnum.ANY;
			for (SuitEnum s = SuitEnum.Spades; s >= SuitEnum.Clubs; s--)
				if(s != skip && (best == SuitEnum.ANY || len[(int) s] > len[(int) best]))
					best = s;
			return best;
		}

		// No suit shorter than two and at most one doubleton.
		private bool balanced()
		{
			int doubletons = 0;
			for (int s=0; s<4; s++)
			{
				if(len[s] < 2) return false;
				if(len[s] == 2) doubletons++;
			}
			return doubletons <= 1;
		}

		private string cards(SuitEnum s)
		{
			return string.Format("{0} {1}", len[(int) s], suitNames[(int) s]);
		}
	}
}
