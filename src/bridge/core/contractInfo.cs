/*
 * Records a contract and its result and computes the duplicate score from them. Vulnerability,
 * contract, declarer, double count and North-South tricks are plain fields filled in by the game.
 * The score is computed for the declaring side and then flipped to North-South's point of view,
 * and the string properties combine contract, result and score.
 */
namespace bridge.core
{
	public class ContractInfo
	{
		public TeamEnum Vulnerability = TeamEnum.NotSet;
		public BidsEnum Contract = BidsEnum.NotSet;
		public PositionEnum Declarer = PositionEnum.NotSet;
		public byte DoubleCount = 0;
		/// <summary>
		/// Tricks won by North-South; the declarer's count is derived from this.
		/// </summary>
		public byte TricksNS = 0;

		public bool IsDeclarerVulnerable
		{
			// Vulnerable when both sides are, or when the vulnerable side is the declarer's team.
			get {return ( (Vulnerability == TeamEnum.BothVulnerable) ||
				(DeclarerTeam == Vulnerability) );}
		}

		public TeamEnum DeclarerTeam
		{
			get { return PositionHelpers.pos2Team(Declarer);}
		}

		public int TricksOfDeclarer
		{
			get
			{
				TeamEnum decTeam = PositionHelpers.pos2Team(Declarer);
				if(decTeam == TeamEnum.NorthSouth) return this.TricksNS;
				// East-West hold the rest of the 13 tricks; a declarer on neither team gives -1.
				if(decTeam == TeamEnum.WestEast) return 13 - this.TricksNS;
				return -1;
			}
		}

		private int ContractTricks
		{
			// Six plus the level: a level-4 contract needs 10 tricks.
			get { return BidHelpers.bidLevel(Contract) + 6 ;}
		}

		/// <summary>
		/// Score for the declaring side, positive when made and negative when defeated. For
		/// example, 4 spades undoubled, not vulnerable, 10 tricks: 30*4=120 trick points reach
		/// game, giving 120+300=420.
		/// </summary>
		private int calculateDuplicateScore()
		{
			int tricks = TricksOfDeclarer;
			int contr = ContractTricks;

			int score = 0;
			if(tricks >= contr)
			{
				// fulfilled
				
				// calc first trick
				SuitEnum trump = BidHelpers.trumpSuit(Contract);
				// Trick points count only the contracted tricks: 3NT gives 30*3+10=100, which is
				// game.
				int suitFactor = SuitHelpers.getSuitValue(trump) * (contr - 6);
				if(trump == SuitEnum.NoTrump) suitFactor += 10;
				// Each double doubles the trick points: 2 hearts doubled gives 60<<1=120, which
				// also counts as game.
				suitFactor <<= DoubleCount;
				score += suitFactor;

				if(suitFactor >= 100)
				{
					// game
					score += IsDeclarerVulnerable ? 500 : 300;
				}
				else
				{
					// Part-score bonus.
					score += 50;
				}

				// overtricks
				if(tricks > contr)
				{
					
					int tricksOver = tricks - contr;
					if(DoubleCount == 0)
					{
						score += SuitHelpers.getSuitValue(trump) * (tricks - contr);
					}
					else
					{
						// Doubled overtricks score 100 each, twice that when redoubled and twice
						// again when vulnerable.
						int factor = 100;
						if(DoubleCount >= 2)
							factor *= 2;
						if(IsDeclarerVulnerable)
							factor *= 2;
						score += tricksOver * factor;
					}
					
				}

				// double/redouble bonus
				if(DoubleCount > 0)
				{
					score += 50 * DoubleCount;
				}

				// slam bonus
				if(contr >= 12)
				{
					int slamBonus;
					slamBonus = 500;
					if(IsDeclarerVulnerable) slamBonus += 250;
					if(contr >= 13) slamBonus *= 2;
					score += slamBonus;
				}
			}
			else
			{
				int tricksMinus = contr - tricks;
				int toSub;
				
				// first trick 
				toSub = 50 << DoubleCount;
				if(IsDeclarerVulnerable) toSub *=2;
				score += toSub;

				// undertricks
				tricksMinus--;
				if(tricksMinus > 0)
				{
					if(DoubleCount == 0)
					{
						toSub = IsDeclarerVulnerable ? 100 : 50;
					}
					else
					{
						// Four down doubled, not vulnerable: 100 for the first, 3*200 for the
						// rest, plus (3-2)*200/2=100, giving 800, returned as -800.
						toSub = IsDeclarerVulnerable ? 300 : 200;
						if(DoubleCount == 2) toSub*=2;
						// Non-vulnerable, the fourth undertrick on costs as much as a vulnerable one.
						if(!IsDeclarerVulnerable && tricksMinus > 2) score += (tricksMinus - 2) * toSub / 2;
					}
					score += tricksMinus * toSub;
				}
				
				// return sub score
				score = -score;
			}
			return score;
		}

		/// <summary>
		/// Calculate the Duplicate score for NS
		/// </summary>
		public int calculateDuplicateScoreNS()
		{
			// Negated when East-West declare, so positive always favours North-South.
			int result = calculateDuplicateScore();
			if(PositionHelpers.pos2Team(Declarer) == TeamEnum.WestEast)
				result = -result;
			return result;
		}

		public string DuplicateScoreString
		{
			get
			{
				// Contract with its doubles, declarer, tricks over (positive) or under (negative)
				// the contract, and the North-South score.
				return string.Format("{0} {1} {2} {3}", 
					ContractString,
					Declarer,
					TricksOfDeclarer - ContractTricks,
					calculateDuplicateScoreNS());
			}
		}

        public ContractInfo clone()
        {
            // All fields are value types, so the copy does not change with this instance.
            return this.MemberwiseClone() as ContractInfo;
        }

		public string ContractString
		{
			get 
			{
				string str = BidHelpers.bid2String(Contract);
				// One "+" per double, so a redoubled contract shows "++".
				for(int i = 0; i < DoubleCount; i++)
					str += "+";
				return str;
			}
		}

		public override string ToString()
		{
			return this.ContractString;
		}

	}
}
