/*
 * Hands out shared brushes and pens for a few fixed colours. Each property builds its object on
 * first read, keeps it in a static field and returns that same instance on every later read.
 */
namespace System.Drawing
{
	public class Brushes
	{
		private static Brush black;
		private static Brush lightGray;
		private static Brush gray;
		private static Brush white;
		private static Brush red;
		private static Brush green;

		public static Brush Black {
			get {
				// The field is never reset, so disposing the returned brush would leave every
				// later reader of this property with a disposed object.
				if (black==null) black=new SolidBrush(Color.Black);
				return black;
			}
		}
		public static Brush LightGray {
			get {
				if (lightGray==null) lightGray=new SolidBrush(Color.LightGray);
				return lightGray;
			}
		}
		public static Brush Gray {
			get {
				// Gray is built from the packed integer 0x808080 rather than from a named colour,
				// as Pens.Gray is.
				if (gray==null) gray=new SolidBrush(Color.FromArgb(0x808080));
				return gray;
			}
		}
		public static Brush White {
			get {
				if (white==null) white=new SolidBrush(Color.White);
				return white;
			}
		}
		public static Brush Red {
			get {
				if (red==null) red=new SolidBrush(Color.Red);
				return red;
			}
		}
		public static Brush Green {
			get {
				if (green==null) green=new SolidBrush(Color.Green);
				return green;
			}
		}
	}

	public class Pens
	{
		private static Pen black;
		private static Pen white;
		private static Pen gray;

		public static Pen Black {
			get {
				if (black==null) black=new Pen(Color.Black);
				return black;
			}
		}
		public static Pen White {
			get {
				if (white==null) white=new Pen(Color.White);
				return white;
			}
		}
		public static Pen Gray {
			get {
				if (gray==null) gray=new Pen(Color.FromArgb(0x808080));
				return gray;
			}
		}
	}
}
