/*
 * Holds the application-wide state that the UI shares: the current game, the double-dummy solver,
 * the options, an optional log writer and a counter for duplicate deals. The game, solver, options
 * and log are each created on first access through their properties. As a result, CurrentGame
 * builds its game with whatever Logger returns at that moment. Main sets up the host application,
 * runs the main form, and on closing saves the options and closes the log. newDeal uses the
 * counter to rotate dealer and vulnerability, and handleNewDuplicate resets it.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;

using melsatix;
using melsatix.ui;
using melsatix.ce;

using bridge.core;
using bridge.db;
using bridge.dd;

namespace bridge.ui
{
    public class App : UIApp
    {
		/// <summary>
		/// Built once, on the first getSuitImage call, and reused afterwards.
		/// </summary>
		static Image[] suitImages = null;
		static DDSolver solver = null;
		public static Game currentGame;
		static TextWriter logger;
		/// <summary>
		/// Counts deals since the last reset; newDeal derives dealer and vulnerability from it.
		/// </summary>
		static int duplicateDealCount;

		#region Load suit images
		/// <summary>
		/// The embedded strip is cut into square tiles as wide as the bitmap is tall, and tile i
		/// becomes suit i. For example, a 64x16 strip gives suit 2 the 16x16 area starting at x=32.
		/// The enum's int values must follow the strip order.
		/// </summary>
		public static Image getSuitImage(SuitEnum se)
		{
			if(suitImages == null)
			{
				Stream stream = Assembly.GetExecutingAssembly().
					GetManifestResourceStream("bridge.ui.Suits.bmp");
				Bitmap bm = new Bitmap(stream);
				stream.Close();

				int imgHeight = bm.Height;

				suitImages = new Image[4];
				for(int i=0; i < 4; i++)
				{
					Bitmap bm2 = new Bitmap(imgHeight, imgHeight);
					Graphics gr = Graphics.FromImage(bm2);
					gr.DrawImage(bm, new Rectangle(0, 0, imgHeight, imgHeight), 
						new Rectangle(i * imgHeight, 0, imgHeight, imgHeight), GraphicsUnit.Pixel);
					gr.Dispose();
					suitImages[i] = bm2;
				}
			}
			// The cast value indexes a four-element array, so only values 0 to 3 are valid.
			return suitImages[(int)se];
		}
		#endregion
        /// <summary>
        /// Reads the field directly so that checking does not create a game.
        /// </summary>
        public static bool IsEngineLoaded { get { return currentGame != null; } }
        public static Options Options
        {
            get
            {
                if(options == null)
                    options = new Options();
                return (Options)options;
            }
        }
        public static DDSolver Solver
        {
            get
            {
                if(solver == null)
                {
                    solver = new DDSolver();
                    // Set only when the solver is created; every later caller gets this same
                    // instance.
                    solver.MsForMove = 1000;
                }
                return solver;
            }
        }
		public static void addGameToPbn(Game game, String file)
		{
			// Opens in append mode, so each call adds one more game to the file.
			StreamWriter sw = new StreamWriter(file, true, Encoding.Default);
			game.writePbn(sw);
			sw.Close();
		}
        [STAThread]
        static void Main(string[] args)
        {
            UIApp.Name = "Brivalio Bridge";
            UIApp.Version = Util.getAssVersion(Assembly.GetExecutingAssembly());
            UIApp.ProductVerSignature = "b1";
            UIApp.ProductRegKey = "ustelle";
            UIApp.LicInfo = melsatix.lic.LicenseInfo.load();
            // Options are loaded before the main form is built, because the form reads
            // App.Options.
            UIApp.options = (Options)loadOptions();

            UIApp.MainForm = new MainForm();
            UIApp.MainForm.Closing += new CancelEventHandler(MainForm_Closing);
            System.Windows.Forms.Application.Run(UIApp.MainForm);
            // Runs only after Run returns, that is, once the main form has closed.
            UIApp.LicInfo.close();
        }
        /// <summary>
        /// Main routine for automatic bidding. Only used as test
		/// routine. Return NotSet on error, the final contract otherwise.
        /// </summary>
        public static BidsEnum autoBid()
        {
			Game game = App.CurrentGame;
            if(game == null)
				return BidsEnum.NotSet;
			// Clear old bids
            game.clearBidding();
			game.initBidder();

			Hand hand = game.getHand(game.Dealer);
			BidsEnum finalContract = BidsEnum.NotSet;
			AddBidResultEnum rc = AddBidResultEnum.None;
			// Each hand bids in turn, starting with the dealer and moving through HandOnLeft. The
			// loop stops at the first result other than Continue.
			while(true)
            {
                String descr = null;
				BidsEnum nextBid = hand.bid(ref descr);
                rc = game.addBid(nextBid);
                // Only contract bids replace finalContract, so passes and doubles leave the last
                // level bid in place. For example, 1H, Pass, 2H, Pass, Pass, Pass gives 2H.
                if(nextBid >= BidsEnum.I1c && nextBid <= BidsEnum.I7NT)
                    finalContract = nextBid;
				if(rc != AddBidResultEnum.Continue)
					break;
				hand = hand.HandOnLeft;
            }
			// Returns NotSet unless the bidding ended normally.
			if(rc != AddBidResultEnum.Completed)
				return BidsEnum.NotSet;
			return finalContract;
        }
        public static TextWriter Logger
        {
            get
            {
				// With AutoLog off, the field is returned as it is, which may be null or a writer
				// opened earlier.
				if(!Options.AutoLog)
					return logger;
				if(logger != null)
					return logger;

				String filename = Path.Combine(CeUtil.getSpecialFolderPath
					(CeUtil.SpecialFolderEnum.PERSONAL), "Brivalio Bridge Log.txt");
			    logger = new StreamWriter(filename, true);
				logger.Write("\n");
				logger.Write("\n#{0}", DateTime.Now);
                return logger;
			}
		}
		public static Game CurrentGame
		{
			get
			{
				// The game keeps the writer it was given here, so later changes to AutoLog do not
				// affect it.
				if(currentGame == null)
					currentGame = new Game(Logger);
                return currentGame;
			}
		}
        public static void handleNewDuplicate(Object sender, EventArgs e)
        {
            duplicateDealCount = 0;
        }
        private static void MainForm_Closing(Object sender, CancelEventArgs e)
        {
            saveOptions();
            if(logger != null)
                logger.Close();
        }
        public static void newDeal(bool fRestart)
        {
            Game game = App.CurrentGame;
            PositionEnum dealer = game.Dealer;

            if(dealer == PositionEnum.NotSet)
                dealer = PositionEnum.North;

            TeamEnum vul = game.Vulnerability;
            if(!fRestart)
            {
                // With counts 0, 1, 2, 3 the dealer values are 2, 3, 0, 1. The vulnerability
                // values are -1, 0, 1, 2 for counts 0 to 3, then shift by one in every block of
                // four: count 4 gives 0.
                dealer = (PositionEnum)((duplicateDealCount + 2) % 4);
                vul = (TeamEnum)((duplicateDealCount + (duplicateDealCount / 4 % 4)) % 4 - 1);
                duplicateDealCount++;
            }

            // A number above zero is advanced after dealing so that the next deal uses the next
            // number. Zero or below stays as it is.
            int deal = Options.NextDealNumber;
            game.deal(dealer, vul, deal);
            if(deal > 0)
                Options.NextDealNumber = deal + 1;
        }


    }
}
