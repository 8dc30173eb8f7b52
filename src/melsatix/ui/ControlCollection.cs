/*
 * Wraps a control so that AddRange appends an array of children to its Controls in order.
 */
using System.Windows.Forms;

namespace melsatix.ui {
	public class ControlCollection {
		private Control control;
		internal ControlCollection( Control control ) {
			this.control = control;
		}
		
		public void AddRange( Control[] items ) {
			for( int p=0; p<items.Length; p++ ) {
				control.Controls.Add(items[p]);
			}
		}
	}
}
