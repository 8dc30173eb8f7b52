/*
 * Runs one board from the deal through bidding to the end of play. deal fills the four hands from
 * the shared deck or from a PBN deal string. addBid passes calls to a bidder shared by all games,
 * and when bidding completes it takes the declarer and contract and resets the play. playCard
 * checks, records and counts each card, marking trick winners in a TrickInfoTable. clear,
 * clearBidding and clearPlay are nested resets, each calling the next, and an optional TextWriter
 * receives a running log.
 */
using System;
using System.Collections;
using System.Data;
using bridge.core;
using System.IO;
using System.Reflection;

namespace bridge.db
{
	public  class Game : IGame
	{
		private Hand[] hands = new Hand[4];
		public PositionEnum Dealer = PositionEnum.NotSet;
		public GameStateEnum State = GameStateEnum.None;
        private ContractInfo ci = new ContractInfo();
		public BidInfoTable Bids;
		public TrickInfoTable tricks;
		public PositionEnum CurrentPlayer = PositionEnum.NotSet;
		public TextWriter Logger = null;

		/// <summary>
		/// Static, so every Game shares one bidder, created on first use.
		/// </summary>
		private static IBridgeBidder bidder = null;

		private PositionEnum roundLeader;
		/// <summary>
		/// Tricks won per team, indexed by team value; their sum is the number of completed tricks.
		/// </summary>
		private byte[] wonTricks = new byte[2];
		/// <summary>
		/// Cards of the trick in progress in playing order, with the lead at index 0; only the
		/// first curCardPos entries belong to it.
		/// </summary>
		private Card[] currentTrick = new Card[4];
		private int curCardPos = 0;
		
		public BidsEnum Contract
		{
			get {return ci.Contract;}
			set {ci.Contract = value;}
		}

		public ContractInfo ContractInfo
		{
			get { return ci;}
		}

		public TeamEnum Vulnerability
		{
			get {return ci.Vulnerability;}
			set {ci.Vulnerability = value;}
		}

		public PositionEnum Declarer
		{
			get {return ci.Declarer;}
			set {ci.Declarer = value;}
		}
		
		public TrickInfoTable Tricks
		{
			get
			{
				// Created on demand because clearPlay sets it to null.
				if(tricks == null) tricks = new TrickInfoTable();
				return tricks;
			}
		}

		public PositionEnum FirstRoundLeader
		{
			// The opening lead comes from the seat after the declarer.
			get { return PositionHelpers.getNext(Declarer);}
		}

		public PositionEnum Dummy
		{
			get
			{
				if(Declarer == PositionEnum.NotSet) return Declarer;
				// Two steps round from the declarer is the declarer's partner.
				return PositionHelpers.getNext(PositionHelpers.getNext(Declarer));
			}
		}

		public TeamEnum DummyTeam
		{
			get
			{
				if(Dummy == PositionEnum.NotSet) return TeamEnum.NotSet;
				return PositionHelpers.pos2Team(Dummy);
			}
		}

		
		/// <summary>
		/// Initialize the Game and the hands
		/// </summary>
		/// <param name="logger"></param>
		public Game(TextWriter logger)
		{
			Logger = logger;
			for (int i=0; i<hands.Length; i++) 
			{
				hands[i] = new Hand((PositionEnum) i, this);
			}
			Bids = new BidInfoTable();
			// The hands must exist before clear, since clearPlay reinitialises them.
			this.clear();
		}

		/// <summary>
		/// clearBidding also runs clearPlay, so all three levels are reset; the state ends as None,
		/// set after the inner calls have set theirs.
		/// </summary>
		public void clear()
		{
			ci = new ContractInfo();
			this.clearBidding();
	
			Dealer = PositionEnum.NotSet;
			this.Vulnerability = TeamEnum.NotSet;
			this.CurrentPlayer = PositionEnum.NotSet;
			this.State = GameStateEnum.None;

		}

		public string DealString
		{
			get
			{
				string str = string.Empty;
				for(PositionEnum pe = PositionEnum.South; pe <= PositionEnum.East; pe ++)
				{
					str += this.getHand(pe).DealString + ";";
				}
				
				return str;
			}
		}

		private string DealStringPbn
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				// The deal is given from South, then the other hands in position order, separated
				// by spaces.
				sb.Append("S:");
				for(PositionEnum pe = PositionEnum.South; pe <= PositionEnum.East; pe ++)
				{
					if(pe != PositionEnum.South)sb.Append(' ');
					sb.Append(this.getHand(pe).DealStringPbn);
				}
				
				return sb.ToString();
			}
		}

		private void logDeal()
		{
			if(Logger != null)
			{
				Logger.Write("\ndeal {0} {1} {2}", Dealer, Vulnerability, DealStringPbn);
				Logger.Write("\nbids");
				Logger.Flush();
			}

		}

		/// <summary>
		/// Select cards randomly for all positions and set dealer and vulnerability
		/// </summary>
		public void deal(PositionEnum dealer, TeamEnum vulnerability, int dealNr)
		{
			clear();

			Dealer = dealer;
			Vulnerability = vulnerability;

			// A dealNr above 0 reproduces the same shuffle; the dealer and vulnerability drawn by
			// the deck are not used here.
			AllCards.Deck.deal(dealNr);
			AllCards.Deck.fillHands(hands);

			State = GameStateEnum.DealFinished;
			this.logDeal();

		}

		/// <summary>
		/// Parses PBN text such as "N:AKQ..T98.2 ...". The first letter names the first hand, each
		/// dot moves one suit down from spades, and each space moves on to the next position.
		/// Returns false when the letter or the colon is wrong.
		/// </summary>
		public bool deal(PositionEnum dealer, TeamEnum vulnerability, string pbnDealString)
		{
			clear();

			Dealer = dealer;
			Vulnerability = vulnerability;

			// One buffer is reused for every hand; initDeal copies from it.
			Card[] cards = new Card[13];
			int cardIdx = 0;
			SuitEnum curSuit = SuitEnum.Spades;
			char c = pbnDealString[0];
			PositionEnum curPos = PositionHelpers.findPosition(c);
			if(curPos == PositionEnum.NotSet)
				return false;

			if(pbnDealString[1] != ':')
				return false;

			for (int i=2; i<pbnDealString.Length; i++) 
			{
				c = pbnDealString[i];
				if(c == '.')
				{
					curSuit--;
				}
				else if(c == ' ')
				{
					this.getHand(curPos).initDeal(cards, 0, cardIdx);
					curPos = PositionHelpers.getNext(curPos);
					cardIdx = 0;
					curSuit =  SuitEnum.Spades;
				}
				else 
				{
					int faceVal = Card.char2FaceValue(c);
					cards[cardIdx] = AllCards.Deck.getCard(curSuit, faceVal);
					cardIdx++;
				}
			}
			// last hand
			this.getHand(curPos).initDeal(cards, 0, cardIdx);
			
			State = GameStateEnum.DealFinished;
			this.logDeal();
			return true;
		}

		public void reinitHands()
		{
			for(int i = 0; i < 4; i++)
				hands[i].reinit();
		}

		/// <summary>
		/// Order matters: clearPlay sets the state to BidFinished, which is then overwritten with
		/// DealFinished.
		/// </summary>
		public void clearBidding()
		{
			this.clearPlay();
			Bids.Clear();
			this.State = GameStateEnum.DealFinished;
			Declarer = PositionEnum.NotSet;
			Contract = BidsEnum.NotSet;
		}

		
		public void initBidder()
		{
			Bidder.setDeal(Dealer, Vulnerability, this.DealString);
		}

		public void clearPlay()
		{
			State = GameStateEnum.BidFinished;
			tricks = null;
			// Leader of the first trick.
			CurrentPlayer = PositionHelpers.getNext(Declarer);
			curCardPos = 0;
			wonTricks = new byte[2];

			this.roundLeader = CurrentPlayer;
			// Puts every hand back to its dealt cards.
			this.reinitHands();
		}

		public bool IsDummyExposed
		{
			get 
			{
				// The dummy shows once a trick is complete, or once the opening lead of the first
				// trick has moved play off the leader.
				if(TricksPlayed > 0)
				{
					return true;
				}
				if(CurrentPlayer == PositionEnum.NotSet)
					return false;
				if(CurrentPlayer == roundLeader)
					return false;
				return true;
			}
		}

		public Hand getHand(PositionEnum pos)
		{
			return hands[(int) pos];
		}
		
		public IBridgeBidder Bidder
		{
			get 
			{
				if(bidder == null)
					bidder = createBidder();
				return bidder;
			}
		}

		/// <summary>
		/// Loads the "easyBridge" assembly and creates its easybridge.Game as the bidder. On any
		/// failure the error is printed to the console and BidIdiot is used instead. Memory is
		/// measured before and after with forced collections, and the difference is printed as the
		/// footprint.
		/// </summary>
		public static IBridgeBidder createBidder()
		{
			long longStart = GC.GetTotalMemory(true);
			string name = "easyBridge";
			Assembly a;
			IBridgeBidder result = null;

			try
			{
				a = Assembly.Load(name);
				result = a.CreateInstance("easybridge.Game") as IBridgeBidder;
			}
			catch(Exception e)
			{
                Console.WriteLine(e.ToString());
			}

			longStart = GC.GetTotalMemory(true) - longStart;
            Console.WriteLine("EB Footprint: {0}", longStart);

			if(result == null)
			{
				result = new bridge.idiot.BidIdiot();
			}

			return result;
		}

		public Hand[] Hands
		{
			get {return hands;}
		}

		public AddBidResultEnum addBid(BidsEnum bid)
		{
			// The bidder decides whether the call is valid and whether the auction is over.
			AddBidResultEnum result = Bidder.addBid(bid);
			// A refused call is neither logged nor counted as a double.
			if(result == AddBidResultEnum.InvalidBid)
				return result;

			if(Logger != null)
				Logger.Write(" {0}", bid);


			// double/redouble count
			if(bid == BidsEnum.X) ci.DoubleCount = 1;
			// A double sets the count to 1 on the line above, a redouble sets it to 2, and any
			// level bid resets it to 0, so the count follows the last contract bid; other calls
			// such as Pass leave it unchanged.
			if(bid == BidsEnum.XX) ci.DoubleCount = 2;
			if(bid >= BidsEnum.I1c && bid <= BidsEnum.I7NT) ci.DoubleCount = 0;
			

            
			if(result == AddBidResultEnum.Completed)
			{
				// clearPlay runs after the declarer is known, so the first leader is the seat
				// after the declarer.
				Declarer = Bidder.Declarer;
				Contract = Bidder.Contract;
				this.clearPlay();
				if(Logger != null)
				{
					Logger.Write("\ncontract {0} {1}", this.ci.ToString(), Declarer);
					Logger.Write("\nplay");
					Logger.Flush();
				}
			}
			return result;
		}
		/// <summary>
		/// A card is legal only if the current player holds it; any card may lead, and later cards
		/// must follow the lead suit while the hand still holds one.
		/// </summary>
		private bool checkPlay(Card card)
		{
			if(card == null)
				return false;

			Hand hand = getHand(CurrentPlayer);
			if(!hand.holdsCard(card))
				return false;
			if(curCardPos == 0)
				return true;
			
			Card leadCard = currentTrick[0];
			if(leadCard.Suit == card.Suit)
				return true;

			if(hand.holdsCardOfSuit(leadCard.Suit))
				return false;
			return true;
		}

		/// <summary>
		/// Plays the card of the current player. The card leaves the hand and goes into the trick
		/// table and the log; the fourth card of a trick marks its winner, who leads the next.
		/// </summary>
		public PlayCardResultEnum playCard(Card card, bool fComputer)
		{
			if(!checkPlay(card))
				return PlayCardResultEnum.InvalidPlay;

			getHand(CurrentPlayer).removeCard(card);
			Tricks.addCard(card, CurrentPlayer);
			currentTrick[curCardPos++] = card;
			if(Logger != null)
			{
				Logger.Write(" {0}", card);
				Logger.Flush();
			}
			// Play passes to the next seat until the fourth card.
			if(curCardPos < 4)
			{
				CurrentPlayer = PositionHelpers.getNext(CurrentPlayer);
				return PlayCardResultEnum.Ok;
			}

			PositionEnum winner = TrickWinner;
			Tricks.markTrickWinner(winner);
			wonTricks[(int) PositionHelpers.pos2Team(winner)]++;
			// The winner leads the next trick.
			roundLeader = winner;
			CurrentPlayer = winner;
			curCardPos = 0;
			if(TricksPlayed < 13)
				return PlayCardResultEnum.RoundFinished;

			// After 13 tricks the North-South count goes into ContractInfo so scoring can use it.
			ci.TricksNS = wonTricks[(int) TeamEnum.NorthSouth];
			return PlayCardResultEnum.PlayFinished;
		}

		public int TricksPlayed
		{
			get { return wonTricks[0] + wonTricks[1]; }
		}

		SuitEnum TrumpSuit
		{
			get { return BidHelpers.trumpSuit(Contract);}
		}

		/// <summary>
		/// Finds the index of the winning card within the trick and converts it to a position by
		/// counting from the leader: leader value 1 and winning index 2 give position value 3. A
		/// trump played on a non-trump winner takes over and becomes the suit to beat, so a higher
		/// trump later still wins. In no-trump no card carries TrumpSuit, so only the lead suit
		/// counts.
		/// </summary>
		PositionEnum TrickWinner
		{
			get 
			{
				SuitEnum leadSuit = currentTrick[0].Suit;
				int winner = 0;
				int winValue = currentTrick[0].Value;
				for (int i=1; i<4; i++) 
				{
					Card c = currentTrick[i];
					if(c.Suit == leadSuit && c.Value > winValue)
					{
						winValue = c.Value;
						winner = i;
					}
					else if(c.Suit != leadSuit && c.Suit == TrumpSuit)
					{
						leadSuit = c.Suit;
						winValue = c.Value;
						winner = i;
					}
				}

				return (PositionEnum) (((int)roundLeader + winner) % 4);
			}
		}

		public int getTricksWon(TeamEnum team)
		{
			return wonTricks[(int) team];
		}

		/// <summary>
		/// Rebuilds the play order from the table. Each row is read clockwise from its trick's
		/// leader, starting with the first-round leader, and the card marked as winner sets the
		/// leader of the next row. An empty cell ends the walk, so an unfinished trick adds only
		/// the cards played.
		/// </summary>
		public ArrayList getPlayedCards()
		{
			ArrayList result = new ArrayList();
			int trickLeader = (int) FirstRoundLeader;
			int pos = 0;
			for(int r = 0; r < Tricks.Rows.Count; r++)
			{
				DataRow row = Tricks.Rows[r];

				pos = trickLeader;
				for(int i = 0; i < 4; i++)
				{
					TrickInfo ti = row[(i + pos) % 4] as TrickInfo;
					if(ti == null)
						return result;
					
					if(ti.IsWinner) trickLeader = (i + pos) % 4;
					result.Add(ti.Card);
				}

			}
			return result;
		}

		/// <summary>
		/// Takes the last row that has a lead card and returns its cards from the leader round.
		/// leader receives that column index, or -1 when no row has a lead; an unfinished trick
		/// returns only the cards played.
		/// </summary>
		public ArrayList getLastRoundCards(ref int leader)
		{
			ArrayList result = new ArrayList();

			for(int r = Tricks.Rows.Count -1; r >= 0; r--)
			{
				DataRow row = Tricks.Rows[r];

				leader = -1;
				for(int i = 0; i < 4; i++)
				{
					TrickInfo ti = row[i] as TrickInfo;
					if(ti != null && ti.IsLead)
					{
						leader = i;
						break;
					}
				}
				
				if(leader < 0)
					continue;

				for(int i = 0; i < 4; i++)
				{
					TrickInfo ti = row[(i + leader) % 4] as TrickInfo;
					if(ti == null)
						return result;

					result.Add(ti.Card);
				}
				break;
			}
			return result;

		}


		private void writeTag(TextWriter tw, string name, string val)
		{
			// Writes one tag line such as [Board "1"].
			tw.WriteLine("[{0} \"{1}\"]", name, val);
		}

		public void writePbn(TextWriter tw)
		{

			writeTag(tw, "Event", "Brivalio Bridge Game");
			writeTag(tw, "Site", "My Computer");
			DateTime dt = DateTime.Today;
			// Date as year.month.day with zero padding.
			writeTag(tw, "Date", string.Format("{0:0000}.{1:00}.{2:00}", dt.Year, dt.Month, dt.Day));
			writeTag(tw, "Board", "1");
			writeTag(tw, "West", "West");
			writeTag(tw, "North", "North");
			writeTag(tw, "East", "East");
			writeTag(tw, "South", "South");
			writeTag(tw, "Dealer", PositionHelpers.toPbnString(Dealer));
			writeTag(tw, "Vulnerable", PositionHelpers.toPbnString(Vulnerability));
			writeTag(tw, "Deal", DealStringPbn);
			writeTag(tw, "Declarer", PositionHelpers.toPbnString(Declarer));
			writeTag(tw, "Contract", BidHelpers.contract2Pbn(Contract));
			string result = "?";
			if(Declarer != PositionEnum.NotSet)
			{
				// Result is the number of tricks won by the declarer's side, "?" while there is no
				// declarer.
				result = wonTricks[(int) PositionHelpers.pos2Team(Declarer)].ToString();
			}

			writeTag(tw, "Result", result);

            // auction
			writeTag(tw, "Auction", "S");
			tw.WriteLine("*");

            // play
			writeTag(tw, "Play", "S");
			tw.WriteLine("*");

			tw.WriteLine();

		}


	}
}
