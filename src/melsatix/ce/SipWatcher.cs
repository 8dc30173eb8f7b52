/*
 * Keeps registered controls clear of the soft input panel. On focus, it restores any control moved
 * earlier, lifts this control to 5 pixels above the panel if the two overlap, and shows the panel.
 * On focus loss, it hides the panel and puts the control back at its saved Top. Only one moved
 * control is tracked at a time, in ctlMoved and orgY.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using melsatix;

namespace melsatix.ce
{
	/// <summary>
	/// Summary description for SipWatcher.
	/// </summary>
	public class SipWatcher
	{
		public static Control ctlMoved=null;
		public static int orgY;
		public static void add(Control ctl) {
			ctl.GotFocus+=new EventHandler(gotFocus);
			ctl.LostFocus+=new EventHandler(lostFocus);
		}
		static void restoreOld() {
			if (ctlMoved==null) return;
			ctlMoved.Top=orgY;
			ctlMoved=null;
		}
		static void gotFocus(object sender, EventArgs e) {
			restoreOld();
			Rectangle sipRect = CeUtil.getSipRect();
			Control ctl=sender as Control;
			Rectangle ctlRect=ctl.Parent.RectangleToClient( sipRect );

			if (ctlRect.IntersectsWith(ctl.Bounds) && ctlMoved==null) {
				ctlMoved=ctl;
				int newY=ctlRect.Top-ctl.Height-5;
				orgY=ctl.Top;
				ctl.Top=newY;
			}
			CeUtil.showSip(true);
		}
		static void lostFocus(object sender, EventArgs e) {
			CeUtil.showSip(false);
			restoreOld();
		}
	}
}
