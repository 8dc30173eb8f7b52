/*
 * Runs a bridge auction in a small borderless dialog. The user enters South's calls with the level
 * spinner and the call buttons, and computer hands call for the other seats. Each call goes
 * through recordBid, which submits it to App.CurrentGame, writes it into a grid table with one row
 * per round beginning at South, and passes the turn to the hand on the left. bidToSouth keeps
 * asking computer hands until South is due or the auction stops. In auto mode South is bid by the
 * computer too, and the dialog closes at the end. Call init before showing the form, because the
 * first Paint starts the auction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using melsatix;
using melsatix.ui;

using bridge.db;
using bridge.core;
using bridge.idiot;

namespace bridge.ui
{
	/// <summary>
	/// Summary description for BidDialog.
	/// </summary>
	public class BidDialog : Form
	{
		private System.Windows.Forms.NumericUpDown nudLevel;
		private System.Windows.Forms.Button btPass;
		private System.Windows.Forms.Button btRestart;
		private System.Windows.Forms.Button btDouble;
		private System.Windows.Forms.Button btRedouble;
		private DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.Button btAbortOK;
		private System.Windows.Forms.Button btClubs;
		private System.Windows.Forms.Button btDiamonds;
		private System.Windows.Forms.Button btHearts;
		private System.Windows.Forms.Button btSpades;
		private System.Windows.Forms.Button btNT;
		private System.Windows.Forms.Button btHint;
		private InfoGrid dgBids;
		private System.Windows.Forms.Button btDeal;
		private System.Windows.Forms.Label labVul;

		private BidInfoTable dtBids;
		/// <summary>
		/// Table of the current auction; reinit replaces it with a new one, so a reference taken
		/// earlier keeps the old table.
		/// </summary>
		public BidInfoTable Bids
		{
			get {return dtBids;}
		}
		
		/// <summary>
		/// Hand whose turn it is; startBidding sets it to the dealer's hand and recordBid moves it
		/// left after each accepted call.
		/// </summary>
		private Hand curHand=null;
		/// <summary>
		/// Outcome of the latest accepted call; after the dialog closes it tells whether the
		/// auction completed or was passed out.
		/// </summary>
		public AddBidResultEnum BidResult;
		/// <summary>
		/// Row being filled in the grid; null until the first call of an auction.
		/// </summary>
		private DataRow curRow=null;
		
		/// <summary>
		/// When true, South is bid by the computer as well, and the dialog closes itself once the
		/// auction stops.
		/// </summary>
		private bool fAuto=false;
		/// <summary>
		/// Makes the first Paint start the auction; init sets it again so that a reused dialog
		/// restarts.
		/// </summary>
		private bool fFirst=true;

		public BidDialog():base()
		{
			InitializeComponent();
			initCustomComponents();
		}
		private void initCustomComponents()
		{
			dgBids = new InfoGrid();
			dgBids.Location = new Point(4,56);
			dgBids.Size = new System.Drawing.Size(230,100);
			this.Controls.Add(dgBids);
		}
		public void init(bool fAuto)
		{
			fFirst = true;
			nudLevel.Value = 1;
			this.fAuto = fAuto;
		}
		private void enableControls(bool fEnabled)
		{
			// Restart and Deal are left enabled, so a finished auction can still be replayed or
			// redealt.
			btAbortOK.Text = fEnabled ? "Abort" : "Close";
			btPass.Enabled = fEnabled;
			btDouble.Enabled = fEnabled;
			btRedouble.Enabled = fEnabled;
			nudLevel.Enabled = fEnabled;
			btClubs.Enabled = fEnabled;
			btDiamonds.Enabled = fEnabled;
			btHearts.Enabled = fEnabled;
			btSpades.Enabled = fEnabled;
			btNT.Enabled = fEnabled;
			btHint.Enabled = fEnabled;
		}
		private void setState(AddBidResultEnum br)
		{
			BidResult = br;
			
			bool fSetWin = false;
			// Passed-out and ended auctions disable the call buttons and turn Abort into Close;
			// Continue leaves them as they are.
			if (br==AddBidResultEnum.InvalidBid)
			{
				MessageBox.Show("Invalid bid!");
			}
			if (br==AddBidResultEnum.Completed)
			{
				fSetWin = true;
			}
			if (br==AddBidResultEnum.Continue)
			{
				fSetWin = false;
			}
			if (br==AddBidResultEnum.AllPass)
			{
				MessageBox.Show("Passed Out");
				fSetWin = true;
			}
			if (fSetWin)
			{
				enableControls(false);
			}
		}
		public void reinit()
		{
			// A fresh table and a null row make the next call open a new first row.
			dtBids = new BidInfoTable();
			dgBids.DataSource = dtBids;
			curRow = null;
			App.CurrentGame.initBidder();
			labVul.Text = string.Format("Vul: {0}", App.CurrentGame.Vulnerability);
		}
		// return true if bidding goes on
		private bool recordBid(BidsEnum be, string explanation)
		{
			AddBidResultEnum br = App.CurrentGame.addBid(be);
			// A rejected call is only reported: no cell is written and curHand keeps the turn, so
			// the same hand is asked again. In bidToSouth the false result ends the loop.
			if (br == AddBidResultEnum.InvalidBid)
			{
				MessageBox.Show("Invalid Bid");
				return false;
			}
			setState(br);
			
			PositionEnum p = curHand.Position;
			// Rows begin at South: a new row opens for the first call of the auction and each time
			// South calls. Calls made before South's first turn therefore sit alone in the top
			// row. Every cell starts empty, so seats that have not called yet show blank.
			if (curRow == null || p==PositionEnum.South)
			{
				curRow = dtBids.NewRow();
				for (int i=0; i<4; i++)
					curRow[i] = string.Empty;
				dtBids.Rows.Add(curRow);
			}
			// now fill with request
			BidInfo bi = new BidInfo();
			bi.Bid = be;
			bi.Explanation = explanation;
			// The seat's integer value selects the column.
			curRow[(int)p] = bi;
			
			curHand = curHand.HandOnLeft;
			// update the amount to top of the next to bid
			if (be >= BidsEnum.I1c && be <= BidsEnum.I7NT)
			{
				int level = BidHelpers.bidLevel(be);
				SuitEnum s = BidHelpers.trumpSuit(be);
				
				// After a suit call the spinner stays at that level, since a higher suit can still
				// be called there; after NT the next legal call is one level up, e.g. 2NT leaves
				// it at 3. After 7NT it stays at 7, the spinner's maximum.
				if (s == SuitEnum.NoTrump && level < 7)
					level ++; // show next level For NT
				
				nudLevel.Value = level;
			}
			// Lets the grid repaint between consecutive computer calls.
			Application.DoEvents();
			return br == AddBidResultEnum.Continue;
		}
		private void recordUserBid(BidsEnum be)
		{
			if (recordBid(be, null))
				bidToSouth();
		}
		private void bidToSouth()
		{
			// Stops at South's turn. In auto mode it stops only when recordBid reports that the
			// auction is no longer continuing.
			while (fAuto || curHand.Position != PositionEnum.South)
			{
				string explanation = null;
				BidsEnum be = curHand.bid(ref explanation);
				if (!recordBid(be, explanation))
					break;
			}
			// Closing through the Abort handler sets DialogResult to Abort even after a completed
			// auction; BidResult holds the real outcome.
			if (fAuto)
				btAbortOK_Click(null, null);
		}
		
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btAbortOK = new System.Windows.Forms.Button();
			this.nudLevel = new System.Windows.Forms.NumericUpDown();
			this.btPass = new System.Windows.Forms.Button();
			this.btDouble = new System.Windows.Forms.Button();
			this.btRedouble = new System.Windows.Forms.Button();
			this.btClubs = new System.Windows.Forms.Button();
			this.btDiamonds = new System.Windows.Forms.Button();
			this.btHearts = new System.Windows.Forms.Button();
			this.btSpades = new System.Windows.Forms.Button();
			this.btNT = new System.Windows.Forms.Button();
			this.btRestart = new System.Windows.Forms.Button();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.btHint = new System.Windows.Forms.Button();
			this.btDeal = new System.Windows.Forms.Button();
			this.labVul = new System.Windows.Forms.Label();
			// 
			// btAbortOK
			// 
			this.btAbortOK.Location = new System.Drawing.Point(4, 168);
			this.btAbortOK.Text = "Abort";
			this.btAbortOK.Click += new System.EventHandler(this.btAbortOK_Click);
			// 
			// nudLevel
			// 
			this.nudLevel.Location = new System.Drawing.Point(4, 4);
			this.nudLevel.Maximum = new decimal(new int[] {
															  7,
															  0,
															  0,
															  0});
			this.nudLevel.Minimum = new decimal(new int[] {
															  1,
															  0,
															  0,
															  0});
			this.nudLevel.Size = new System.Drawing.Size(40, 20);
			this.nudLevel.Value = new decimal(new int[] {
															1,
															0,
															0,
															0});
			// 
			// btPass
			// 
			this.btPass.Location = new System.Drawing.Point(4, 32);
			this.btPass.Size = new System.Drawing.Size(40, 20);
			this.btPass.Text = "Pass";
			this.btPass.Click += new System.EventHandler(this.btPass_Click);
			// 
			// btDouble
			// 
			this.btDouble.Location = new System.Drawing.Point(52, 32);
			this.btDouble.Size = new System.Drawing.Size(56, 20);
			this.btDouble.Text = "Double";
			this.btDouble.Click += new System.EventHandler(this.btDouble_Click);
			// 
			// btRedouble
			// 
			this.btRedouble.Location = new System.Drawing.Point(116, 32);
			this.btRedouble.Size = new System.Drawing.Size(64, 20);
			this.btRedouble.Text = "Redouble";
			this.btRedouble.Click += new System.EventHandler(this.btRedouble_Click);
			// 
			// btClubs
			// 
			this.btClubs.Location = new System.Drawing.Point(48, 4);
			this.btClubs.Size = new System.Drawing.Size(24, 20);
			this.btClubs.Text = "C";
			this.btClubs.Click += new System.EventHandler(this.btClubs_Click);
			// 
			// btDiamonds
			// 
			this.btDiamonds.Location = new System.Drawing.Point(76, 4);
			this.btDiamonds.Size = new System.Drawing.Size(24, 20);
			this.btDiamonds.Text = "D";
			this.btDiamonds.Click += new System.EventHandler(this.btDiamonds_Click);
			// 
			// btHearts
			// 
			this.btHearts.Location = new System.Drawing.Point(104, 4);
			this.btHearts.Size = new System.Drawing.Size(24, 20);
			this.btHearts.Text = "H";
			this.btHearts.Click += new System.EventHandler(this.btHearts_Click);
			// 
			// btSpades
			// 
			this.btSpades.Location = new System.Drawing.Point(132, 4);
			this.btSpades.Size = new System.Drawing.Size(24, 20);
			this.btSpades.Text = "S";
			this.btSpades.Click += new System.EventHandler(this.btSpades_Click);
			// 
			// btNT
			// 
			this.btNT.Location = new System.Drawing.Point(160, 4);
			this.btNT.Size = new System.Drawing.Size(32, 20);
			this.btNT.Text = "NT";
			this.btNT.Click += new System.EventHandler(this.btNT_Click);
			// 
			// btRestart
			// 
			this.btRestart.Location = new System.Drawing.Point(84, 168);
			this.btRestart.Text = "Restart";
			this.btRestart.Click += new System.EventHandler(this.btRestart_Click);
			// 
			// dataGridTextBoxColumn1
			// 
			this.dataGridTextBoxColumn1.HeaderText = "South";
			this.dataGridTextBoxColumn1.NullText = "(null)";
			// 
			// btHint
			// 
			this.btHint.Location = new System.Drawing.Point(192, 32);
			this.btHint.Size = new System.Drawing.Size(44, 20);
			this.btHint.Text = "Hint";
			this.btHint.Click += new System.EventHandler(this.btHint_Click);
			// 
			// btDeal
			// 
			this.btDeal.Location = new System.Drawing.Point(164, 168);
			this.btDeal.Text = "Deal";
			this.btDeal.Click += new System.EventHandler(this.btDeal_Click);
			// 
			// labVul
			// 
			this.labVul.Location = new System.Drawing.Point(196, 0);
			this.labVul.Size = new System.Drawing.Size(40, 28);
			this.labVul.Text = "Vul: NS";
			// 
			// BidDialog
			// 
			this.ClientSize = new System.Drawing.Size(240, 196);
			this.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8F);
			this.ControlBox = false;
			this.Controls.Add(this.labVul);
			this.Controls.Add(this.btDeal);
			this.Controls.Add(this.btHint);
			this.Controls.Add(this.btRestart);
			this.Controls.Add(this.btNT);
			this.Controls.Add(this.btSpades);
			this.Controls.Add(this.btHearts);
			this.Controls.Add(this.btDiamonds);
			this.Controls.Add(this.btClubs);
			this.Controls.Add(this.btRedouble);
			this.Controls.Add(this.btDouble);
			this.Controls.Add(this.btPass);
			this.Controls.Add(this.nudLevel);
			this.Controls.Add(this.btAbortOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Load += new System.EventHandler(this.BidDialog_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.BidDialog_Paint);

		}
		#endregion



		private void btAbortOK_Click(object sender, System.EventArgs e)
		{
			// Serves as both Abort and Close, so callers read the outcome from BidResult, not from
			// DialogResult.
			DialogResult = DialogResult.Abort;
			Close();
		}
		
		private void startBidding()
		{
			reinit();
			enableControls(true);
			// Bidding starts with the dealer, who may be a computer seat, so bidToSouth makes
			// those calls at once.
			curHand = App.CurrentGame.getHand(App.CurrentGame.Dealer);
			bidToSouth();
		}
		private void BidDialog_Load(object sender, System.EventArgs e)
		{
		}

		private void btPass_Click(object sender, System.EventArgs e)
		{
			recordUserBid(BidsEnum.Pass);
		}

		private void btRestart_Click(object sender, System.EventArgs e)
		{
			App.CurrentGame.clearBidding();
			startBidding();
		}
		private void btDouble_Click(object sender, System.EventArgs e)
		{
			recordUserBid(BidsEnum.X);
		}

		private void btRedouble_Click(object sender, System.EventArgs e)
		{
			recordUserBid(BidsEnum.XX);
		}

		private void btClubs_Click(object sender, System.EventArgs e)
		{
			// The spinner supplies the level and the button supplies the strain; recordBid then
			// moves the spinner for the next call.
			BidsEnum bid = BidHelpers.makeBid(Convert.ToInt32(nudLevel.Value), SuitEnum.Clubs);
			recordUserBid(bid);
		}

		private void btDiamonds_Click(object sender, System.EventArgs e)
		{

			BidsEnum bid = BidHelpers.makeBid(Convert.ToInt32(nudLevel.Value), SuitEnum.Diamonds);
			recordUserBid(bid);
		}

		private void btHearts_Click(object sender, System.EventArgs e)
		{

			BidsEnum bid = BidHelpers.makeBid(Convert.ToInt32(nudLevel.Value), SuitEnum.Hearts);
			recordUserBid(bid);

		}

		private void btSpades_Click(object sender, System.EventArgs e)
		{

			BidsEnum bid = BidHelpers.makeBid(Convert.ToInt32(nudLevel.Value), SuitEnum.Spades);
			recordUserBid(bid);

		}

		private void btNT_Click(object sender, System.EventArgs e)
		{
			BidsEnum bid = BidHelpers.makeBid(Convert.ToInt32(nudLevel.Value), SuitEnum.NoTrump);
			recordUserBid(bid);

		}

		private void btHint_Click(object sender, System.EventArgs e)
		{
			string explanation = null;
			// Asks the current hand for a call without recording it, so the auction is unchanged.
			// The hand's explanation, if any, becomes the message text.
			BidsEnum bid = curHand.bid(ref explanation);
			string sComment = "No hint available";
			if (explanation!=null && explanation.Length>0)
			{
				sComment = explanation; 
			}
			MessageBox.Show(sComment, 
				string.Format("Hint: {0}", 
				BidHelpers.bid2String(bid)),
				MessageBoxButtons.OK,
				MessageBoxIcon.Asterisk,
				MessageBoxDefaultButton.Button1);
		}
		private void BidDialog_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Starting on the first Paint means the form is already on screen while computer calls
			// are made and shown.
			if (fFirst)
			{
				fFirst = false;
				startBidding();
			}
		}

		private void btDeal_Click(object sender, System.EventArgs e)
		{
			// Makes a new deal, invalidates the main form so it repaints, and restarts the auction
			// for the new hands.
			App.newDeal(true);
			UIApp.MainForm.Invalidate();
			startBidding();
		}
	}
}
