/*
 * Builds a menu command, plus an optional toolbar button, from a caption, a click handler and an
 * optional Bitmap or Icon. The static add overloads fill the public fields and then call register.
 * register creates the MenuItem and wires Handler to its Click. When a toolbar is given, it also
 * adds the image to the bar's image list and appends a button. Toolbar clicks come in through
 * tbButtonClick and go to the same Handler, and Enabled keeps the item and the button in step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace melsatix.ui
{
	public class CmdItem
	{
		public string Text;  // menu item name
		public EventHandler Handler;
		public object Bitmap; // can be a Bitmap or an Icon

		private MenuItem mi;
		private ToolBarButton button;
		public bool Enabled
		{
			// Reads the MenuItem, so register must have run before this property is used.
			get {return mi.Enabled;}
			set 
			{ 
				mi.Enabled = value;
				if (button != null)
					button.Enabled = value;
			}
		}

		// event handler for toolbar
		private void tbButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Every CmdItem registered on a bar subscribes to the bar's one shared ButtonClick
			// event, so each one ignores clicks on buttons other than its own.
			if (button != e.Button)
				return;
			// Passing the MenuItem as sender makes a toolbar click look the same to Handler as a
			// menu click.
			Handler(mi, e);
		}
		//-----------------------------  ---------------------------
		public void register( MenuItem parent, ToolBar bar)
		{
			mi = new MenuItem();
			// Text is copied only here, so changing it later does not rename the menu item;
			// addHowTo relies on this.
			mi.Text = Text;
			mi.Click+=Handler;
			parent.MenuItems.Add(mi);

			// add imagelist
			if (bar == null)
				return;
			button = new ToolBarButton();

			ImageList imageList = bar.ImageList;
			if (imageList == null)
			{
				imageList = new ImageList();
				imageList.ImageSize = new System.Drawing.Size(16, 16);
				bar.ImageList = imageList;
			}
			// The new image's index is the list's count before it is added, e.g. 0 for the first
			// button on a bar with no images yet.
			int index = imageList.Images.Count;
			if (Bitmap is Image)
				imageList.Images.Add(Bitmap as Image);
			else if (Bitmap is Icon)
				imageList.Images.Add(Bitmap as Icon);
			  
			button.ImageIndex = index;
			bar.Buttons.Add(button);
			bar.ButtonClick+=new ToolBarButtonClickEventHandler(tbButtonClick);
		}
		//-----------------------------  ---------------------------
		public static CmdItem add( MenuItem parentMenu, string text, EventHandler evh)
		{
			CmdItem ci = new CmdItem();
			ci.Text    = text;
			ci.Handler = evh;
			ci.register(parentMenu, null);
			return ci;
		}
		//-----------------------------  ---------------------------
		public static CmdItem add( MenuItem parentMenu, string text, EventHandler evh, 
			Bitmap bm, ToolBar tb)
		{
			CmdItem ci = new CmdItem();
			ci.Text    = text;
			ci.Handler = evh;
			ci.Bitmap  = bm;
			ci.register(parentMenu, tb);
			return ci;
		}
		//-----------------------------  ---------------------------
		public static CmdItem add( MenuItem parentMenu, string text, EventHandler evh, 
			Icon bm, ToolBar tb)
		{
			CmdItem ci = new CmdItem();
			ci.Text    = text;
			ci.Handler = evh;
			ci.Bitmap  = bm;
			ci.register(parentMenu, tb);
			return ci;
		}
		//-----------------------------  ---------------------------
		public static void addHowTo( MenuItem parentMenu, string what, string txt)
		{
			CmdItem ci = new CmdItem();
			// The caption must be set before register copies it. Afterwards Text is reused to hold
			// the message that howToClick shows, with the caption as its title.
			ci.Text    = "How to " + what;
			ci.Handler = new EventHandler( ci.howToClick);
			ci.register(parentMenu, null);
			ci.Text    = txt;
		}
		//--------------------------------------  ----------------------------------
		private void howToClick(object sender, EventArgs e)
		{
			System.Windows.Forms.MessageBox.Show(Text, mi.Text);
		}
	}
}
