using System.Windows.Forms;

using melsatix.ce;

namespace melsatix.ui
{
	/// <summary>
	/// Summary description for CeDialog.
	/// </summary>
	public class CeDialog:Control
	{
		/// <summary>
		/// Shows dlg modally and hides parent while it is open; returns the dialog result.
		/// </summary>
		public static DialogResult run(Form parent,Form dlg) {
			return UIHelper.showDialogFormHideParent(dlg,parent);
		}
	}
}
