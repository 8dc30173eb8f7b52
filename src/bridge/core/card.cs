using System;

namespace bridge.core
{
	/// <summary>
	/// A bridge card
	/// </summary>
	public class Card : IComparable 
	{
		/// <summary>
		/// Index is the face value 0..12, so index 8 is "10" and index 12 is "A".
		/// </summary>
		static private string[] szCardName = new String[] { "2","3","4","5","6","7","8","9","10","J","Q","K","A" };
		/// <summary>
		/// Indexed by the suit's int value; a higher entry sorts earlier, so the suit order depends
		/// on the SuitEnum values.
		/// </summary>
		static SuitEnum[] sortOrder = new SuitEnum[] 
			{ SuitEnum.Spades, SuitEnum.Hearts, SuitEnum.Clubs, SuitEnum.Diamonds };
		
		// the suit of this card
		private SuitEnum suit;

		// the face value (0 - 12)
		private byte val;

		/// <summary>
		/// The string displayed on the card (2, 3, ..., 10, J, Q, K, A)
		/// </summary>
		public string FaceValueString
		{
			get { return szCardName [val];}
		}

		/// <summary>
		/// The string displayed on the card (2, 3, ..., T, J, Q, K, A)
		/// </summary>
		public string FaceValueStringPbn
		{
			get 
			{ 
				// Face value 8 is the ten, which is written as one character "T" in portable
				// notation.
				if(val == 8) 
					return "T";
				return szCardName [val];
			}
		}

		public bool Marked = false;

		/// <summary>
		/// Convert a face character to its face value
		/// </summary>
		/// <remarks>A=12, K=11, Q=10, ..., 2=0, invalid=-1</remarks>
		/// <param name="c">the card character ('A', 'K', 'Q', '2', ...)</param>
		/// <returns>the index for the card </returns>
		static public int char2FaceValue (char c)
		{
			int result = -1;
			if (c >= '2' && c <= '9') 
				result = c - '2';
			else
			{
				switch (c)
				{
					case 'A':
						result = 12;
						break;
					case 'K':
						result = 11;
						break;
					case 'Q':
						result = 10;
						break;
					case 'J':
						result = 9;
						break;
					case 'T':
						result = 8;
						break;
				}
			}
			return result;
		}

		public int Value
		{
			get {return val;}
		}

		public SuitEnum SuitValue
		{
			get {return suit;}
		}
		public SuitEnum Suit
		{
			get {return suit;}
		}

		public int SuitInt
		{
			get {return ((int)suit);}
		}

		/// <summary>
		/// Create a new card
		/// </summary>
		/// <param name="suit">the card suit</param>
		/// <param name="val">the face value 0 .. 12</param>
		internal Card (SuitEnum suit, int val)
		{
			this.val = (byte) val;
			this.suit = suit;
		}

		public int CompareTo(object obj)
		{
			Card other = obj as Card;
			if(other == null) return 1;
			// Both the suit and the face value comparisons are negated, so sorting puts
			// higher-ranked suits and higher cards first.
			int suitOrder = -((int) sortOrder[SuitInt] - (int)sortOrder[other.SuitInt]);
			if(suitOrder != 0) return suitOrder;
			return -(val -other.val);
		}
		
		public override string ToString()
		{
			return SuitHelpers.toShortString(suit) + FaceValueStringPbn;
		}
	}
}
