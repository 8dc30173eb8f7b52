using System;
using System.Collections;
using System.Diagnostics;
using bridge.core;
using bridge.db;

namespace bridge.dd
{
	/// <summary>
	/// Double dummy solver. Alpha-beta over the remaining cards, scored in the tricks of NS (NS
	/// maximise, EW minimise), deepened trick by trick until MsForMove is spent. The hash table
	/// holds the positions at the start of a trick, two killer moves are kept per ply, and cards
	/// of one hand that no other remaining card separates are searched once.
	/// </summary>
	public class DDSolver : IEngineCallback
	{
		const int HashBits = 18;
		const short Inf = 99;

		public int MsForMove = 1000;

		HashEntry[] hash = new HashEntry[1 << HashBits];
		KillerEntry[] killers = new KillerEntry[56];
		/// <summary>
		/// plays[ply] is the state before the card of that ply and holds the card once it is
		/// played. Ply 0 is the lead of the current trick, so every fourth ply starts a trick.
		/// </summary>
		PlayInfo[] plays = new PlayInfo[56];
		Move[][] moves = new Move[56][];
		BitCardOrHand[] hands = new BitCardOrHand[4];
		/// <summary>
		/// One random key per seat and card, then one per leader.
		/// </summary>
		ulong[] zobrist = new ulong[4 * 52 + 4];
		ulong handsKey;
		int trump;
		int rootPly;
		Move rootBest;
		int nodes;
		int totalNodes;
		bool aborted;
		Stopwatch watch = new Stopwatch();
		IEngineCallback callback;
		string pv = string.Empty;
		string info = string.Empty;

		public DDSolver()
		{
			Random rand = new Random(4711);
			byte[] buf = new byte[8];
			for(int i = 0; i < zobrist.Length; i++)
			{
				rand.NextBytes(buf);
				zobrist[i] = BitConverter.ToUInt64(buf, 0);
			}
			for(int i = 0; i < moves.Length; i++)
				moves[i] = new Move[13];
			callback = this;
		}

		/// <summary>
		/// What the last search found: best card, tricks of the side to play, depth and nodes.
		/// </summary>
		public string InfoString
		{
			get { return info;}
		}

		/// <summary>
		/// Takes the held cards, the cards of the current trick, trumps, the seat to play and the
		/// tricks won from the game.
		/// </summary>
		public void init(Game game)
		{
			int played = 0;
			handsKey = 0;
			for(int p = 0; p < 4; p++)
			{
				Hand hand = game.getHand((PositionEnum) p);
				hands[p] = new BitCardOrHand(0);
				for(int i = 0; i < hand.CardCount; i++)
				{
					BitCardOrHand c = BitCardOrHand.fromCard(hand[i]);
					hands[p].bits |= c.bits;
					handsKey ^= zobrist[p * 52 + c.Index];
				}
				played += hand.DealtCardCount - hand.CardCount;
			}
			// The key holds no trumps, so stored values only hold for one trump suit.
			int t = (int) BidHelpers.trumpSuit(game.Contract);
			if(t != trump)
				Array.Clear(hash, 0, hash.Length);
			trump = t;

			rootPly = played % 4;
			int leader = 0;
			ArrayList trick = game.getLastRoundCards(ref leader);
			PlayInfo pi = new PlayInfo();
			pi.tricksNS = (sbyte) game.getTricksWon(TeamEnum.NorthSouth);
			pi.tricksEW = (sbyte) game.getTricksWon(TeamEnum.WestEast);
			pi.pos = (rootPly == 0) ? game.CurrentPlayer : (PositionEnum) leader;
			pi.leadSuit = -1;
			plays[0] = pi;
			for(int i = 0; i < rootPly; i++)
				advance(i, BitCardOrHand.fromCard((Card) trick[i]));
		}

		/// <summary>
		/// Searches one trick deeper each round and returns the best card of the deepest finished
		/// round, at once if all legal cards are equal.
		/// </summary>
		public Card computeMove()
		{
			int p = (int) plays[rootPly].pos;
			int n = genMoves(rootPly, new Move());
			rootBest = moves[rootPly][0];
			for(int i = 1; i < n; i++)
				if(moves[rootPly][i].val > rootBest.val)
					rootBest = moves[rootPly][i];
			if(n == 1)
			{
				info = "No choice: the legal cards are equal";
				return rootBest.card.toCard();
			}

			int left = hands[p].Count;
			int total = plays[rootPly].tricksNS + plays[rootPly].tricksEW + left;
			watch.Reset();
			watch.Start();
			nodes = totalNodes = 0;
			aborted = false;
			Move best = rootBest;
			for(int depth = 1; depth <= left; depth++)
			{
				int v = search(rootPly, depth, -Inf, Inf);
				if(aborted)
					break;
				best = rootBest;
				callback.notify(NotificationTypeEnum.PlyReady, ((p & 1) == 0) ? "NS" : "EW",
					((p & 1) == 0) ? v : total - v, depth, left, totalNodes + nodes);
			}
			return best.card.toCard();
		}

		short search(int ply, int depth, short alpha, short beta)
		{
			PlayInfo pi = plays[ply];
			int p = (int) pi.pos;
			Move hashMove = new Move();
			int slot = -1;
			ulong key = 0;
			sbyte d = 0;
			if((ply & 3) == 0)
			{
				int left = hands[p].Count;
				if(pi.tricksNS >= beta || left == 0)
					return pi.tricksNS;
				if(pi.tricksNS + left <= alpha)
					return (short)(pi.tricksNS + left);
				if(depth == 0)
					return estimate(pi, left);
				d = (sbyte) Math.Min(depth, left);
				key = handsKey ^ zobrist[4 * 52 + p];
				slot = (int)(key & ((1 << HashBits) - 1));
				HashEntry he = hash[slot];
				if(he.key == key)
				{
					hashMove = he.move;
					short v = (short)(he.val + pi.tricksNS);
					if(ply != rootPly && he.depth >= d && (he.flags == HashValueEnum.Exact
						|| (he.flags == HashValueEnum.Beta && v >= beta)
						|| (he.flags == HashValueEnum.Alpha && v <= alpha)))
						return v;
				}
			}
			if(++nodes >= 1024 && callback.isTimeOver(ref nodes))
				aborted = true;
			if(aborted)
				return 0;
			if(ply == rootPly)
				hashMove = rootBest;

			bool max = (p & 1) == 0;
			short alpha0 = alpha, beta0 = beta;
			short best = max ? (short) -Inf : Inf;
			Move bestMove = new Move();
			Move[] ml = moves[ply];
			int n = genMoves(ply, hashMove);
			for(int i = 0; i < n; i++)
			{
				int bi = i;
				for(int j = i + 1; j < n; j++)
					if(ml[j].val > ml[bi].val)
						bi = j;
				Move m = ml[bi];
				ml[bi] = ml[i];
				ml[i] = m;

				play(ply, m.card);
				short v = search(ply + 1, ((ply & 3) == 3) ? depth - 1 : depth, alpha, beta);
				undo(ply);
				if(aborted)
					return 0;
				if(max ? v > best : v < best)
				{
					best = v;
					bestMove = m;
					if(ply == rootPly)
					{
						rootBest = m;
						callback.notify(NotificationTypeEnum.NewPV, m.card.toCard(), v);
					}
				}
				if(max && best > alpha)
					alpha = best;
				if(!max && best < beta)
					beta = best;
				if(alpha >= beta)
				{
					if(killers[ply].killer1.card.bits != m.card.bits)
					{
						killers[ply].killer2 = killers[ply].killer1;
						killers[ply].killer1 = m;
					}
					break;
				}
			}
			if(slot >= 0)
			{
				hash[slot].key = key;
				hash[slot].depth = d;
				hash[slot].flags = (best <= alpha0) ? HashValueEnum.Alpha
					: (best >= beta0) ? HashValueEnum.Beta : HashValueEnum.Exact;
				hash[slot].val = (short)(best - pi.tricksNS);
				hash[slot].move = bestMove;
			}
			return best;
		}

		void play(int ply, BitCardOrHand card)
		{
			int p = (int) plays[ply].pos;
			hands[p].bits &= ~card.bits;
			handsKey ^= zobrist[p * 52 + card.Index];
			advance(ply, card);
		}

		void undo(int ply)
		{
			int p = (int) plays[ply].pos;
			hands[p].bits |= plays[ply].card.bits;
			handsKey ^= zobrist[p * 52 + plays[ply].card.Index];
		}

		/// <summary>
		/// Records the card of the ply and sets up the next ply: lead suit and trick winner, and
		/// after the fourth card the trick count and the winner to lead.
		/// </summary>
		void advance(int ply, BitCardOrHand card)
		{
			plays[ply].card = card;
			PlayInfo next = plays[ply];
			int c = card.Index;
			if((ply & 3) == 0)
			{
				next.leadSuit = (sbyte)(c / 13);
				next.curTrickWinner = next.pos;
			}
			else
			{
				int w = winningCard(ply);
				if((c / 13 == w / 13) ? c > w : c / 13 == trump)
					next.curTrickWinner = next.pos;
			}
			if((ply & 3) == 3)
			{
				if(((int) next.curTrickWinner & 1) == 0)
					next.tricksNS++;
				else
					next.tricksEW++;
				next.pos = next.curTrickWinner;
				next.leadSuit = -1;
			}
			else
				next.pos = PositionHelpers.getNext(next.pos);
			plays[ply + 1] = next;
		}

		/// <summary>
		/// The index of the card that wins the trick before the card of the ply.
		/// </summary>
		int winningCard(int ply)
		{
			int start = ply & ~3;
			int offset = ((int) plays[ply].curTrickWinner - (int) plays[start].pos) & 3;
			return plays[start + offset].card.Index;
		}

		/// <summary>
		/// Fills moves[ply] with the lowest card of each run of legal cards that no other card
		/// still held or in the trick separates, and returns their count.
		/// </summary>
		int genMoves(int ply, Move hashMove)
		{
			PlayInfo pi = plays[ply];
			ulong legal = hands[(int) pi.pos].bits;
			if(pi.leadSuit >= 0 && (legal & BitCardOrHand.suitMask(pi.leadSuit)) != 0)
				legal &= BitCardOrHand.suitMask(pi.leadSuit);
			ulong present = hands[0].bits | hands[1].bits | hands[2].bits | hands[3].bits;
			for(int i = ply & ~3; i < ply; i++)
				present |= plays[i].card.bits;

			int n = 0;
			for(int s = 0; s < 4; s++)
			{
				ulong group = 0;
				for(int v = 12; v >= -1; v--)
				{
					ulong bit = (v < 0) ? 0 : 1UL << (s * 13 + v);
					if((legal & bit) != 0)
						group |= bit;
					else if(group != 0 && (v < 0 || (present & bit) != 0))
					{
						moves[ply][n].card = new BitCardOrHand(group & (ulong) -(long) group);
						moves[ply][n++].val = orderValue(ply, group, present, hashMove);
						group = 0;
					}
				}
			}
			return n;
		}

		/// <summary>
		/// Hash move and killers first. A lead prefers a winner, then a low card to partner's
		/// winner, and avoids suits that an opponent ruffs; a follower wins as cheaply as it can
		/// unless partner wins already, and otherwise plays low and keeps its trumps.
		/// </summary>
		short orderValue(int ply, ulong group, ulong present, Move hashMove)
		{
			PlayInfo pi = plays[ply];
			int p = (int) pi.pos;
			int c = new BitCardOrHand(group).Index;
			int s = c / 13;
			ulong mask = BitCardOrHand.suitMask(s);
			int val = -(c % 13);
			if((ply & 3) == 0)
			{
				ulong partner = hands[p ^ 2].bits & mask;
				if(group > (present & mask & ~group))
					val = 300;
				else if(partner > (present & mask & ~partner))
					val += 200;
				else
					val += 100;
				for(int o = 1; o < 4; o += 2)
				{
					ulong opp = hands[(p + o) & 3].bits;
					if(s != trump && trump >= 0 && trump < 4 && (opp & mask) == 0
						&& (opp & BitCardOrHand.suitMask(trump)) != 0)
						val -= 150;
				}
			}
			else
			{
				int w = winningCard(ply);
				bool beats = (s == w / 13) ? c > w : s == trump;
				if(beats && (((int) pi.curTrickWinner ^ p) & 1) != 0)
					val += 200;
				else if(s == trump && pi.leadSuit != trump)
					val -= 50;
			}
			if((group & hashMove.card.bits) != 0)
				val += 1000;
			else if((group & killers[ply].killer1.card.bits) != 0)
				val += 500;
			else if((group & killers[ply].killer2.card.bits) != 0)
				val += 400;
			return (short) val;
		}

		/// <summary>
		/// NS tricks at a depth cut-off: the tricks won, the top cards of each suit that one side
		/// can cash (fewer if an opponent ruffs), and half of the rest, the odd trick to the leader.
		/// </summary>
		short estimate(PlayInfo pi, int left)
		{
			int lead = (int) pi.pos & 1;
			int topLead = 0, topOther = 0;
			for(int s = 0; s < 4; s++)
			{
				ulong mask = BitCardOrHand.suitMask(s);
				ulong ns = (hands[0].bits | hands[2].bits) & mask;
				ulong ew = (hands[1].bits | hands[3].bits) & mask;
				if(ns == ew)
					continue;
				int side = (ns > ew) ? 0 : 1;
				ulong x = (side == 0) ? ew : ns;
				x |= x >> 1; x |= x >> 2; x |= x >> 4; x |= x >> 8; x |= x >> 16; x |= x >> 32;
				int run = new BitCardOrHand(((side == 0) ? ns : ew) & ~x).Count;
				run = Math.Min(run, Math.Max(new BitCardOrHand(hands[side].bits & mask).Count,
					new BitCardOrHand(hands[side + 2].bits & mask).Count));
				for(int o = 1 - side; o < 4 && s != trump && trump >= 0 && trump < 4; o += 2)
				{
					if((hands[o].bits & BitCardOrHand.suitMask(trump)) != 0)
						run = Math.Min(run, new BitCardOrHand(hands[o].bits & mask).Count);
				}
				if(side == lead)
					topLead += run;
				else
					topOther += run;
			}
			topLead = Math.Min(topLead, left);
			topOther = Math.Min(topOther, left - topLead);
			int tricks = topLead + (left - topLead - topOther + 1) / 2;
			return (short)(pi.tricksNS + ((lead == 0) ? tricks : left - tricks));
		}

		bool IEngineCallback.isTimeOver(ref int n)
		{
			totalNodes += n;
			n = 0;
			return watch.ElapsedMilliseconds >= MsForMove;
		}

		void IEngineCallback.notify(NotificationTypeEnum ne, params object[] args)
		{
			if(ne == NotificationTypeEnum.NewPV)
				pv = args[0].ToString();
			else if(ne == NotificationTypeEnum.PlyReady)
				info = string.Format("{0}: {1} takes {2} tricks, depth {3} of {4}, {5} nodes",
					pv, args[0], args[1], args[2], args[3], args[4]);
		}
	}
}
