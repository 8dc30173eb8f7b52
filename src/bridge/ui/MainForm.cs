/*
 * Draws the current game's hands, the trick in progress and a status block, and turns mouse clicks
 * into card plays. drawCard records each card's rectangle in alCardDraws so that clicks can be
 * hit-tested. playToHuman asks the solver for moves and passes them to playCard until it is a
 * human turn, a trick needs clearing, or play stops. In turn, playCard calls playToHuman after a
 * valid human card. When a deal ends, showScore keeps the first result and offers a computer-bid
 * replay of the same deal, then compares the two results in IMPs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.IO;

using melsatix.ui;

using bridge.core;
using bridge.db;
using bridge.scoring;
using bridge.dd;

namespace bridge.ui
{
	public partial class MainForm : Form
	{
		MenuItem miGame;
		ToolBar tbMain;
		MainMenu mainMenu1;
		MenuItem miExtra;
        CmdItem ciViewInfo;
		CmdItem ciReplay;
		CmdItem ciRebid;
		CmdItem ciAutoplay;
		CmdItem ciAutoBidPlay;
		Button btStop;

		/// <summary>
		/// When true, playToHuman plays every seat, South included.
		/// </summary>
		bool fAutoPlay = false;
		/// <summary>
		/// True while the deal is played a second time for the duplicate score; every hand is then
		/// shown.
		/// </summary>
		bool isDuplicateReplaying = false;

        /// <summary>
        /// Replaced on each new deal. Slot 0 holds the user's result and slot 1 the replay's.
        /// </summary>
        DuplicateScoreEntry scoreEntry = new DuplicateScoreEntry();

		/// <summary>
		/// Kept in drawing order so that the hit test can search from the card drawn last.
		/// </summary>
		ArrayList alCardDraws = new ArrayList();
		/// <summary>
		/// Indexed by the int value of the seat that played the card; a null slot means no card is
		/// shown for that seat.
		/// </summary>
		Card[] playedCards = new Card[4];
		Font textFont;
		/// <summary>
		/// Lets setFont skip rebuilding a font of the height already in use.
		/// </summary>
		int lastFontHeight;
		Font infoFont = new Font("Times", 9, FontStyle.Regular);
		/// <summary>
		/// Set when a trick or the deal ends. The finished trick stays on screen until a click
		/// clears it, or until the auto-play loop clears it.
		/// </summary>
		bool fWaitForClearTrick = false;

		/// <summary>
		/// Falls back to None while no game exists, and writes are dropped in that case, so
		/// callers never need a null check.
		/// </summary>
		GameStateEnum appState
		{
			get 
			{
				if(App.CurrentGame == null)
					return GameStateEnum.None;
				return App.CurrentGame.State;
			}
			set
			{
				if(App.CurrentGame != null)
					App.CurrentGame.State = value;
			}
		}

		/// <summary>
		/// Info string from the solver's last move. It is drawn only when AutoLog is on and is
		/// cleared when bidding starts.
		/// </summary>
		string info;

		PaintParams pp = new PaintParams();

		public MainForm()
		{
			InitializeComponent();

            CmdItem.add(miGame, "New Duplicate", new 
                System.EventHandler(App.handleNewDuplicate));

            Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream
				("bridge.ui.newdeal.ico");
			Icon icon = new Icon(s);
			s.Close();
            CmdItem.add(miGame, "Deal", 
                new EventHandler(handleNewDeal), icon, tbMain);
            CmdItem.add(miGame, "-", null);
            CmdItem.add(miGame, "Options", miOptionsClick);
		  
            UIApp.addCmdItem_About(miGame);
            UIHelper.addCmdItem_Exit(miGame);

            s = Assembly.GetExecutingAssembly().GetManifestResourceStream
					("bridge.ui.tbbInfo.ico");
			icon = new Icon(s);
			s.Close();
            ciViewInfo = CmdItem.add(miExtra, "View Info",
                new EventHandler(viewInfoClick), icon, tbMain);

			// Reading App.CurrentGame creates a game if none exists, so this sets the state of
			// that game.
			appState = GameStateEnum.None;

            ciRebid = CmdItem.add(miExtra, "Rebid", new EventHandler(doRebid));
            ciReplay = CmdItem.add(miExtra, "Replay", new EventHandler(doReplay));
            ciAutoBidPlay = CmdItem.add(miExtra, "Auto bid+play",
                new EventHandler(doAutoBidPlay));
            ciAutoplay = CmdItem.add(miExtra, "Auto play",
                new EventHandler(doAutoPlay));


		}
		
		/// <summary>
		/// Clears the bids and any trick on screen, then reopens bidding for the user.
		/// </summary>
		void doRebid(Object sender, EventArgs e)
		{
			App.CurrentGame.clearBidding();
			playedCards = new Card[4];
			fWaitForClearTrick = false;
			doBidding(false);
		}
		/// <summary>
		/// Keeps the bids and clears only the play. The redraw happens before the computer moves so
		/// the empty table shows first.
		/// </summary>
		void doReplay(Object sender, EventArgs e)
		{
			App.CurrentGame.clearPlay();
			playedCards = new Card[4];
			fWaitForClearTrick = false;
			this.Invalidate();
			this.Update();
			playToHuman();
		}
		/// <summary>
		/// Turning it on shows Stop and starts the computer at once. Turning it off only hides
		/// Stop, and playToHuman checks the flag again on its next pass.
		/// </summary>
		bool AutoPlay
		{
			set 
			{
				fAutoPlay = value;
				btStop.Visible = fAutoPlay;
				if(fAutoPlay)
					playToHuman();
			}
		}
		void doAutoPlay(Object sender, EventArgs e)
		{
			AutoPlay = true;
		}
		void doAutoBidPlay(Object sender, EventArgs e)
		{
			doBidding(true);
		}
		/// <summary>
		/// On Cancel the previous bids stay in place and no play starts. Play only starts when the
		/// bids left the game in the BidFinished state, ready for play.
		/// </summary>
		public void doBidding(bool fAuto)
		{
			info = null;
			// init prepares the dialog before each showing.
			BidDialog dg = FormCache.getForm(typeof(BidDialog)) as BidDialog;
			dg.init(fAuto);
			DialogResult dr = UIHelper.showDialog(dg, this);
			this.Invalidate();
			this.Update();
			if(dr == DialogResult.Cancel)
			{
				return;
			}

			App.CurrentGame.Bids = dg.Bids;
			Game game = App.CurrentGame;
			if(game.State == GameStateEnum.BidFinished)
			{
				AutoPlay = fAuto;
				playToHuman();
			}
		}
		void viewInfoClick(Object sender, EventArgs e)
		{
            GameInfoForm infoDg = FormCache.getForm(typeof(GameInfoForm)) as GameInfoForm;
			infoDg.GameInfo = App.CurrentGame;
			UIHelper.showDialogFormHideParent(infoDg, this);
		}
		void miOptionsClick(Object sender, EventArgs e)
		{
			OptionsForm dg = FormCache.getForm(typeof(OptionsForm))
				as OptionsForm;
			dg.init();
			// Only OK writes the dialog values back; the repaint picks up a changed ShowAllHands.
			DialogResult dr = UIHelper.showDialogFormHideParent(dg, this);
			if(dr == DialogResult.OK)
			{
				dg.exit();
				this.Invalidate();
			}
		}
		public void handleNewDeal(Object sender, EventArgs e)
		{
			Cursor old = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			// Passing false advances the duplicate counter, so dealer and vulnerability rotate.
			App.newDeal(false);

			// A fresh entry makes the first score of this deal go to slot 0.
			scoreEntry = new DuplicateScoreEntry();
			scoreEntry.Dealer = App.CurrentGame.Dealer;

			playedCards = new Card[4];
			fWaitForClearTrick = false;
			this.Invalidate();

			Cursor.Current = old;
			doBidding(false);
		}
		#region Boilerplate
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
	
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.miGame = new System.Windows.Forms.MenuItem();
            this.miExtra = new System.Windows.Forms.MenuItem();
            this.tbMain = new System.Windows.Forms.ToolBar();
            this.btStop = new System.Windows.Forms.Button();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.miGame);
            this.mainMenu1.MenuItems.Add(this.miExtra);
            // 
            // miGame
            // 
            this.miGame.Text = "Game";
            this.miGame.Popup += new System.EventHandler(this.miGame_Popup);
            // 
            // miExtra
            // 
            this.miExtra.Text = "Extra";
            this.miExtra.Popup += new System.EventHandler(this.miExtra_Popup);
            // 
            // btStop
            // 
            this.btStop.Location = new System.Drawing.Point(0, 252);
            this.btStop.Size = new System.Drawing.Size(40, 20);
            this.btStop.Text = "Stop";
            this.btStop.Visible = false;
            this.btStop.Click += new System.EventHandler(this.btStop_Click);
            // 
            // MainForm
            // 
            this.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.ClientSize = new System.Drawing.Size(240, 272);
            this.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8F);
            this.Controls.Add(this.btStop);
            this.Controls.Add(this.tbMain);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "Brivalio Bridge";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainForm_Paint);

		}
		#endregion
		/// <summary>
		/// The rectangle is recorded before drawing. Only the top and left edges get a black line,
		/// so with cards overlapped by MinWidth each card's left edge stays visible. Face text
		/// starts 2 pixels inside the card, and the suit image sits below it in a square of
		/// charHeight + 2.
		/// </summary>
		private void drawCard(Point p, Card c)
		{
			Size dim = pp.cardSize;
			Rectangle r = new Rectangle(p.X, p.Y, dim.Width, dim.Height);
			CardDrawInfo cdi = new CardDrawInfo();
			cdi.card = c;
			cdi.rect = r;
			alCardDraws.Add(cdi);

			p.X += 2;
			p.Y += 2;
			pp.gr.FillRectangle(Brushes.White, r);
			pp.gr.DrawLine(Pens.Black, r.Left, r.Top, r.Right, r.Top);
			pp.gr.DrawLine(Pens.Black, r.Left, r.Top, r.Left, r.Bottom);

			Image si = App.getSuitImage(c.SuitValue);
			String text = c.FaceValueString;

			Brush b = Brushes.Red;
			if(BridgeHelpers.isSuitBlack(c.SuitValue))
				b = Brushes.Black;

			// The ten (face value 8) is the only face of two characters; it starts 2 pixels to the
			// left, the others 2 pixels to the right.
			int extra = (c.Value == 8) ? -2 : 2;
			pp.gr.DrawString(text, pp.font, b, p.X + extra, p.Y);

			SizeF sf = pp.gr.MeasureString(text, pp.font);
			if(si != null)
			{
				Rectangle r2 = new Rectangle(0, 0, si.Width, si.Height);
				Rectangle r3 = new Rectangle(p.X, p.Y + (int)sf.Height,
					pp.charHeight + 2, pp.charHeight + 2);
				pp.gr.DrawImage(si, r3, r2, GraphicsUnit.Pixel);
			}
		}
		/// <summary>
		/// Rows run spades, hearts, clubs, diamonds, so the colours alternate. Position 2 and any
		/// other value fall through to Clubs.
		/// </summary>
		private SuitEnum getSuitForPosition(int pos)
		{
			SuitEnum res = SuitEnum.Clubs;
			switch(pos)
			{
				case 0 : res = SuitEnum.Spades; break;
				case 1 : res = SuitEnum.Hearts; break;
				case 3 : res = SuitEnum.Diamonds; break;
			}

			return res;
		}
		/// <summary>
		/// Checks run from broad to narrow. South always shows, every hand shows after play, the
		/// other hands stay hidden before bidding ends, and the dummy shows once exposed.
		/// </summary>
		private bool isHandVisible(PositionEnum pe)
		{
            if (App.Options.ShowAllHands || isDuplicateReplaying)
                return true;

            if (pe == PositionEnum.South)
                return true;

			Game game = App.CurrentGame;
			if(game.State >= GameStateEnum.PlayFinished)
				return true;

			if(game.State < GameStateEnum.BidFinished)
				return false;


			// South plays North's cards when North-South hold the dummy, so North shows from the start.
			if((pe == PositionEnum.North) && (game.DummyTeam == TeamEnum.NorthSouth))
				return true;

			if(game.Dummy == pe && game.IsDummyExposed)
				return true;

			return false;
		}
		private void drawHand(PositionEnum pe, Rectangle r, bool leftToRight)
		{
			if(!isHandVisible(pe))
				return;

			Hand hand = App.CurrentGame.getHand(pe);
			Point p = r.Location;

			int totalCount = hand.CardCount;
			if(totalCount <= 0)
				return;

			if(leftToRight)
			{
				// The row is centred on r. For example, 13 cards with MinWidth 15 need 195 + 15 =
				// 210 pixels, so in a 240-pixel rectangle the row starts 15 pixels in.
				int needWidth = (totalCount * pp.MinWidth) 
					+ (2 * pp.MinWidth / 2);
				p.X += (r.Width - needWidth) / 2;
			}

			for(int k=0; k < 4; k++)
			{
				SuitEnum se = getSuitForPosition(k);
				int n = hand.getSuitLength(se);
				for(int i=0; i < n; i++)
				{
					Card c = hand.getCardInSuit(se, i);
					drawCard(p, c);
					p.X += pp.MinWidth;
				}
				if(leftToRight)
					p.X += pp.MinWidth / 2;
				else
				{
					// In the vertical layout each suit gets its own row, MinHeight lower, starting
					// again at r.Left.
					p.X = r.Left;
					p.Y += pp.MinHeight;
				}
			}
		}
		/// <summary>
		/// Heights of zero or below become 2, and the old font is disposed before the new one
		/// replaces it.
		/// </summary>
		private void setFont(int newHeight)
		{
			if(newHeight <= 0)
				newHeight = 2;
			if(newHeight == lastFontHeight)
				return;

			if(textFont != null)
			{
				textFont.Dispose();
				textFont = null;
			}

			textFont = new Font("Arial", newHeight, FontStyle.Bold);
			lastFontHeight = newHeight;
		}
		private void drawCenter()
		{
			// The spacing is 120 percent of the card step. With a 240x272 client and charHeight
			// 10, width is 18 and height is 33. Slot 0 lands at (111,153) below the centre, slot 2
			// at (111,87) above it, slot 1 at (93,120) to the left and slot 3 at (129,120) to the
			// right.
			Point p = new Point(ClientSize.Width / 2, ClientSize.Height / 2);
			int width = pp.MinWidth * 120 / 100;
			int height = pp.MinHeight * 120 / 100;
			p.X -= width / 2;
			p.Y -= height / 2;
			p.Y += height;
			if(playedCards[0] != null)
				drawCard(p, playedCards[0]);
			p.Y -= 2*height;
			if(playedCards[2] != null)
				drawCard(p, playedCards[2]);
			p.Y += height;
			p.X -= width;
			if(playedCards[1] != null)
				drawCard(p, playedCards[1]);
			p.X += 2*width;
			if(playedCards[3] != null)
				drawCard(p, playedCards[3]);
		}
		private void drawInfo()
		{
			// Starts 65 percent down the client area, with line spacing of 140 percent of the font
			// size.
			Point p = new Point(4, ClientSize.Height * 65 / 100);

            float y = p.Y;
			float yOffs = infoFont.Size * 140f / 100f;
			Game game = App.CurrentGame;
			String s = String.Format("{0} Decl: {1}", 
				App.CurrentGame.ContractInfo.ContractString ,
				App.CurrentGame.Declarer);

			pp.gr.DrawString(s, infoFont, Brushes.Black, p.X, y);

			// The argument indexes put vulnerability first, even though it is passed last.
			s = String.Format("Vul: {2} NS: {0} EW: {1}", 
				game.getTricksWon(TeamEnum.NorthSouth),
				game.getTricksWon(TeamEnum.WestEast),
				PositionHelpers.toPbnString(game.Vulnerability));
			y += yOffs;
			pp.gr.DrawString(s, infoFont, Brushes.Black, p.X, y);
			s = String.Format("To play: {0}",  App.CurrentGame.CurrentPlayer);
			y += yOffs;
			pp.gr.DrawString(s, infoFont, Brushes.Black, p.X, y);

			if(App.Options.AutoLog)
			{
				y += yOffs;
				if(info != null)
					pp.gr.DrawString(info, infoFont, Brushes.Black, p.X, y);
			}
		}
		/// <summary>
		/// Returns null when the point misses every recorded card.
		/// </summary>
		private Card getCardAtPosition(int x, int y)
		{
			/// As the draw is from the front to the back, we
			/// have to reverse the order in the lookup
			for(int i=alCardDraws.Count - 1; i >= 0; i--)
			{
				CardDrawInfo cdi = alCardDraws[i] as CardDrawInfo;
				if(cdi.rect.Contains(x, y))
					return cdi.card;
			}
			return null;
		}
		private void showScore()
		{
			// The clone keeps the stored result unaffected by later changes to the game's
			// contract.
			ContractInfo ci = App.CurrentGame.ContractInfo.clone();
            // An empty slot 0 means this is the user's result. Answering Yes sets replay mode,
            // which shows all hands, and starts computer bidding on the same deal.
            if (scoreEntry.Contracts[0] == null)
            {
                scoreEntry.Contracts[0] = ci;
				String msg = String.Format("Your Score: {0}\nReplay for duplicate score?",
					ci.DuplicateScoreString);
                if (MessageBox.Show(msg, "Score", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
				{
					playedCards = new Card[4];
					fWaitForClearTrick = false;
					isDuplicateReplaying = true;
					doBidding(true);
				}
            }
            else
            {
                scoreEntry.Contracts[1] = ci;
                // The IMP value comes from the difference of the two North-South scores. For
                // example, 420 for the user and 170 for the computer passes 250 to impVal.
                String msg = String.Format("You: {0}\nComp.: {1}\nIMPs: {2}",
                    scoreEntry.Contracts[0].DuplicateScoreString,
                    scoreEntry.Contracts[1].DuplicateScoreString,
                    IMPTable.impVal(scoreEntry.Contracts[0].calculateDuplicateScoreNS() -
					scoreEntry.Contracts[1].calculateDuplicateScoreNS()));


                MessageBox.Show(msg, "Score");
				isDuplicateReplaying = false;
            }
		}
		private void playToHuman()
		{
			Game game = App.CurrentGame;
			// Without auto play, the loop stops at South's turn, or at North's turn when
			// North-South hold the dummy. It also stops when the state is no longer BidFinished,
			// after an invalid computer card, and when a trick needs clearing. In auto play it
			// clears the trick itself and continues.
			for(;;)
			{
				if(!fAutoPlay)
				{
					if(game.CurrentPlayer == PositionEnum.South)
						break;
					if(game.CurrentPlayer == PositionEnum.North
						&& PositionHelpers.pos2Team(game.Dummy) == TeamEnum.NorthSouth)
						break;
				}
				// Lets pending clicks, such as Stop, run between computer moves.
				if(fAutoPlay)
					Application.DoEvents();

				if(game.State != GameStateEnum.BidFinished)
					break;

				DDSolver solver = App.Solver;
				// The solver is reinitialised from the game before every move.
				solver.init(game);
				Card c = solver.computeMove();
				info = solver.InfoString;
				if(!playCard(c, true))
					break;
				if(!fAutoPlay)
				{
					if(fWaitForClearTrick)
						break;
				}

				if(fAutoPlay)
				{
					if(fWaitForClearTrick)
					{
						playedCards = new Card[4];
						fWaitForClearTrick = false;
					}
				}
			}
		}
		/// <summary>
		/// Records the card in its seat slot before redrawing. A finished deal marks the game
		/// PlayFinished, stops auto play and shows the score. After a valid human play the computer
		/// takes the following turns.
		/// </summary>
		private bool playCard(Card card, bool fComputer)
		{
			Game game = App.CurrentGame;
			// Read before the play, because playing advances the current player.
			PositionEnum pe = game.CurrentPlayer;
			PlayCardResultEnum rc = game.playCard(card, fComputer);
			if(rc == PlayCardResultEnum.InvalidPlay)
			{
				if(fComputer)
					MessageBox.Show("Fatal Error in Computer play", "Sorry",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
						MessageBoxDefaultButton.Button1);
				else
					MessageBox.Show("Invalid card played", "",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
						MessageBoxDefaultButton.Button1);
				return false;
			}

			playedCards[(int)pe] = card;
			if(rc == PlayCardResultEnum.RoundFinished)
				fWaitForClearTrick = true;
			this.Invalidate();
			this.Update();

			if(rc == PlayCardResultEnum.PlayFinished)
			{
				game.State = GameStateEnum.PlayFinished;
				game.reinitHands();
				fWaitForClearTrick = true;
				if(fAutoPlay)
				{
					AutoPlay = false;
					this.Invalidate();
				}

				showScore();
				return true;
			}
			// Only Ok continues with the computer. After a human card that completes a trick, the
			// computer waits for the clearing click.
			if(rc == PlayCardResultEnum.Ok && !fComputer)
				playToHuman();
			return true;
		}
		private void MainForm_MouseDown(object sender, 
			System.Windows.Forms.MouseEventArgs e)
		{
			// Clicks do nothing until bidding has finished.
			if(appState < GameStateEnum.BidFinished)
				return;

			// A click while a trick is shown only clears it and lets the computer continue, unless
			// play has ended.
			if(fWaitForClearTrick)
			{
				playedCards = new Card[4];
				fWaitForClearTrick = false;
				this.Invalidate();
				this.Update();
				if(appState != GameStateEnum.PlayFinished)
					playToHuman();
				return;
			}
			if(appState >= GameStateEnum.PlayFinished)
				return;
			
			Card c = getCardAtPosition(e.X, e.Y);
			if(c == null)
				return;
			playCard(c, false);
		}
		/// <summary>
		/// Leaves out background erasing, so the window is not cleared before each paint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		#region Popups
		/// <summary>
		/// Items are enabled by game state. Replay needs finished bidding, and auto play needs
		/// bidding done with play still open.
		/// </summary>
		private void miExtra_Popup(object sender, System.EventArgs e)
		{
			ciReplay.Enabled = App.CurrentGame.State >= GameStateEnum.BidFinished;

			bool haveCards = App.CurrentGame.State >= GameStateEnum.DealFinished;
			ciRebid.Enabled = haveCards;
			ciViewInfo.Enabled =  haveCards;
			ciAutoBidPlay.Enabled = haveCards;
			ciAutoplay.Enabled = App.CurrentGame.State >= GameStateEnum.BidFinished
                && App.CurrentGame.State < GameStateEnum.PlayFinished;
		}
		#endregion
		private void miGame_Popup(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// Layout sizes shared by the drawing methods. MinWidth is the horizontal step between
        /// cards and MinHeight is the row step; with charHeight 10 they are 15 and 28.
        /// </summary>
        private class PaintParams
        {
            public Graphics gr;
            public Font font;
            public Size panelSize;
            public Size areaSize;
            public int charHeight;
            public Size cardSize;
            public int MinWidth { get { return charHeight + 5; } }
            public int MinHeight { get { return 2 * (charHeight + 4); } }
        }
        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Stops auto play and also leaves replay mode.
        /// </summary>
        private void btStop_Click(object sender, EventArgs e)
        {
			AutoPlay = false;
			isDuplicateReplaying = false;
			this.Invalidate();
        }

        /// <summary>
        /// Pairs a drawn card with its screen rectangle for the hit test.
        /// </summary>
        private class CardDrawInfo
        {
            internal Rectangle rect;
            internal Card card;
        }
	}
}
