/*
 * Wraps a menu so that AddRange appends an array of items to its MenuItems in order.
 */
using System.Windows.Forms;

namespace melsatix.ui {
	public class MenuItemCollection {
		private Menu menu;
		internal MenuItemCollection( Menu menu ) {
			this.menu = menu;
		}

		public void AddRange( MenuItem[] items ) {
			for( int p=0; p<items.Length; p++ ) {
				menu.MenuItems.Add(items[p]);
			}
		}
	}
}
