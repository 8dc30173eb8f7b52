/*
 * Form helpers for centring a form on its parent, drawing a one-pixel border, adding an Exit
 * command and running modal dialogs with extra focus handling. showDialog and
 * showDialogFormHideParent attach a private helper object to dialog and parent events only while
 * ShowDialog runs, and detach it afterwards. addOKCancel docks a toolbar with OK and Cancel icons
 * at the bottom of a form. Its OK button sets DialogResult only when the optional
 * CheckControlsDelegate accepts the input.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace melsatix.ui
{
	public class UIHelper
	{
		public delegate bool CheckControlsDelegate();
		public UIHelper()
		{
		}
		//============================================================================
		public static void centerParent(Form f, Control parent)
		{
			// Without an explicit parent the form's own Parent is used; if both are null the
			// location is left unchanged.
			if (parent == null && f.Parent == null)
				return;
			if (parent == null)
				parent = f.Parent;
			Rectangle r = parent.Bounds;
			Size sz = f.Size;
			// E.g. parent bounds (0,0,240,320) and a 200x100 form give the location (20,110).
			f.Location = new Point(r.Left + (r.Width - sz.Width)/2, 
				r.Top + (r.Height - sz.Height)/ 2);
		}
		//============================================================================
		public static void paintBlackBorder( Control c, Graphics gr)
		{
			Rectangle r = c.ClientRectangle;
			// DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the right
			// and bottom edges inside the client area.
			r.Width -= 1;
			r.Height -= 1;
			gr.DrawRectangle( Pens.Black, r);
		}

		/// <summary>
		/// Stores the handle that CeUtil.GetForegroundWindow returns during the dialog's paint.
		/// Whenever the parent gains focus while the dialog is open, it passes that handle to
		/// CeUtil.SetForegroundWindow.
		/// </summary>
		private class ParentWatcher
		{
			internal int hwDlg;
			internal Form dlg;
			internal void gotFocus(object sender, EventArgs e)
			{
				melsatix.ce.CeUtil.SetForegroundWindow(hwDlg);
			}
			internal void dlg_Paint(object sender, PaintEventArgs e)
			{
				// Only the first paint's handle is kept; 0 means none has been captured yet.
				if (hwDlg == 0)
					hwDlg = ce.CeUtil.GetForegroundWindow();
			}
		}

		public static DialogResult showDialog(Form dlg, Form parent)
		{
			ParentWatcher watcher = new ParentWatcher();
			watcher.dlg = dlg;
			dlg.Paint+=new PaintEventHandler(watcher.dlg_Paint);
			parent.GotFocus+=new EventHandler(watcher.gotFocus);
			DialogResult dr = dlg.ShowDialog();
			// The handlers are detached after the modal loop, so later focus changes on the parent
			// no longer reach the watcher.
			parent.GotFocus-=new EventHandler(watcher.gotFocus);
			dlg.Paint-=new PaintEventHandler(watcher.dlg_Paint);
			return dr;
		}

		private class DialogEx
		{
			internal Form parent, dlg;
			bool fFirst;
			int hw;

			internal DialogResult run()
			{
				// Taken before the dialog opens and passed to SetForegroundWindow when it closes.
				hw = melsatix.ce.CeUtil.GetForegroundWindow();
				dlg.Paint+=new PaintEventHandler(dlg_Paint);
				dlg.Closed+=new EventHandler(dlg_Closed);
				dlg.GotFocus+=new EventHandler(dlg_GotFocus);
				fFirst = true;
				DialogResult dr = dlg.ShowDialog();
				dlg.Paint-=new PaintEventHandler(dlg_Paint);
				dlg.Closed-=new EventHandler(dlg_Closed);
				dlg.GotFocus-=new EventHandler(dlg_GotFocus);
				return dr;
			}

			private void hideParent()
			{
				// fFirst hides the parent only once, on whichever of Paint or GotFocus comes
				// first, and DoEvents lets the hide be processed at once.
				if (fFirst)
				{
					parent.Visible = false;
					fFirst = false;
					Application.DoEvents();
				}
			}
			private void dlg_Paint(object sender, PaintEventArgs e)
			{
				hideParent();
			
			}
			private void dlg_Closed(object sender, EventArgs e)
			{
				// The parent is shown again on close, before the foreground call with the handle
				// saved in run.
				parent.Visible = true;
				Application.DoEvents();
				melsatix.ce.CeUtil.SetForegroundWindow(hw);
			}
			private void dlg_GotFocus(object sender, EventArgs e)
			{
				hideParent();
			}
		}
		public static DialogResult showDialogFormHideParent(Form dlg, Form parent)
		{
			DialogEx dlgEx = new DialogEx();
			dlgEx.dlg = dlg;
			dlgEx.parent = parent;
			return dlgEx.run();
		}
		//-----------------------------------    -----------------------------------
		private static void miExit_Click(object sender, EventArgs e)
		{
			// Saves UIApp.options before exiting, so that settings are written out on close.
			UIApp.saveOptions();
			Application.Exit();
		}
		//----------------------------------------------------------------------------
		public static void addCmdItem_Exit(MenuItem parentMenu)
		{
			CmdItem.add( parentMenu, "Exit", new System.EventHandler(miExit_Click));
		}
		//======================================================
		private class OKCancel
		{
			Form form;
			private bool hasOK     = true;
			private bool hasCancel = true;
			Button      btOK, btCancel;
			ToolBar   toolBar;
			ToolBarButton tbbOk, tbbCancel;
			CheckControlsDelegate ccd;

			private ToolBarButton addButton( string resName, ImageList il)
			{
				Stream stream = 
					Assembly.GetExecutingAssembly().GetManifestResourceStream(resName);
				Icon myIcon = new Icon(stream);
				stream.Close();
				// Each icon's index is the list's count before it is added, so OK and Cancel get
				// consecutive indices.
				int index = il.Images.Count;
				il.Images.Add(myIcon);

				ToolBarButton button = new ToolBarButton();
				button.ImageIndex = index;
				toolBar.Buttons.Add(button);
				return button;
			}
			
			private void addToolbarButtons()
			{
				if (toolBar == null)
				{
					toolBar = new ToolBar();
					// At the bottom, where the handheld shows a dialog's toolbar, so that it covers
					// none of the dialog's controls.
					toolBar.Dock = DockStyle.Bottom;
					toolBar.ButtonClick+=new ToolBarButtonClickEventHandler(toolBar_ButtonClick);
					form.Controls.Add(toolBar);
				}

				ImageList imageList = toolBar.ImageList;
				if (imageList == null)
				{
					imageList = new ImageList();
					imageList.ImageSize = new System.Drawing.Size(16, 16);
					toolBar.ImageList = imageList;
				}
				if (hasOK)
					tbbOk = addButton("melsatix.Ok.ico", imageList);
				if (hasCancel)
					tbbCancel = addButton("melsatix.Cancel.ico", imageList);
			}
			internal void init(Form f, CheckControlsDelegate ccd)
			{
				form = f;
				this.ccd = ccd;
				form.DialogResult = DialogResult.OK;
				addToolbarButtons();
			}
			void btOkClick(object sender, System.EventArgs e)
			{
				if (ccd != null && !ccd())
					return;
				form.DialogResult = DialogResult.OK;
			}
			void btCancelClick(object sender, System.EventArgs e)
			{
				form.DialogResult = DialogResult.Cancel;
			}
			void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
			{
				// Cancel is accepted without any check.
				if (e.Button == tbbCancel)
					form.DialogResult = DialogResult.Cancel;
				if (e.Button == tbbOk)
				{
					// If the delegate rejects the input, DialogResult is left unchanged and the
					// dialog stays open.
					if (ccd != null && !ccd())
						return;
					form.DialogResult = DialogResult.OK;
				}
			}
		}
		/// <summary>
		/// The OKCancel object stays reachable through the toolbar's ButtonClick handler, so it
		/// need not be kept here.
		/// </summary>
		public static void addOKCancel(Form form)
		{
			OKCancel okCancel = new OKCancel();
			okCancel.init(form, null);
		}
		/// <summary>
		/// ccd is called on each OK click; passing null skips the check.
		/// </summary>
		public static void addOKCancel(Form form, CheckControlsDelegate ccd)
		{
			OKCancel okCancel = new OKCancel();
			okCancel.init(form, ccd);
		}
	}
}
