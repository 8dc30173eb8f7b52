/*
 * Holds the single 52-card deck, deals it into four hands and keeps each hand's dealt and
 * still-held cards. AllCards.Deck owns one Card object per card. deal reorders a parallel shuffled
 * array, and fillHands gives thirteen consecutive cards to each Hand. Each Hand copies its cards
 * into dealtCards and rebuilds its sorted per-suit lists in reinit. Because every Hand refers to
 * the same Card objects, cards found through getCard or played from a hand are matched by
 * reference.
 */
using System;
using System.Collections;

namespace bridge.core
{
	public class AllCards
	{
		/// <summary>
		/// Ordered deck: the index is suit value times 13 plus face value, so getCard finds a card
		/// without searching; suit value 2 and face value 10 give index 36.
		/// </summary>
		Card[] cards = new Card [52];
		/// <summary>
		/// Deal order; starts as a copy of cards and is permuted in place by shuffle.
		/// </summary>
		Card[] shuffledCards = new Card[52];
		Random randNorm = new Random();
		/// <summary>
		/// Seeded generator used only for numbered deals; a new one is made for every positive deal
		/// number.
		/// </summary>
		Random randDealNumber = null;

		public PositionEnum Dealer;
		public TeamEnum Vulnerability;

		/// <summary>
		/// The constructor is private, so this shared deck is the only instance.
		/// </summary>
		public static AllCards Deck = new AllCards();

		/// <summary>
		/// preinit cards
		/// </summary>
		AllCards()
		{
			int j = 0;
			// Cards are created suit by suit from clubs, 13 face values each, which is the order
			// getCard's index rule expects.
			for(SuitEnum i = SuitEnum.Clubs; i <= SuitEnum.Spades; i++)
			{
				for(int k = 0; k < 13; ++k)
				{
					cards[j] = new Card(i, k);
					shuffledCards[j] = cards[j];
					j++;
				}
			}

		}

		/// <summary>
		/// Performs 200 swaps of two distinct random positions, then draws dealer and vulnerability
		/// from the same generator, so a seeded generator reproduces the whole board.
		/// </summary>
		private void shuffle (Random rand)
		{
			int nFirst, nSecond;
			Card temp;

			// shuffle the cards
			for (int k=0; k<200; k++) 
			{
				nFirst = rand.Next (52);
				// Drawing from 51 and stepping past nFirst keeps the two indices distinct: nFirst
				// 10 and a draw of 10 give 11.
				nSecond = rand.Next (51);
				if (nSecond >= nFirst) 
					nSecond++;

				temp = shuffledCards[nFirst];
				shuffledCards[nFirst] = shuffledCards[nSecond];
				shuffledCards[nSecond] = temp;
			}
			Dealer = (PositionEnum) rand.Next(4);
			Vulnerability = (TeamEnum) rand.Next(3);
		}

		/// <summary>
		/// A positive number restores the ordered deck and seeds a fresh generator, so the same
		/// number always gives the same deal; zero or less keeps shuffling the previous order with
		/// the unseeded generator.
		/// </summary>
		public void deal(int dealNumber)
		{
			if(dealNumber > 0)
			{
				for (int i=0;i<cards.Length;i++)
				{
					shuffledCards[i] = cards[i];
				}
				randDealNumber = new Random(dealNumber);
			}
			shuffle( (dealNumber > 0) ? randDealNumber : randNorm);
		}

		public void setMarkAll(bool fMark)
		{
			for (int i=0;i<cards.Length;i++)
			{
				cards[i].Marked = fMark;
			}
		}

		/// <summary>
		/// Hand i receives shuffledCards i*13 through i*13+12; the array needs at least four hands.
		/// </summary>
		public void fillHands(Hand[] hands)
		{
			for (int i = 0; i < 4; i++)
			{
				hands[i].initDeal(shuffledCards, i*13, 13);
			}
		}

		/// <summary>
		/// Reads from Deck whatever instance it is called on, so the returned object is the very
		/// one held in the hands.
		/// </summary>
		public Card getCard(SuitEnum se, int faceval)
		{
			return Deck.cards[((int)se) * 13 + faceval];
		}
	}

	/// <summary>
	/// A sorted array of cards
	/// </summary>
	public class Cards : ArrayList
	{
		/// <summary>
		/// Starts with room for 13 cards, one hand.
		/// </summary>
		public Cards() : base(13)
		{
		}

		/// <summary>
		/// Hides the ArrayList indexer to return Card; an element that is not a Card reads as null.
		/// </summary>
		new public Card this[int idx]
		{
			get
			{return  base[idx] as Card;}
			set
			{ base[idx] = value;}
		}

	}

	/// <summary>
	/// The cards of one player
	/// </summary>
	public class Hand
	{
		private PositionEnum myPos;
		private IGame game;

		// cards dealt
		public Cards dealtCards = new Cards();
		/// <summary>
		/// Per-suit lists of the dealt cards, rebuilt by reinit and used for the PBN deal string.
		/// </summary>
		internal Cards[] dealtSuits = new Cards[4];

		// current cards
		internal Cards heldCards = new Cards();

		// current cards grouped by suit
		private Cards[] heldSuits = new Cards[4];

		public Hand(PositionEnum myPos, IGame game)
		{
			this.myPos = myPos;
			this.game = game;
		}

		public Hand HandOnLeft
		{
			get { return game.getHand (PositionHelpers.getNext(myPos));}
		}

		public TeamEnum Team
		{
			get {return PositionHelpers.pos2Team (myPos);}
		}

		/// <summary>
		/// Any bidder exception is reported through the explanation and returns Pass as the bid.
		/// </summary>
		public BidsEnum bid(ref string explanation)
		{
			try
			{
				return game.Bidder.calculateBid(ref explanation);
			}
			catch(Exception e)
			{
				explanation = string.Format("Error in Bidding\n{0}", e.ToString());
			}
			return BidsEnum.Pass;
		}

		/// <summary>
		/// Restores the hand to all dealt cards. heldCards is sorted with Card.CompareTo, highest
		/// face value first within a suit, and both per-suit lists are refilled from it in that
		/// order. New Cards objects are created, so lists obtained earlier from getSuit no longer
		/// follow the hand.
		/// </summary>
		public void reinit()
		{
			heldCards.Clear();
			heldCards.AddRange(dealtCards);

			heldCards.Sort();

			heldSuits = new Cards[4];
			for (int i=0; i<heldSuits.Length; i++) 
			{
				heldSuits[i] = new Cards();
				dealtSuits[i] = new Cards();
			}
			for (int i=0; i<heldCards.Count; i++) 
			{
				Card c = heldCards[i];
				heldSuits[c.SuitInt].Add (c);
				dealtSuits [c.SuitInt].Add (c);
			}
		}
		

		/// <summary>
		/// Copies cardCount cards starting at startIdx, so the caller may reuse its array
		/// afterwards.
		/// </summary>
		public void initDeal(Card[] cards, int startIdx, int cardCount)
		{
			dealtCards.Clear();
			for(int i = 0; i < cardCount; i++)
			{
				dealtCards.Add(cards[i + startIdx]);
			}

			reinit();
		}

		public PositionEnum Position
		{
			get { return myPos;}
		}

		public int CardCount
		{
			get {return heldCards.Count;}
		}

		public Card this[int idx]
		{
			get { return heldCards[idx];}
		}

		public int DealtCardCount
		{
			get {return dealtCards.Count;}
		}

		public Card getDealtCard(int idx)
		{
			return dealtCards[idx];
		}

		public int getSuitLength(SuitEnum suit)
		{
			return heldSuits[(int) suit].Count;
		}

		public Card getCardInSuit(SuitEnum nSuit, int nIndex)
		{
			return heldSuits[(int) nSuit][nIndex];
		}

		public Cards getSuit(SuitEnum suit)
		{
			return heldSuits[(int) suit];
		}

		public Cards getDealtSuit(SuitEnum suit)
		{
			return dealtSuits[(int) suit];
		}

		/// <summary>
		/// Return the hands as a String
		/// </summary>
		public string DealString
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				// Suits run clubs to spades, each written as its letter followed by face values
				// with "10" for ten; void suits are skipped and suits are separated by spaces,
				// e.g. "CAK2 SQJ10".
				for (SuitEnum nSuit = SuitEnum.Clubs; nSuit <= SuitEnum.Spades; nSuit++) 
				{
					Cards suit = getSuit(nSuit);
					if(suit == null) continue;
					int suitLen = suit.Count;
					if(suitLen == 0) continue;
					if(sb.Length > 0)sb.Append(' ');
					sb.Append(SuitHelpers.toShortString(nSuit));
					for (int i=0; i<suitLen; i++) 
					{
						sb.Append(suit[i].FaceValueString);
					}
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// PBN form built from the dealt cards, not the held ones: spades first, suits separated by
		/// dots, ten written as T. Spades AKQ, a heart void, diamonds T98 and clubs 2 give
		/// "AKQ..T98.2".
		/// </summary>
		internal string DealStringPbn
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				for (SuitEnum nSuit = SuitEnum.Spades; nSuit >= SuitEnum.Clubs; nSuit--) 
				{
					// The dot is appended before the void check so an empty suit still keeps its
					// place.
					if(nSuit != SuitEnum.Spades) sb.Append('.');
					Cards suit = getDealtSuit(nSuit);
					if(suit == null) continue;
					int suitLen = suit.Count;
					if(suitLen == 0) continue;
					for (int i=0; i<suitLen; i++) 
					{
						sb.Append(suit[i].FaceValueStringPbn);
					}
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Card does not override Equals, so this matches only the same deck object.
		/// </summary>
		public bool holdsCard(Card card)
		{
			return heldCards.Contains(card);
		}

		public bool holdsCardOfSuit(SuitEnum suit)
		{
			return (getSuitLength(suit) > 0);
		}

		/// <summary>
		/// Removes the card from both the full list and its suit list; dealtCards stay intact for
		/// reinit.
		/// </summary>
		public void removeCard(Card card)
		{
			heldCards.Remove(card);
			getSuit(card.Suit).Remove(card);
		}

	}
}
