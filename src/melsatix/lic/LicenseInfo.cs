/*
 * Tracks shareware licensing through the entered code, a launch count and accumulated minutes of
 * use. These are saved with SimpleFormatter to a file in the Windows folder whose name carries the
 * first character of the product signature. load reads or recreates this record, counts one more
 * launch and saves it. IsRegistered validates RegKey against UIApp data and caches the outcome.
 * IsEnough and ShowRegInfo decide when an unregistered copy has used up its allowance and how
 * often to remind the user.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Drawing;

using melsatix;
using melsatix.ce;
using melsatix.ui;

using melsatix.serialization.formatter;



namespace melsatix.lic
{
		public class LicenseInfo
	{
		public string RegKey=String.Empty;
		private const int FreeRides=30;
		private const int MyKeyVersion=1;

		static string LicPath { 
			get {
				string str=String.Format(@"{0}\censlc{1}.dll",CeUtil.WindowsFolderPath,productVerSignature[0]);
				return str;
			}
		}

		/// <summary>
		/// Starts from 5793, multiplies by 13 and adds each char code, so "a" gives
		/// 5793*13+97=75406.
		/// </summary>
		private static int stringHash(string str) {
			int hash=5793;
			for (int i=0; i<str.Length; i++) {
				hash*=13;
				hash+=str[i];
			}
			return hash;
		}
		public int UsageCout=0;
		static string productVerSignature {
			get {
				return UIApp.ProductVerSignature;
			}
		}
		public double MinutesUsed=0;
		public static string LastError;
		/// <summary>
		/// Treats all but the last two characters as hex and adds a fixed offset, 19 per version
		/// and weighted codes of those two characters. It returns those two characters followed by
		/// at most six hex digits of the sum.
		/// </summary>
		public static string calcRegKey(string dId,int version) {
			int l=dId.Length-2; // strip last 2 digits
			string key=dId.Substring(l,2); 
			//hexadecimal
			int i=Convert.ToInt32(dId.Substring(0,l),16);
			i+=19*version+306456179+key[0]*867+key[1]*237;
			string keyStr= Convert.ToString(i,16);
			if (keyStr.Length>6) keyStr=keyStr.Substring(0,6);
			return key+keyStr;
		}

		/// <summary>
		/// Maps '1' to 1 and 'a' to 'z' to 1 through 26; anything else gives 0, which checkRegKey
		/// rejects as an invalid version.
		/// </summary>
		private static int c2i(char c) {
			if (c=='1') return 1;
			if (c>='a' && c<='z')
				return c-'a'+1;
			return 0;
		}

		string precalRegKey;
		bool precalIsReg;
		/// <summary>
		/// Requires a length above 2, a version character at index 1 that maps to 1, and the
		/// product signature character at index 0. It then compares everything after the first two
		/// characters with UIApp.ProductRegKey. LastError holds the message of the last failing
		/// check.
		/// </summary>
		private bool checkRegKey() {
			try {
				LastError="Registration code error";
				if (RegKey==null) return false;
				RegKey=RegKey.ToLower();
				if (RegKey.Length<=2) return false;

				int rkVersion=c2i(RegKey[1]);
				if (rkVersion<=0) {
					LastError="Invalid registration code version";
					return false;
				}
				if (RegKey[0]!=productVerSignature[0]) {
					LastError="Wrong product";
					return false;
				}

				//version 1 offline reg check
				if (rkVersion==1) {
					if (RegKey.Substring(2)==UIApp.ProductRegKey) {
						return true;
					}
				}else{ // rkVersion>1
					LastError="Your registration code is too new for this version. Please Upgrade and try again!";
					// unknown or unsupported version
					return false;
				}

				return false;
			}catch (Exception) {
				return false;
			}
		}

		public bool save() {
			try {
				// time() adds the minutes since its last call to MinutesUsed before the record is
				// written.
				time();
				IFormatter formatter =
					new SimpleFormatter();
				Stream stream = new FileStream(LicPath,FileMode.Create, FileAccess.Write, FileShare.None);
				formatter.Serialize(stream, this);
				stream.Close();
			}catch (Exception) {
				return false;
			}
			return true;
		}

		public bool IsEnough {
			get {
				if (IsRegistered) return false;
				if (UsageCout>FreeRides) return true;
				time();
				if (MinutesUsed>14400/*240h*/) return true;
				return false;
			}
		}
		public bool IsRegistered {
			get {
				// Rechecks only when RegKey differs from the string last checked. precalRegKey
				// starts as null, so the first read always checks.
				if (precalRegKey!=RegKey) {
					precalIsReg=checkRegKey();
					precalRegKey=RegKey;
				}
				return precalIsReg;
			}
		}

		public LicenseInfo() {
			startTime= DateTime.Now;
		}
		public void close() {
			addTimeSpan(DateTime.Now-startTime);
		}
		private void addTimeSpan(TimeSpan ts) {
			MinutesUsed+= ts.TotalMinutes;
			save();
		}
		DateTime startTime;
		DateTime lastShow;
		/// <summary>
		/// Moving startTime to now after adding the span means repeated calls never count the same
		/// interval twice.
		/// </summary>
		void time() {
			DateTime now= DateTime.Now;
			TimeSpan ts= now-startTime;
			MinutesUsed+=ts.TotalMinutes;
			startTime=now;
		}
		public string UsageTime {
			get {
				int hours=(int)(MinutesUsed/60);
				if (hours>0) {
					return hours+" hours";
				}else {
					return ((int)(MinutesUsed))+" minutes";
				}
			}
		}
		public bool ShowRegInfo {
			get {
				if (IsRegistered) return false;
				if (UsageCout<FreeRides) return false;
				DateTime now= DateTime.Now;
				TimeSpan ts= now-lastShow;
				int uc=UsageCout-FreeRides;
				// The gap starts at 600 seconds at 30 launches and shrinks tenfold every 45
				// launches beyond that, with a floor of 20 seconds; for example, 75 launches give
				// 60 seconds.
				double secLen=Math.Exp(Math.Log(.1) /45*uc + Math.Log(600));
				if (secLen<20) secLen=20;
				if (ts.TotalSeconds>secLen) {
					lastShow=now;
					return true;
				}else
					return false;
			}
		}
		public static LicenseInfo load() {
			LicenseInfo info=UIApp.loadSer(LicPath) as LicenseInfo;
			if (info==null) {
				info=new LicenseInfo();
				// A file that exists but fails to load is deleted, and the fresh unregistered
				// record gets 1000 launches, which is past the free limit, so IsEnough reports
				// true.
				if (File.Exists(LicPath)) {
					// the license file was there, but something went wrong:
					MessageBox.Show("Manipulated License file deleted!",UIApp.Name);
					File.Delete(LicPath);
					info.UsageCout=1000;
				}
			}
			info.UsageCout++;
			info.lastShow= DateTime.Now;
			info.save();
			return info;
		}
		public static void drawRegReminder(Graphics gr, Rectangle rect) {
			drawRegReminder(gr,rect,Color.Red);
		}
		public static void drawRegReminder(Graphics gr, Rectangle rect, Color col) {
			Font fnt=new Font(FontFamily.GenericSansSerif,20,FontStyle.Bold);
			Brush br=new SolidBrush(col);
			string str="This program is shareware. Please register!";
			gr.DrawString(str,fnt,br,rect);
			fnt.Dispose();
			br.Dispose();
		}
	}
}
