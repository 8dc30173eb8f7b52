/*
 * Declares native structures laid out sequentially so their fields can be marshalled to and from
 * unmanaged calls in declaration order. Handles and pointers are held as 32-bit ints.
 */
using System;
using System.Runtime.InteropServices;

namespace melsatix.ce {
	[StructLayout(LayoutKind.Sequential)]
	internal struct CHOOSECOLOR {
		public uint       lStructSize;
		public int        hwndOwner;
		/// <summary>
		/// Private fields are never read here but keep later fields at the offsets native code
		/// expects; removing one shifts the layout.
		/// </summary>
		private int       hInstance;
		public int        rgbResult;
		public int        lpCustColors;
		public uint       Flags;
		private int       lCustData;
		private int       lpfnHook;
		private int       lpTemplateName;
		public const uint CC_RGBINIT               = 0x00000001;
		public const uint CC_FULLOPEN              = 0x00000002;
		public const uint CC_PREVENTFULLOPEN       = 0x00000004;
		public const uint CC_ENABLEHOOK            = 0x00000010;
		public const uint CC_ENABLETEMPLATE        = 0x00000020;
		public const uint CC_ENABLETEMPLATEHANDLE  = 0x00000040;
		public const uint CC_SOLIDCOLOR            = 0x00000080;
		public const uint CC_ANYCOLOR              = 0x00000100;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct PROCESS_INFORMATION {
		internal int hProcess;
		internal int hThread;
		private uint dwProcessId;
		private uint dwThreadId;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct SipInfo {
		/// <summary>
		/// Must hold the structure's size before the native call fills the rectangles.
		/// </summary>
		public uint cbSize;
		private uint fdwFlags;
		public System.Drawing.Rectangle rcVisibleDesktop;
		public System.Drawing.Rectangle rcSipRect;
		private uint dwImDataSize;
		private int pvImData;
	}
}
