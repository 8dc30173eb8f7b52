/*
 * Holds application-wide static state: the name, the options object, the main form and the licence
 * info, with helpers around them. Options are read from and written to a .cfg file named after
 * Name, in the executable's directory, through SimpleFormatter. Images are loaded from files
 * looked up first in the current directory and then beside the executable. Image strips are cut
 * into ImageLists. It also supplies the standard About and New commands, built on CmdItem.
 */
using System;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace melsatix.ui
{
	public class UIApp
	{
		public static string ProductVerSignature = "x1";
		public static string ProductRegKey       = "melsatix";
		public static string Version             = "0.1.0";

		static string   name;
		public static object  options;
		public static melsatix.lic.LicenseInfo LicInfo;
		public static Form MainForm;

		public static string Name
		{
			get{return name;}
			set{name = value;}
		}
		public static object loadOptions()
		{
			return loadSer(ConfigFileName);
		}
		public static object loadSer(string fName)
		{
			IFormatter formatter  = new melsatix.serialization.formatter.SimpleFormatter();

			try
			{
				// A missing file or another IO error gives null, since FileNotFoundException is an
				// IOException. Errors raised while deserializing reach the caller.
				using(Stream stream   = new FileStream( fName, FileMode.Open))
				{
					return formatter.Deserialize(stream);
				}
			}
			catch(System.IO.IOException)
			{
			}
			return null;
		}
		
		public static string ConfigFileName
		{
			get
			{
				// E.g. Name "demo" gives <executable directory>\demo.cfg, so Name must be set
				// before options are loaded or saved.
				return ConfigPath +"\\" + Name + ".cfg";
			}
		}
		
		public static void saveOptions(object options)
		{
			IFormatter formatter  = new melsatix.serialization.formatter.SimpleFormatter();
			// FileMode.Create overwrites any existing config file, and FileShare.None keeps other
			// openers out while it is written.
			using(Stream stream   = new FileStream( ConfigFileName, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				formatter.Serialize(stream, options);
				stream.Close();
			}
		}
		public static void saveOptions()
		{
			// Saves the static options field; UIHelper's Exit command calls this before quitting.
			saveOptions(options);
		}
		public static string AppPath
		{
			get
			{
				return Path.GetDirectoryName(
					Assembly.GetExecutingAssembly().Location); 
			}
		}

		public static string ConfigPath
		{
			get
			{
				return AppPath;
			}
		}
		private static string getResPath(string name)
		{
			try
			{
				// A relative name is tried first against the current directory and then beside the
				// executable. Any exception during these checks counts as not found.
				if (File.Exists(name))
					return name;
				string s = AppPath + "\\" + name;
				if (File.Exists(s))
					return s;
			}
			catch(System.Exception)
			{
			}
			return null;
		}
		//============================================================================
		public static Image loadImage( string name )
		{
			string s = getResPath(name);
			if( s == null )
				return null;
			try
			{
				Stream st = new FileStream(s, FileMode.Open, FileAccess.Read, FileShare.Read);
				// A bitmap read from a stream needs the stream for its lifetime, so a copy is kept.
				Bitmap read = new Bitmap(st);
				System.Drawing.Image img = new Bitmap(read);
				read.Dispose();
				st.Close();
				return img;
			}
			catch(System.Exception)
			{
			}
			return null;
		}
		//============================================================================
		public static System.Windows.Forms.ImageList loadImageList(string name, int size)
		{
			ImageList list = new ImageList();
			Image image = loadImage(name);
			if (image == null)
				return null;
			// we assume that image.width is multiple of size
			int numberOfImages = image.Width / size;
			// we assume that image's height is at least size
			int height = Math.Min(size, image.Height);
			// A strip shorter than size gives images of the strip's own height.
			list.ImageSize = new Size(size, height);

			for (int i = 0; i < numberOfImages; ++i)
			{
				Bitmap bitmap = new Bitmap(size, height);
				Graphics gr = Graphics.FromImage(bitmap);
				// Copies the i-th tile, size pixels wide and taken from the strip's top edge, to
				// the origin of the new bitmap.
				gr.DrawImage( image, 0, 0, new Rectangle(i*size, 0, size, height), GraphicsUnit.Pixel);
				list.Images.Add(bitmap);
				gr.Dispose();
			}
			image.Dispose();
			return list;
		}

		//============================================================================
		public static void showAboutBox()
		{
			Form dlg = FormCache.getForm(typeof(melsatix.lic.AboutBox));
			CeDialog.run(MainForm, dlg);
		}
		//-----------------------------------    -----------------------------------
		private static void miAbout_Click(object sender, EventArgs e)
		{
			showAboutBox();
		}
		//----------------------------------------------------------------------------
		public static void addCmdItem_About(MenuItem parent)
		{
			CmdItem.add( parent, "About", new System.EventHandler( miAbout_Click));
		}
		/// <summary>
		/// Only one New callback is kept, so each call to addCmdItem_New replaces it for every New
		/// item already created.
		/// </summary>
		static EventHandler cbNew;
		//-----------------------------------    -----------------------------------
		private static void miNewClick(object sender, EventArgs e)
		{
			if (cbNew != null)
				cbNew(sender, e);
		}

		public static void addCmdItem_New(MenuItem parentMenu, EventHandler cb, ToolBar tb)
		{
			CmdItem ci = new CmdItem();
			ci.Text    = "New";
			cbNew      = cb;
			// Menu and toolbar both call miNewClick, which forwards to whatever cbNew holds at
			// click time.
			ci.Handler = new EventHandler(miNewClick);
			// The icon is loaded from the embedded resource "melsatix.Sun.ico". This throws if that
			// resource is absent.
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream( "melsatix.Sun.ico");
			ci.Bitmap = new Icon(stream);
			stream.Close();
			ci.register(parentMenu, tb);
		}
	} // UIApp
}
