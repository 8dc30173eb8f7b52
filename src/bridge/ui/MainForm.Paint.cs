using System;
using System.Drawing;
using System.Windows.Forms;

using bridge.core;

namespace bridge.ui
{
	public partial class MainForm
	{
		/// <summary>
		/// Paints the whole client area: North at the top and South above Stop, left to right;
		/// West and East in suit rows at the sides, the trick in the centre and the info lines
		/// at 65% of the height. The card size is the largest that keeps these apart.
		/// </summary>
		private void MainForm_Paint(object sender, PaintEventArgs e)
		{
			pp.gr = e.Graphics;
			pp.panelSize = ClientSize;
			Brush back = new SolidBrush(BackColor);
			pp.gr.FillRectangle(back, ClientRectangle);
			back.Dispose();
			alCardDraws.Clear();

			int top = tbMain.Bottom + 2;
			int bottom = btStop.Top - 2;
			pp.areaSize = new Size(ClientSize.Width, bottom - top);
			int infoTop = ClientSize.Height * 65 / 100;
			int infoBottom = infoTop + (int)(infoFont.Size * 140f / 100f * 3) + infoFont.Height;
			int rowHeight = Math.Min((infoTop - top - 2) / 5, (infoTop - ClientSize.Height / 2) * 10 / 16);
			rowHeight = Math.Min(rowHeight, bottom - infoBottom);
			int longest = Math.Max(getLongestSuit(PositionEnum.West), getLongestSuit(PositionEnum.East));
			int colWidth = (ClientSize.Width / 2 - 12) * 10 / (longest * 10 + 18);
			pp.charHeight = Math.Max(Math.Min(rowHeight / 2 - 4, colWidth - 5), 2);
			setFont((int)(pp.charHeight * 72 / pp.gr.DpiY));
			pp.font = textFont;
			pp.cardSize = new Size(pp.MinWidth + 4, pp.MinHeight);

			int width = ClientSize.Width;
			drawHand(PositionEnum.North, new Rectangle(0, top, width, pp.MinHeight), true);
			drawHand(PositionEnum.South, new Rectangle(0, bottom - pp.MinHeight, width, pp.MinHeight), true);
			int sideTop = top + pp.MinHeight + 2;
			drawHand(PositionEnum.West, new Rectangle(4, sideTop, width / 2, 4 * pp.MinHeight), false);
			int eastLeft = width - 8 - getLongestSuit(PositionEnum.East) * pp.MinWidth;
			drawHand(PositionEnum.East, new Rectangle(eastLeft, sideTop, width - eastLeft, 4 * pp.MinHeight), false);
			drawCenter();
			drawInfo();
		}

		/// <summary>
		/// The longest suit of a shown hand, at least 1.
		/// </summary>
		private int getLongestSuit(PositionEnum pe)
		{
			Hand hand = App.CurrentGame.getHand(pe);
			int n = 1;
			if(hand.CardCount > 0 && isHandVisible(pe))
			{
				for(SuitEnum se = SuitEnum.First; se <= SuitEnum.Last; se++)
					n = Math.Max(n, hand.getSuitLength(se));
			}
			return n;
		}
	}
}
