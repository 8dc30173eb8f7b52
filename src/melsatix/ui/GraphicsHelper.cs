/*
 * Builds small gradient bitmaps and draws images and strings at computed positions. The ball and
 * ellipse images paint filled ellipses from largest to smallest, each blended between two colours
 * by an integer percentage, so later, smaller shapes cover the centre. Each returned Image is a
 * new Bitmap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace melsatix.ui {
	public class GraphicsHelper {
		public static Image createBallImage( int sz, Color c0, Color c1 ) {
			return createBallImage(new Size(sz,sz),c0,c1);
		}

		/// <summary>
		/// Integer blend from a to b by tp percent, truncated: a=0, b=200, tp=25 gives 5000/100 =
		/// 50.
		/// </summary>
		private static int lin(int a, int b, int tp) {
			return (a*100 + (b-a)*tp) / 100;
		}

		public static Image createBallImage( Size sz, Color c0, Color c1 ) {
			Bitmap bmp = new Bitmap(sz.Width,sz.Height);
			Graphics gr = Graphics.FromImage(bmp);
			gr.FillRectangle( Brushes.White, 0, 0, sz.Width, sz.Height );
			Brush br;
			int mz = Math.Max(sz.Width,sz.Height);
			// Steps of 2 from full size to zero; each ellipse is centred, e.g. 10x10 at tp=4 gives
			// x=40, offset 3 and size 4, so the centre ends in c0 and the edge in c1.
			for( int tp=mz; tp>=0; tp-=2 ) {
				int x = tp *100/mz;
				int g = lin(c0.G,c1.G,x);
				int r = lin(c0.R,c1.R,x);
				int b = lin(c0.B,c1.B,x);
				Color c = Color.FromArgb(r,g,b);
				br = new SolidBrush(c);
				gr.FillEllipse(
					br, sz.Width  *(100-x)/200, sz.Height *(100-x)/200,
						sz.Width  * x /100,     sz.Height * x /100
				);
				br.Dispose();
			}
			gr.Dispose();
			return bmp;
		}

		private static Color scaleColor( Color c0, Color c1, int perc ) {
			int r = c0.R + ( c1.R- c0.R) * perc / 100;
			int g = c0.G + ( c1.G- c0.G) * perc / 100;
			int b = c0.B + ( c1.B- c0.B) * perc / 100;
			return Color.FromArgb(r,g,b);
		}

		public static Image createShadedRect( Size sz, Color c0, int border ) {
			Bitmap bmp = new Bitmap(sz.Width,sz.Height);
			Graphics gr = Graphics.FromImage(bmp);
			Brush br = new SolidBrush(c0);
			gr.FillRectangle( br, 0, 0, sz.Width, sz.Height );
			br.Dispose();
			// One ring per pass, working inward; border 0 skips the loop, so the division by
			// border never runs.
			for( int p=0; p<border; p++ ) {
				int x0 = p;
				int x1 = sz.Width - p - 1;
				int y0 = p;
				int y1 = sz.Height - p - 1;
				// Top and left edges blend from white toward c0, bottom and right from black; with
				// border 4, ring 0 is pure white or black and ring 2 is halfway.
				Color c = scaleColor( Color.White, c0, p * 100 / border );
				Pen pen = new Pen(c);
				gr.DrawLine( pen, x0, y0, x1, y0 );
				gr.DrawLine( pen, x0, y0, x0, y1 );
				pen.Dispose();
				c = scaleColor( Color.Black, c0, p * 100 / border );
				pen = new Pen(c);
				gr.DrawLine( pen, x0, y1, x1, y1 );
				gr.DrawLine( pen, x1, y0, x1, y1 );
				pen.Dispose();
			}
			gr.Dispose();
			return bmp;
		}

		public static Image createEllipse( Size sz, Color c0, Color c1 ) {
			Bitmap bmp = new Bitmap(sz.Width,sz.Height);
			Graphics gr = Graphics.FromImage(bmp);
			gr.FillRectangle( Brushes.White, 0, 0, sz.Width, sz.Height );
			Brush br;
			int mz = Math.Max(sz.Width,sz.Height);
			double smallerEllipseRatio = 0.5;
			for( int tp=mz; tp>=0; tp-- ) {
				double x = (double)tp/mz;
				// The inner half of the size range stays c0, and the outer half is stretched to
				// 0..100: with mz 100, tp 75 gives 50 percent.
				if( x<=smallerEllipseRatio ) {
					x = 0.0;
				} else {
					x = (x-smallerEllipseRatio) / (1.0-smallerEllipseRatio);
				}
				int perc = (int)(x*100);
				int g = lin(c0.G,c1.G,perc);
				int r = lin(c0.R,c1.R,perc);
				int b = lin(c0.B,c1.B,perc);
				Color c = Color.FromArgb(r,g,b);
				
				int w0 = sz.Width*tp/mz;
				int h0 = sz.Height*tp/mz;
				
				br = new SolidBrush(c);
				gr.FillEllipse( br, (sz.Width-w0)/2, (sz.Height-h0)/2, w0, h0 );
				br.Dispose();
				
				// The first ellipse whose percentage truncates to 0 fills the whole centre in c0,
				// so smaller ones would add nothing.
				if( perc==0 ) {
					break;
				}
			}
			gr.Dispose();
			return bmp;
		}

		public static void drawImageTransparent( Graphics gr, Image img, Color tc, int x, int y ) {
			ImageAttributes attr = new ImageAttributes();
			// Equal low and high keys make only that exact colour transparent; with white, the
			// corners left by the ball and ellipse images are skipped.
			attr.SetColorKey( tc, tc );
			Rectangle rect = new Rectangle(x, y, img.Width, img.Height);
			gr.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attr);
			attr.Dispose();
		}

		public static void	drawStringCentered( Graphics gr, string str, Rectangle r, Font font, Brush br ) {
			SizeF sz = gr.MeasureString( str, font );
			// Half the spare space on each side; text wider than r starts left of r.X.
			float x = r.X + ( r.Width -sz.Width) /2;
			float y = r.Y + (r.Height-sz.Height)/2;
			gr.DrawString( str, font, br, x, y );
		}
		
		public static void	drawStringRightAdjusted( Graphics gr, string str, float xRight, float yTop, Font font, Brush br ) {
			SizeF sz = gr.MeasureString( str, font );
			// Subtracting the measured width makes the text end at xRight.
			xRight -= sz.Width;
			gr.DrawString( str, font, br, xRight, yTop );
		}
	}
}
