/*
 * Suits are signed bytes 0 to 3, NoTrump is 4, and ANY and None share -1.
 */
namespace bridge.core
{
    public enum SuitEnum : sbyte
	{
		ANY =-1,
		None = ANY,
		Clubs = 0,
		First = Clubs,
		Diamonds = 1,
		Hearts = 2,
		Spades = 3,
		Last = Spades,
		NoTrump = 4
	}
}
