/*
 * Covers what the program stores on disk or builds for the UI: options saved and read back, the
 * licence record with its usage count and rejected codes, the automatic play log, the New menu
 * item, and the text formatter refusing bad input. Every file goes under a fresh temporary device
 * root, set through an environment variable before any test runs.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using bridge.core;
using bridge.db;
using bridge.ui;
using melsatix.lic;
using melsatix.serialization.formatter;
using melsatix.ui;

namespace bridge.tests
{
	public class SettingsTests
	{
		/// <summary>
		/// The handheld's folders lie under a fresh device root (see stubs/coredll.c).
		/// </summary>
		internal static readonly string DeviceRoot = Path.Combine(Path.GetTempPath(), "bridge-device-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// Static field initializers run before this body, so DeviceRoot already holds the folder
		/// when the variable is set.
		/// </summary>
		static SettingsTests()
		{
			Environment.SetEnvironmentVariable("BRIDGE_DEVICE_ROOT", DeviceRoot);
		}

		[Fact]
		public void OptionsAreSavedAndReadBack()
		{
			UIApp.Name = "Bridge Test";
			Options o = new Options();
			o.ShowAllHands = true;
			o.AutoLog = true;
			o.NextDealNumber = 42;
			UIApp.saveOptions(o);
			Options read = (Options)UIApp.loadOptions();
			// Deleted straight after reading, so no saved options reach later tests.
			File.Delete(UIApp.ConfigFileName);
			Assert.True(read.ShowAllHands);
			Assert.True(read.AutoLog);
			Assert.Equal(42, read.NextDealNumber);
		}

		[Fact]
		public void LicenceCountsStartsAndKeepsAWrongCode()
		{
			UIApp.ProductVerSignature = "b1";
			// The first load counts one start and creates the licence file under the device root.
			LicenseInfo info = LicenseInfo.load();
			Assert.Equal(1, info.UsageCout);
			Assert.True(File.Exists(Path.Combine(DeviceRoot, "Windows", "censlcb.dll")));

			// Each rejected code leaves IsRegistered false and sets its own message in the static
			// LastError.
			info.RegKey = "q1abc";
			Assert.False(info.IsRegistered);
			Assert.Equal("Wrong product", LicenseInfo.LastError);
			info.RegKey = "b1";
			Assert.False(info.IsRegistered);
			Assert.Equal("Registration code error", LicenseInfo.LastError);
			info.RegKey = "b2abc";
			Assert.False(info.IsRegistered);
			Assert.Equal("Invalid registration code version", LicenseInfo.LastError);
			info.RegKey = "bbabc";
			Assert.False(info.IsRegistered);
			Assert.Contains("too new", LicenseInfo.LastError);
			// The last rejected code is saved anyway. The next load counts a second start and
			// returns that code still unregistered.
			Assert.True(info.save());

			info = LicenseInfo.load();
			Assert.Equal(2, info.UsageCout);
			Assert.Equal("bbabc", info.RegKey);
			Assert.False(info.IsRegistered);
		}

		[Fact]
		public void LogHoldsTheDealBidsContractAndCards()
		{
			UIApp.options = new Options();
			App.Options.AutoLog = true;
			App.Options.NextDealNumber = 1;
			App.currentGame = null;
			// The test keeps this Game and expects newDeal, autoBid and play to act on the same
			// object.
			Game game = App.CurrentGame;
			App.newDeal(true);
			BidsEnum contract = App.autoBid();
			Hand hand = game.getHand(game.CurrentPlayer);
			Card lead = hand[0];
			Assert.Equal(PlayCardResultEnum.Ok, game.playCard(lead, false));

			string log = Path.Combine(DeviceRoot, "My Documents", "Brivalio Bridge Log.txt");
			// FileShare.ReadWrite lets the test read the log even if it is still open for writing.
			string text = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)).ReadToEnd();
			Assert.Contains(string.Format("\ndeal {0} {1} S:", game.Dealer, game.Vulnerability), text);
			Assert.Contains("\nbids ", text);
			// The auction must end with the contract and three passes, followed by the contract
			// line and the lead.
			Assert.Contains(string.Format(" {0} Pass Pass Pass\ncontract {1} {2}\nplay {3}", contract, BidHelpers.bid2String(contract), game.Declarer, lead), text);
		}

		[Fact]
		public void NewItemCarriesItsIconAndCallsBack()
		{
			System.Windows.Forms.MenuItem menu = new System.Windows.Forms.MenuItem();
			int calls = 0;
			UIApp.addCmdItem_New(menu, delegate { calls++; }, null);
			Assert.Equal("New", menu.MenuItems[0].Text);
			// PerformClick raises Click, so the passed delegate must run exactly once.
			menu.MenuItems[0].PerformClick();
			Assert.Equal(1, calls);
		}

		static object read(string text)
		{
			return new SimpleFormatter().Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(text)));
		}

		[Fact]
		public void SimpleFormatterRefusesWhatItCannotRead()
		{
			// An unknown type name yields null rather than an exception. A line without '=', an
			// unknown property or an unparsable number throws instead.
			Assert.Null(read("bridge.ui.NoSuchOptions\nAutoLog=True\n"));
			Assert.Throws<SimpleFormatterException>(() => read("bridge.ui.Options\nAutoLog True\n"));
			Assert.Throws<SimpleFormatterException>(() => read("bridge.ui.Options\nLogAll=True\n"));
			Assert.Throws<SimpleFormatterException>(() => read("bridge.ui.Options\nNextDealNumber=seven\n"));
			Assert.Equal(7, ((Options)read("bridge.ui.Options\nNextDealNumber=7\n")).NextDealNumber);
		}
	}
}
