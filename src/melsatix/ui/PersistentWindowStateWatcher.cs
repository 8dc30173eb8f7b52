/*
 * Hooks a form's Load, Move, Resize and Closing events to copy its bounds and window state into a
 * shared PersistentWindowState. OnLoad applies the stored state first and only then turns tracking
 * on, so the moves and resizes it causes itself are not written back.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace melsatix.ui
{
	/// <summary>
	/// This keeps a PersistentWindowState in step with a form. It applies the state on Load, tracks
	/// size and position changes afterwards, and raises SaveStateEvent on Closing so a listener can save it.
	/// </summary>
	public class PersistentWindowStateWatcher : System.ComponentModel.Component
	{
		public delegate void WindowStateDelegate(object sender, object key);
		
		private WindowStateDelegate loadStateHandlers;
		public event WindowStateDelegate LoadStateEvent
		{
			// Synchronized add and remove lock on this instance while the handler list changes.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {loadStateHandlers += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {loadStateHandlers -= value;}
		}
		private WindowStateDelegate saveStateHandlers;
		public event WindowStateDelegate SaveStateEvent
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {saveStateHandlers += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {saveStateHandlers -= value;}
		}

		Form             form;
		PersistentWindowState   ws;
		private bool fAllowSaveMinimized = false;
		//-----------------------------------    -----------------------------------
		public PersistentWindowStateWatcher(PersistentWindowState ws, Form f)
		{
			this.ws = ws;
			this.form = f;

			f.Closing+=new CancelEventHandler(OnClosing);
			f.Resize+=new EventHandler(OnResize);
			f.Move+=new EventHandler(OnMove);
			f.Load+=new EventHandler(OnLoad);
		}
		public bool AllowSaveMinimized
		{
			set {fAllowSaveMinimized = value;}
		}
		/// <summary>
		/// Stays false until OnLoad has applied the stored state. Until then every tracking handler
		/// returns without touching ws, and OnClosing raises no save event.
		/// </summary>
		bool isLoaded;
		private void OnResize(object sender, System.EventArgs e)
		{
			if (!isLoaded) {return;}
			// Size is recorded only in the Normal state, so a maximized or minimized window keeps
			// its last restored size for the next start.
			if (this.form.WindowState == FormWindowState.Normal)
				ws.Size = this.form.Size;
		}
		private void OnMove(object sender, System.EventArgs e)
		{
			if (!isLoaded) {return;}
			if (this.form.WindowState == FormWindowState.Normal)
				ws.Position = this.form.Location;
			// The window state is updated only here, on Move, and not on Resize.
			ws.WindowState = this.form.WindowState;
		}
		void OnClosing( object sender, CancelEventArgs e)
		{
			if (!isLoaded) {return;}
			if (this.saveStateHandlers != null)
				this.saveStateHandlers(this, null);
		}
		void OnLoad( object sender, EventArgs e)
		{
			this.form.Location  = ws.Position;
			// Forms with fixed borders keep their designed size; only sizable borders take the
			// saved size.
			if(this.form.FormBorderStyle == FormBorderStyle.Sizable ||
				this.form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
				this.form.Size = ws.Size;
			this.form.WindowState = ws.WindowState;
			// Fires after the state has been applied, with a null key, the same as the save event.
			if (loadStateHandlers != null)
				loadStateHandlers(this, null);
			isLoaded = true;
		}
	}
}
