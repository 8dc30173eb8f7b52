using System;
using bridge.core;

namespace bridge.dd
{
    /// <summary>
    /// Key confirms the slot belongs to this position; depth limits reuse to searches no deeper
    /// than the stored one.
    /// </summary>
    internal struct HashEntry
    {
        internal ulong key;
        internal sbyte depth;
        internal HashValueEnum flags;
        internal short val;
        internal Move move;
    }


    /// <summary>
    /// Flags tell how val bounds the true score, so a probe can reuse it only when the stored bound
    /// fits its window.
    /// </summary>
    internal enum HashValueEnum : byte
    {
        Exact = 0,         //the exact score is stored
        Alpha = 1,         //an upper bound is stored
        Beta = 2          //a lower bound is stored
    }

    /// <summary>
    /// Holds two moves per ply so they can be tried early at sibling nodes.
    /// </summary>
    internal struct KillerEntry
    {
        public Move killer1;
        public Move killer2;
    }


    internal struct Move
    {
        internal BitCardOrHand card;
        internal short val;
    }

    public enum NotificationTypeEnum
    {
        String = 0,
        NewPV = 1,
        PlyReady = 2,
        FailLowPanic = 3
    };

    public interface IEngineCallback
    {
         /// <summary>
         /// Nodes is passed by reference so the callback can read or reset the count.
         /// </summary>
         bool isTimeOver(ref int nodes);
         void notify(NotificationTypeEnum ne, params object[] args);
    }

    internal struct PlayInfo
    {
		internal BitCardOrHand card;
		internal sbyte tricksNS;//count of tricks NS
		internal sbyte tricksEW;//count of tricks EW
		internal PositionEnum pos;			//current position
		internal sbyte leadSuit;
        internal PositionEnum curTrickWinner;//current winner
    }
 
}
