/*
 * Converts a score difference into IMPs by counting the thresholds it strictly exceeds, and keeps
 * its sign.
 */
namespace bridge.scoring
{
    public class IMPTable
    {
        static short[] table = new short[]{10, 40, 80, 120, 160, 210, 260, 310, 360, 420, 490, 590, 740, 890, 1090, 1290, 1490, 1740, 1990, 2240, 2490, 2990, 3490, 3990};
        static int _impVal(int sd)
        {
            // Scanning down from the top, the first threshold exceeded gives index+1: 50 exceeds
            // 40 and returns 2, 40 gives 1, and 10 or less gives 0.
            for (var c=table.Length-1;c>=0;c--)
            {
                if (sd > table[c])
                {
                    return c + 1;
                }
            }
            return 0;
        }
        public static int impVal(int scoreDiff)
        {
            // Negative differences mirror the positive result, so -50 gives -2.
            if (scoreDiff < 0)
                return -_impVal(-scoreDiff);
            return _impVal(scoreDiff);
        }
    }
}
