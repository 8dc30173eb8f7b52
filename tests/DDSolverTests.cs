using bridge.core;
using bridge.db;
using bridge.dd;
using Xunit;

namespace bridge.tests
{
	public class DDSolverTests
	{
		/// <summary>
		/// Deals the end position, declarer East so that South leads, and plays the given cards.
		/// </summary>
		static Game setUp(string deal, BidsEnum contract, params string[] played)
		{
			var g = new Game(null);
			g.deal(PositionEnum.South, TeamEnum.NotSet, deal);
			g.Contract = contract;
			g.Declarer = PositionEnum.East;
			g.clearPlay();
			foreach(string c in played)
				Assert.Equal(PlayCardResultEnum.Ok, g.playCard(card(c), false));
			return g;
		}

		static Card card(string c)
		{
			return AllCards.Deck.getCard(SuitHelpers.parse(c.Substring(0, 1)), Card.char2FaceValue(c[1]));
		}

		static Card solve(Game g)
		{
			var solver = new DDSolver();
			solver.MsForMove = 1000;
			solver.init(g);
			return solver.computeMove();
		}

		// Unblock: South leads the K so that North can overtake and cash the spades; a club lead
		// lets West cash three clubs. Mid-trick North must overtake the K with the A (following
		// suit), a lower spade leaves South on lead with clubs only.
		const string Unblock = "S:K...32 ...AKQ AQJ... ..432.";
		// Trumps first: the heart A draws West's Q, a spade first is ruffed.
		const string DrawTrump = "S:AK.A.. .Q..32 ...765 ..765.";

		[Theory]
		[InlineData(Unblock, BidsEnum.I3NT, "", "SK")]
		[InlineData(Unblock, BidsEnum.I3NT, "SK CQ", "SA")]
		[InlineData(DrawTrump, BidsEnum.I4h, "", "HA")]
		public void PlaysTheCardThatTakesTheMostTricks(string deal, BidsEnum contract, string played, string expected)
		{
			Game g = setUp(deal, contract, played.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries));

			Assert.Same(card(expected), solve(g));
		}

		[Fact]
		public void ReturnsTheOnlyLegalCard()
		{
			Game g = setUp(DrawTrump, BidsEnum.I4h, "HA");

			Card c = solve(g);

			Assert.Same(card("HQ"), c);
			Assert.Equal(PlayCardResultEnum.Ok, g.playCard(c, true));
		}
	}
}
