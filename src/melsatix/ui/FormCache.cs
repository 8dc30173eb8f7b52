using System;
using System.Windows.Forms;
using System.Collections;

namespace melsatix.ui {
	/// <summary>
	/// Caches Forms.  This means the first time a form is accessed
	/// it is "loaded" (i.e. the InitializeComponent method
	/// or however it is designed is executed to set position and such
	/// and other member variables are all initialized).  
	/// 
	/// Subsequent attempts to access that form
	/// DO NOT call the Form's constructor - the old one is simply
	/// used.
	/// 
	/// </summary>
	public class FormCache {
		static Hashtable htForms;

		/// <summary>
		/// Creates one instance per type on first request and returns that same instance
		/// afterwards. Not thread-safe: htForms is created lazily without locking.
		/// </summary>
		public static Form getForm( Type type ) {
			if( htForms==null ) {
				htForms = new Hashtable();
			}
			// A type that is not a Form is still created and stored, but as Form makes the result
			// null.
			Object o = htForms[type];
			if( o==null ) {
				Cursor oldCursor = Cursor.Current;
				// Shows the wait cursor only while the constructor runs; an exception there leaves
				// it set.
				Cursor.Current = Cursors.WaitCursor;
				o = Activator.CreateInstance(type);
				htForms[type] = o;
				Cursor.Current = oldCursor;
			}
			return o as Form;
		}

		public static DialogResult runDialog( Form parent, Type type ) {
			Form f = getForm(type);
			return UIHelper.showDialogFormHideParent(f,parent);
		}
	}
}
