using System.Windows.Forms;

namespace melsatix.ui {
	/// <summary>
	/// Wraps a Control so several child controls can be added in one call.
	/// </summary>
	public class ControlCollection {
		private Control f;
		internal ControlCollection( Control f ) {
			this.f = f;
		}
		
		/// <summary>
		/// Children are added in array order, which sets their z-order.
		/// </summary>
		public void AddRange( Control[] items ) {
			for( int p=0; p<items.Length; p++ ) {
				f.Controls.Add(items[p]);
			}
		}
	}
}
