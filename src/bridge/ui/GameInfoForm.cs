/*
 * Shows a game's dealer, vulnerability, auction and tricks, using two labels and two data grids.
 * The constructor places the bids grid under the labels and the tricks grid below it, sized to the
 * labels' combined width, then adds OK and Cancel through UIHelper. Setting GameInfo binds the
 * game's tables and fills in the labels.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using melsatix;
using melsatix.ui;

using bridge.core;
using bridge.db;


namespace bridge.ui
{
	/// <summary>
	/// Summary description for GameInfoForm.
	/// </summary>
	public class GameInfoForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labDealer;
		private System.Windows.Forms.Label labVul;
		private Game game;
		private System.Windows.Forms.MainMenu mainMenu1;
		private InfoGrid grBids;
		private InfoGrid grPlays;
		
		public GameInfoForm() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			grBids = new InfoGrid();
			grBids.Location = new Point(
				labDealer.Left,
				labDealer.Bottom);
			// Both grids span from the dealer label's left edge to the vulnerability label's right
			// edge; the plays grid takes the remaining height less 40 pixels.
			grBids.Size = new System.Drawing.Size(
				labVul.Right-labDealer.Left, 80);
			this.Controls.Add(grBids);
			
			grPlays = new InfoGrid();
			grPlays.Location = new Point(
				labDealer.Left,
				grBids.Bottom+4);
			grPlays.Size = new System.Drawing.Size(
				labVul.Right-labDealer.Left, ClientSize.Height-grBids.Bottom-40);
			this.Controls.Add(grPlays);
			
			UIHelper.addOKCancel(this);
		}
		private void setControls()
		{
			// With no game set, the grids stay unbound and the labels keep their designer text.
			if (game==null)
				return;
			grBids.DataSource = game.Bids;
			grPlays.DataSource = game.Tricks;
			labDealer.Text = string.Format("Dealer: {0}", game.Dealer);
			labVul.Text = string.Format("Vuln.: {0}", game.Vulnerability);
		}
		
		/// <summary>
		/// Write-only: each assignment rebinds the grids, and a null value leaves the previous
		/// display in place.
		/// </summary>
		public Game GameInfo
		{
			set
			{
				game = value;
				setControls();
			}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labDealer = new System.Windows.Forms.Label();
			this.labVul = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			// 
			// labDealer
			// 
			this.labDealer.Location = new System.Drawing.Point(4, 4);
			this.labDealer.Size = new System.Drawing.Size(80, 20);
			this.labDealer.Text = "Dealer: ";
			// 
			// labVul
			// 
			this.labVul.Location = new System.Drawing.Point(96, 4);
			this.labVul.Size = new System.Drawing.Size(140, 20);
			this.labVul.Text = "label2";
			// 
			// GameInfoForm
			// 
			this.Controls.Add(this.labVul);
			this.Controls.Add(this.labDealer);
			this.Menu = this.mainMenu1;
			this.Text = "GameInfoForm";

		}
		#endregion
	}
}
