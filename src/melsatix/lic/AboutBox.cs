/*
 * About dialog that shows the product name and version, the registration state and the stored
 * code, and accepts a new code. Registering writes the code into UIApp.LicInfo, reports success or
 * the license error, saves, and refreshes the labels through initControls.
 */
using melsatix.ce;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using melsatix.ui;
namespace melsatix.lic
{
	/// <summary>
	/// Zusammenfassung für AboutBox.
	/// </summary>
	public class AboutBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbRegCode;
		private System.Windows.Forms.Label labDeviceId;
		private System.Windows.Forms.Button btRegister;
		private System.Windows.Forms.Label labRegInfo;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label labCPR;
		private System.Windows.Forms.Label labMoreApp;
		private System.Windows.Forms.Label labURL;
		private const string cprString="{0} version {1}";
		private const string strUrl="You can get your registration code under {0}";
		public AboutBox()
		{
			InitializeComponent();
			// This runs after InitializeComponent so that tbRegCode already exists when its focus
			// events are hooked.
			SipWatcher.add(tbRegCode);
			initControls();
			UIHelper.addOKCancel(this);
		}


		private void initControls()
		{
			Text="About "+UIApp.Name;
			labCPR.Text=String.Format(cprString,UIApp.Name,UIApp.Version);
			labURL.Text=String.Format(strUrl,"www.vendor.example");
			tbRegCode.Text=UIApp.LicInfo.RegKey;
			if (UIApp.LicInfo.IsRegistered) {
				labRegInfo.ForeColor=Color.Green;
				labRegInfo.Text="Registered Version";
			}else {
				labRegInfo.ForeColor=Color.Red;
				string str= "Unregistered evaluation version. Please register!";
				// For an unregistered copy, the launch count and elapsed time come from
				// LicenseInfo, giving text such as "31 times for 2 hours".
				str+=" You used the software "+UIApp.LicInfo.UsageCout+" times for " + UIApp.LicInfo.UsageTime;
				labRegInfo.Text=str;
			}
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.labCPR = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tbRegCode = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.labDeviceId = new System.Windows.Forms.Label();
			this.labURL = new System.Windows.Forms.Label();
			this.btRegister = new System.Windows.Forms.Button();
			this.labRegInfo = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.labMoreApp = new System.Windows.Forms.Label();
			// 
			// labCPR
			// 
			this.labCPR.Location = new System.Drawing.Point(8, 8);
			this.labCPR.Size = new System.Drawing.Size(232, 16);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Size = new System.Drawing.Size(200, 16);
			this.label2.Text = "Copyright 2003 Jane Roe";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 112);
			this.label3.Size = new System.Drawing.Size(72, 20);
			this.label3.Text = "Device ID:";
			this.label3.Visible=false;
			// 
			// tbRegCode
			// 
			this.tbRegCode.Location = new System.Drawing.Point(128, 136);
			this.tbRegCode.Text = "textBox1";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 136);
			this.label4.Size = new System.Drawing.Size(112, 16);
			this.label4.Text = "Registration Code:";
			// 
			// labDeviceId
			// 
			this.labDeviceId.Location = new System.Drawing.Point(128, 112);
			this.labDeviceId.Size = new System.Drawing.Size(104, 20);
			this.labDeviceId.Text = "label5";
			this.labDeviceId.Visible=false;
			// 
			// labURL
			// 
			this.labURL.Location = new System.Drawing.Point(8, 192);
			this.labURL.Size = new System.Drawing.Size(224, 32);
			this.labURL.TextAlign = ContentAlignment.TopCenter;
			// 
			// btRegister
			// 
			this.btRegister.Location = new System.Drawing.Point(80, 160);
			this.btRegister.Text = "Register";
			this.btRegister.Click += new System.EventHandler(this.btRegister_Click);
			// 
			// labRegInfo
			// 
			this.labRegInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.labRegInfo.Location = new System.Drawing.Point(8, 56);
			this.labRegInfo.Size = new System.Drawing.Size(224, 76);
			// 
			// labMoreApp
			// 
			this.labMoreApp.Location = new System.Drawing.Point(8, 24);
			this.labMoreApp.Size = new System.Drawing.Size(216, 20);
			// 
			// AboutBox
			// 
			this.Controls.Add(this.labDeviceId);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labMoreApp);
			this.Controls.Add(this.labRegInfo);
			this.Controls.Add(this.btRegister);
			this.Controls.Add(this.labURL);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.tbRegCode);
			this.Controls.Add(this.labCPR);
			this.Menu = this.mainMenu1;
			this.ClientSize = new System.Drawing.Size(234, 303);
		}
		#endregion

		private void btRegister_Click(object sender, System.EventArgs e)
		{
			// Assigning RegKey changes the string that IsRegistered caches against, so the next
			// line validates the new code.
			UIApp.LicInfo.RegKey=tbRegCode.Text.Trim().ToLower();
			if (UIApp.LicInfo.IsRegistered) {
				MessageBox.Show("Thank you!");
			}else {
				string err=LicenseInfo.LastError;
				if (err==null) err="Wrong Code";
				MessageBox.Show(err);
			}
			// The license is saved whether or not the code was accepted, so a rejected code also
			// replaces the stored one.
			UIApp.LicInfo.save();
			initControls();
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		public string MoreCopyright {
			set {
				labMoreApp.Text=value;
			}
		}
		public string URL {
			set {
				labURL.Text=String.Format(strUrl,value);
			}
		}
	}
}
