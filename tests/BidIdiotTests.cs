using bridge.core;
using bridge.db;
using bridge.ui;
using Xunit;

namespace bridge.tests
{
	public class BidIdiotTests
	{
		// South 16 balanced, West 13 without a five-card suit, North 12, East 0.
		const string Deal = "S:AK32.Q32.A32.K32 JT98.KT9.QJT.AJT Q54.AJ4.K54.Q654 76.8765.9876.987";

		static Game dealt(PositionEnum dealer)
		{
			Game game = new Game(null);
			game.deal(dealer, TeamEnum.NotSet, Deal);
			game.initBidder();
			return game;
		}

		[Fact]
		public void DealtGameIsBidToAContractFromTheCards()
		{
			Game game = dealt(PositionEnum.South);
			Hand hand = game.getHand(game.Dealer);
			string opening = null;
			AddBidResultEnum rc;
			do
			{
				string expl = null;
				BidsEnum bid = hand.bid(ref expl);
				if(opening == null) opening = expl;
				rc = game.addBid(bid);
				hand = hand.HandOnLeft;
			} while (rc == AddBidResultEnum.Continue);

			// 1NT on 16 balanced, 3NT from North's 12, then passes.
			Assert.Equal(AddBidResultEnum.Completed, rc);
			Assert.Equal(BidsEnum.I3NT, game.Contract);
			Assert.Equal(PositionEnum.South, game.Declarer);
			Assert.Contains("16", opening);
		}

		[Fact]
		public void AuctionRulesJudgeEachCall()
		{
			Game game = dealt(PositionEnum.North);
			Assert.Equal(AddBidResultEnum.Continue, game.addBid(BidsEnum.I1h));	// N
			Assert.Equal(AddBidResultEnum.InvalidBid, game.addBid(BidsEnum.I1c));	// E insufficient
			Assert.Equal(AddBidResultEnum.InvalidBid, game.addBid(BidsEnum.I1h));
			Assert.Equal(AddBidResultEnum.InvalidBid, game.addBid(BidsEnum.XX));	// no double
			Assert.Equal(0, game.ContractInfo.DoubleCount);	// a refused call counts for nothing
			Assert.Equal(AddBidResultEnum.Continue, game.addBid(BidsEnum.Pass));
			Assert.Equal(AddBidResultEnum.InvalidBid, game.addBid(BidsEnum.X));	// S on partner's bid
			Assert.Equal(AddBidResultEnum.Continue, game.addBid(BidsEnum.I4h));
			Assert.Equal(AddBidResultEnum.Continue, game.addBid(BidsEnum.X));	// W doubles 4H
			Assert.Equal(AddBidResultEnum.InvalidBid, game.addBid(BidsEnum.X));	// N: already doubled
			Assert.Equal(AddBidResultEnum.Continue, game.addBid(BidsEnum.XX));
			Assert.Equal(AddBidResultEnum.Continue, game.addBid(BidsEnum.Pass));
			Assert.Equal(AddBidResultEnum.Continue, game.addBid(BidsEnum.Pass));
			Assert.Equal(AddBidResultEnum.Completed, game.addBid(BidsEnum.Pass));
			// North named hearts first, South bid the contract.
			Assert.Equal(PositionEnum.North, game.Declarer);
			Assert.Equal(BidsEnum.I4h, game.Contract);

			game.initBidder();
			for (int i=0; i<3; i++)
				Assert.Equal(AddBidResultEnum.Continue, game.addBid(BidsEnum.Pass));
			Assert.Equal(AddBidResultEnum.AllPass, game.addBid(BidsEnum.Pass));
		}

		[Fact]
		public void AutoBidStartsANewAuctionAndReturnsTheContract()
		{
			Game game = dealt(PositionEnum.South);
			// A call left from an earlier auction must not carry over.
			game.addBid(BidsEnum.I7NT);
			App.currentGame = game;
			Assert.Equal(BidsEnum.I3NT, App.autoBid());
		}
	}
}
