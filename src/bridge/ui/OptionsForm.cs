/*
 * Edits two settings: show all hands and the next deal number. init copies the current values into
 * the controls, and checkControls parses the number into nextDeal. exit writes both settings back,
 * and the main form calls it only after OK. The Options class holds the values that App reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using melsatix.ui;

using bridge.core;

namespace bridge.ui
{
	public class OptionsForm : System.Windows.Forms.Form
	{
		TabControl tabControl1;
		TabPage tabPage1;
		Label label1;
		TextBox tbDealNumber;
		CheckBox cbShowAll;
		int nextDeal;
		public OptionsForm()
		{
			InitializeComponent();
			UIHelper.addOKCancel(this, new UIHelper.CheckControlsDelegate(checkControls));
		}
		public void init()
		{
			 cbShowAll.Checked = App.Options.ShowAllHands;
			 tbDealNumber.Text = App.Options.NextDealNumber.ToString();
		}
		public void exit()
		{
			App.Options.ShowAllHands = cbShowAll.Checked;
			App.Options.NextDealNumber = nextDeal;
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		/// <summary>
		/// Convert.ToInt32 throws on text that is not a number or is out of range. Returning false
		/// rejects the entry and leaves nextDeal as it was.
		/// </summary>
		private bool checkControls()
		{
			try
			{
				nextDeal = Convert.ToInt32(tbDealNumber.Text);
			}
			catch(Exception)
			{
				MessageBox.Show("Invalid number format");
				return false;
			}
			return true;
		}
		private void InitializeComponent()
		{
            this.cbShowAll = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tbDealNumber = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            // 
            // cbShowAll
            // 
            this.cbShowAll.Location = new System.Drawing.Point(8, 8);
            this.cbShowAll.Size = new System.Drawing.Size(196, 20);
            this.cbShowAll.Text = "Show all hands";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 248);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tbDealNumber);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.cbShowAll);
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Size = new System.Drawing.Size(232, 222);
            this.tabPage1.Text = "General";
            // 
            // tbDealNumber
            // 
            this.tbDealNumber.Location = new System.Drawing.Point(136, 40);
            this.tbDealNumber.Size = new System.Drawing.Size(72, 20);
            this.tbDealNumber.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 36);
            this.label1.Size = new System.Drawing.Size(120, 32);
            this.label1.Text = "Deal number (0 for random deals): ";
            this.Controls.Add(this.tabControl1);
            this.Text = "Options";
		}
	}
    public class Options
    {
		public bool ShowAllHands;
        public bool AutoLog = false;
        public int NextDealNumber = 0;
    }
}
