/*
 * Runs the Game engine through whole and partial play, duplicate scoring, IMP conversion and
 * dealing, and checks the results only through its public members. Each play test builds its own
 * Game with start(), which deals, sets contract and declarer, then clears play before any card is
 * played. The dealing test instead drives the static App and UIApp state, which the settings tests
 * also use, so the assembly attribute below keeps tests from running in parallel.
 */
using System.Collections;
using System.IO;
using Xunit;
using bridge.core;
using bridge.db;
using bridge.scoring;
using bridge.ui;
using melsatix.ui;

// The program keeps its game, deck, options and bidder in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace bridge.tests
{
	public class PlayTests
	{
		/// <summary>
		/// The first character is read as the suit and the second as the face value; the card comes
		/// from the shared deck, so tests can compare with Assert.Same.
		/// </summary>
		static Card card(string s)
		{
			return AllCards.Deck.getCard(SuitHelpers.parse(s.Substring(0, 1)), Card.char2FaceValue(s[1]));
		}

		/// <summary>
		/// A deal string the parser rejects fails here, before contract or declarer are set.
		/// </summary>
		static Game start(string pbn, BidsEnum contract, PositionEnum declarer)
		{
			Game g = new Game(null);
			Assert.True(g.deal(PositionEnum.South, TeamEnum.NotSet, pbn));
			g.Contract = contract;
			g.Declarer = declarer;
			g.clearPlay();
			return g;
		}

		[Fact]
		public void AllCardsArePlayedToTheScore()
		{
			// South holds all spades and plays 7S: every trick is ruffed or won by a spade.
			Game g = start("S:AKQJT98765432... .AKQJT98765432.. ..AKQJT98765432. ...AKQJT98765432",
				BidsEnum.I7s, PositionEnum.South);
			PlayCardResultEnum rc = PlayCardResultEnum.Ok;
			// Each step plays the last card of whoever is to play. Only every fourth card ends a
			// trick: n = 3 gives RoundFinished, n = 51 gives PlayFinished, all others give Ok.
			for(int n = 0; n < 52; n++)
			{
				Hand hand = g.getHand(g.CurrentPlayer);
				Assert.NotEqual(PlayCardResultEnum.PlayFinished, rc);
				rc = g.playCard(hand[hand.CardCount - 1], false);
				Assert.Equal(n % 4 == 3 ? (n == 51 ? PlayCardResultEnum.PlayFinished : PlayCardResultEnum.RoundFinished)
					: PlayCardResultEnum.Ok, rc);
			}
			Assert.Equal(13, g.getTricksWon(TeamEnum.NorthSouth));
			Assert.Equal(13, g.ContractInfo.TricksNS);
			// 7 × 30 = 210 for tricks, plus 300 for a non-vulnerable game and 1000 for the grand
			// slam.
			Assert.Equal(1510, g.ContractInfo.calculateDuplicateScoreNS());

			ArrayList played = g.getPlayedCards();
			Assert.Equal(52, played.Count);
			// With South declaring, West leads, and West's last card is the two of hearts; the
			// fourth card of that trick is South's two of spades.
			Assert.Same(card("H2"), played[0]);
			Assert.Same(card("S2"), played[3]);
			int leader = -1;
			ArrayList last = g.getLastRoundCards(ref leader);
			Assert.Equal((int)PositionEnum.South, leader);
			Assert.Same(card("SA"), last[0]);

			// The file is deleted before the asserts, so a failing assert does not leave it
			// behind.
			string file = Path.GetTempFileName();
			App.addGameToPbn(g, file);
			string pbn = File.ReadAllText(file);
			File.Delete(file);
			Assert.Contains("[Deal \"S:AKQJT98765432... .AKQJT98765432.. ..AKQJT98765432. ...AKQJT98765432\"]", pbn);
			Assert.Contains("[Contract \"7S\"]", pbn);
			Assert.Contains("[Result \"13\"]", pbn);
		}

		[Fact]
		public void PlayFollowsTheRules()
		{
			// Hearts are trumps; West leads.
			Game g = start("S:.2..A K..3. 2.5.. A...4", BidsEnum.I1h, PositionEnum.South);
			// The player on declarer's left leads.
			Assert.Equal(PositionEnum.West, g.CurrentPlayer);
			// West does not hold the spade ace, so it is refused.
			Assert.Equal(PlayCardResultEnum.InvalidPlay, g.playCard(card("SA"), false));
			Assert.Equal(PlayCardResultEnum.Ok, g.playCard(card("SK"), false));
			// North holds a spade, so the trump is refused and nothing changes.
			Assert.Equal(PlayCardResultEnum.InvalidPlay, g.playCard(card("H5"), false));
			// A refused card leaves North to play and the card still in hand.
			Assert.Equal(PositionEnum.North, g.CurrentPlayer);
			Assert.True(g.getHand(PositionEnum.North).holdsCard(card("H5")));
			Assert.Equal(PlayCardResultEnum.Ok, g.playCard(card("S2"), false));
			Assert.Equal(PlayCardResultEnum.Ok, g.playCard(card("SA"), false));
			// South has no spade: the small trump beats the ace and South leads next.
			Assert.Equal(PlayCardResultEnum.RoundFinished, g.playCard(card("H2"), false));
			Assert.Equal(PositionEnum.South, g.CurrentPlayer);
			Assert.Equal(1, g.getTricksWon(TeamEnum.NorthSouth));
			Assert.False(g.getHand(PositionEnum.South).holdsCard(card("H2")));
		}

		/// <summary>
		/// Builds a ContractInfo directly, with no Game or play behind it.
		/// </summary>
		static int score(BidsEnum contract, PositionEnum declarer, TeamEnum vul, byte doubles, byte tricksNS)
		{
			ContractInfo ci = new ContractInfo();
			ci.Contract = contract;
			ci.Declarer = declarer;
			ci.Vulnerability = vul;
			ci.DoubleCount = doubles;
			ci.TricksNS = tricksNS;
			return ci.calculateDuplicateScoreNS();
		}

		[Fact]
		public void DuplicateScoreAndImps()
		{
			// 4 × 30 = 120, plus 300 for a non-vulnerable game and 30 for the overtrick.
			Assert.Equal(450, score(BidsEnum.I4s, PositionEnum.South, TeamEnum.NotSet, 0, 11));
			// West down three doubled, vulnerable: 200 + 300 + 300 for North-South.
			Assert.Equal(800, score(BidsEnum.I4h, PositionEnum.West, TeamEnum.WestEast, 1, 6));
			// 190 for the tricks, plus 500 for a vulnerable game and 750 for the vulnerable small
			// slam.
			Assert.Equal(1440, score(BidsEnum.I6NT, PositionEnum.North, TeamEnum.BothVulnerable, 0, 12));
			// Only East-West are vulnerable, so South down two costs 2 × 50.
			Assert.Equal(-100, score(BidsEnum.I3NT, PositionEnum.South, TeamEnum.WestEast, 0, 7));
			// East down four doubled, not vulnerable: 100 + 200 + 200 + 300.
			Assert.Equal(800, score(BidsEnum.I4h, PositionEnum.East, TeamEnum.NorthSouth, 1, 7));

			// A 10-point difference gives no IMPs and 50 gives 2. The sign carries over to
			// negative differences, and 4000 reaches 24, the top of the standard scale.
			Assert.Equal(0, IMPTable.impVal(10));
			Assert.Equal(2, IMPTable.impVal(50));
			Assert.Equal(-2, IMPTable.impVal(-50));
			Assert.Equal(24, IMPTable.impVal(4000));
		}

		[Fact]
		public void NewDealRotatesAndNumberedDealsRepeat()
		{
			// Fresh options and game, so earlier tests cannot change the deal counter or the
			// rotation.
			UIApp.options = new Options();
			App.currentGame = new Game(null);
			App.handleNewDuplicate(null, null);
			// Four deals rotate dealer and vulnerability, and the fifth returns to North dealing
			// with North-South vulnerable.
			PositionEnum[] dealers = { PositionEnum.North, PositionEnum.East, PositionEnum.South, PositionEnum.West, PositionEnum.North };
			TeamEnum[] vuls = { TeamEnum.NotSet, TeamEnum.NorthSouth, TeamEnum.WestEast, TeamEnum.BothVulnerable, TeamEnum.NorthSouth };
			for(int i = 0; i < dealers.Length; i++)
			{
				App.newDeal(false);
				Assert.Equal(dealers[i], App.currentGame.Dealer);
				Assert.Equal(vuls[i], App.currentGame.Vulnerability);
				Assert.Equal(13, App.currentGame.getHand(PositionEnum.East).CardCount);
			}

			// A numbered deal advances the counter from 5 to 6. Setting it back to 5 and calling
			// newDeal(true) reproduces the same deal string.
			App.Options.NextDealNumber = 5;
			App.newDeal(false);
			string first = App.currentGame.DealString;
			Assert.Equal(6, App.Options.NextDealNumber);
			App.newDeal(false);
			Assert.NotEqual(first, App.currentGame.DealString);
			App.Options.NextDealNumber = 5;
			App.newDeal(true);
			Assert.Equal(first, App.currentGame.DealString);
		}
	}
}
