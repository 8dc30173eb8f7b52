using System;
using bridge.core;

namespace bridge.dd
{
	/// <summary>
	/// A set of cards as bits: a card's bit is suit*13+value, the order of AllCards, so a higher
	/// bit within a suit is a higher card.
	/// </summary>
	internal struct BitCardOrHand
	{
		internal ulong bits;

		/// <summary>
		/// Maps (lowest bit * de Bruijn constant) >> 58 to the bit's index.
		/// </summary>
		static int[] bitIndex = new int[64];
		const ulong DeBruijn = 0x03f79d71b4cb0a89UL;

		static BitCardOrHand()
		{
			for(int i = 0; i < 64; i++)
				bitIndex[((1UL << i) * DeBruijn) >> 58] = i;
		}

		internal BitCardOrHand(ulong bits)
		{
			this.bits = bits;
		}

		internal static BitCardOrHand fromCard(Card card)
		{
			return new BitCardOrHand(1UL << (card.SuitInt * 13 + card.Value));
		}

		internal static ulong suitMask(int suit)
		{
			return 0x1FFFUL << (suit * 13);
		}

		/// <summary>
		/// The index of the lowest card; the set must not be empty.
		/// </summary>
		internal int Index
		{
			get { return bitIndex[((bits & (ulong)(-(long)bits)) * DeBruijn) >> 58]; }
		}

		internal int Count
		{
			get
			{
				int n = 0;
				for(ulong x = bits; x != 0; x &= x - 1)
					n++;
				return n;
			}
		}

		/// <summary>
		/// The deck's shared instance of the lowest card.
		/// </summary>
		internal Card toCard()
		{
			int idx = Index;
			return AllCards.Deck.getCard((SuitEnum)(idx / 13), idx % 13);
		}
	}
}
