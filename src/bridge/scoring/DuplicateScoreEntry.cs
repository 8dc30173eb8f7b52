using bridge.core;

namespace bridge.scoring
{
	/// <summary>
	/// One deal of a duplicate: Contracts[0] is the person's result, Contracts[1] the computer's.
	/// </summary>
	public class DuplicateScoreEntry
	{
		public PositionEnum Dealer = PositionEnum.NotSet;
		public ContractInfo[] Contracts = new ContractInfo[2];
	}
}
