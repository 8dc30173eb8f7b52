/*
 * Maps an integer index to a colour from a fixed palette of eleven, wrapping around so that
 * consecutive indices cycle through it.
 */
namespace melsatix.ui
{
	public class ColorFactory
    {
		static System.Drawing.Color[] colors = new System.Drawing.Color[]
		{
			System.Drawing.Color.Red, System.Drawing.Color.Blue,
			System.Drawing.Color.Green, System.Drawing.Color.Magenta,
			System.Drawing.Color.DarkSlateBlue, System.Drawing.Color.Aqua,
			System.Drawing.Color.DarkViolet, System.Drawing.Color.DarkGoldenrod,
			System.Drawing.Color.SandyBrown, System.Drawing.Color.ForestGreen,
			System.Drawing.Color.Crimson
		};
		public static System.Drawing.Color getColor( int idx)
		{
			// Wraps a non-negative index into the palette, e.g. 13 % 11 = 2, giving Green.
			idx %= colors.Length;
			return colors[idx];
		}
    }
}
