/*
 * Snapshots a form's location, size and window state into public fields that can be saved and
 * later applied again.
 */
using System.Drawing;
using System.Windows.Forms;

namespace melsatix.ui
{
	public class PersistentWindowState
	{
		public Point Position;
		public Size  Size;
		public FormWindowState WindowState;

		public PersistentWindowState(Form f)
		{
			Position = f.Location;
			Size     = f.Size;
			WindowState = f.WindowState;
		}
	}
}
