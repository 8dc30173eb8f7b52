/*
 * Defines how a game and its bidder fit together. The game hands out each position's Hand and
 * exposes its bidder. The bidder is given the dealer, the vulnerability and a deal string, then
 * takes one bid at a time. Each bid returns an AddBidResultEnum, and Declarer and Contract expose
 * the outcome.
 */
namespace bridge.core
{
    public interface IGame
    {
        Hand getHand(PositionEnum pos);
        IBridgeBidder Bidder { get; }
    }

    public enum GameStateEnum
    {
        None = 0,
        DealFinished = 1,
        BidFinished = 2,
        PlayFinished = 3
    }

    public enum PlayCardResultEnum
    {
        InvalidPlay = 0,
        Ok = 1,
        RoundFinished = 2,
        PlayFinished = 3

    }

    public enum AddBidResultEnum
    {
        None,
        Continue,
        Completed,
        AllPass,
        InvalidBid
    }

    public interface IBridgeBidder
    {
        /// <summary>
        /// Returns the chosen bid and writes its explanation back through the ref argument.
        /// </summary>
        BidsEnum calculateBid(ref string explanation);
        void setDeal(PositionEnum dealer, TeamEnum vulnerability, string dealString);
        AddBidResultEnum addBid(BidsEnum bid);
        PositionEnum Declarer { get; }
        BidsEnum Contract { get; }
    }
}
