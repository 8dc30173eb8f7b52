namespace bridge.core
{
	/// <summary>
	/// South..East are 0 to 3 in playing order; NotSet is -1.
	/// </summary>
	public enum PositionEnum
	{
		NotSet = -1,
		South = 0,
		West = 1,
		North = 2,
		East = 3
	}

	/// <summary>
	/// A team is its positions modulo 2; as vulnerability BothVulnerable is all and NotSet none.
	/// </summary>
	public enum TeamEnum
	{
		NotSet = -1,
		NorthSouth = 0,
		WestEast = 1,
		BothVulnerable = 2
	}

	/// <summary>
	/// Level bids run from I1c = 1 to I7NT = 35 in five-strain steps.
	/// </summary>
	public enum BidsEnum
	{
		NotSet = -1,
		Pass = 0,
		I1c, I1d, I1h, I1s, I1NT,
		I2c, I2d, I2h, I2s, I2NT,
		I3c, I3d, I3h, I3s, I3NT,
		I4c, I4d, I4h, I4s, I4NT,
		I5c, I5d, I5h, I5s, I5NT,
		I6c, I6d, I6h, I6s, I6NT,
		I7c, I7d, I7h, I7s, I7NT,
		X,
		XX
	}
}
