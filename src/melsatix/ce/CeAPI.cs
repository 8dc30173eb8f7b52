/*
 * Gathers Windows CE native entry points from coredll and commdlg, together with registry root
 * handles and value-type codes, for the other classes in this namespace. GetPInvokeError passes on
 * the last-error value to callers that hold an instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace melsatix.ce
{
	internal class CeAPI {
		// Registry key root handles
		internal const uint HKEY_CLASSES_ROOT=0x80000000;
		internal const uint HKEY_CURRENT_USER=0x80000001;
		internal const uint HKEY_LOCAL_MACHINE=0x80000002;
		internal const uint HKEY_USERS=0x80000003;
		// Registry value types
		const uint REG_NONE=0;
		const uint REG_SZ=1;
		const uint REG_EXPAND_SZ=2;
		/// <summary>
		/// REG_BINARY is internal because CeUtil.Owner passes it as the starting lpType for
		/// RegQueryValueEx, which replaces it with the stored type.
		/// </summary>
		internal const uint REG_BINARY=3;
		const uint REG_DWORD=4;
		const uint REG_DWORD_LITTLE_ENDIAN=4;
		const uint REG_DWORD_BIG_ENDIAN=5;
		const uint REG_LINK=6;
		const uint REG_MULTI_SZ=7;
		const uint REG_RESOURCE_LIST=8;
		const uint REG_FULL_RESOURCE_DESCRIPTOR=9;
		const uint REG_RESOURCE_REQUIREMENTS_LIST=10;


		/// <summary>
		/// CeUtil.showSip passes 1 to show the soft input panel and 0 to hide it.
		/// </summary>
		[DllImport("coredll.dll")]
		internal extern static int SipShowIM( int flag);

		/// <summary>
		/// The caller must set cbSize in the SipInfo before this call; CeUtil.getSipInfo does so.
		/// </summary>
		[DllImport("coredll.dll")]
		internal extern static bool SipGetInfo(ref SipInfo pSipInfo);

		/// <summary>
		/// The process and thread handles come back in pi and have to be closed with CloseHandle
		/// once they are no longer needed.
		/// </summary>
		[DllImport("CoreDll.DLL",SetLastError=true)]
		internal extern static int CreateProcess(
			string imageName,
			string cmdLine,
			IntPtr lpProcessAttributes,
			IntPtr lpThreadAttributes,
			int boolInheritHandles,
			int dwCreationFlags,
			IntPtr lpEnvironment,
			IntPtr lpszCurrentDir,
			byte[] si,
			ref PROCESS_INFORMATION pi);

		[DllImport("CoreDll.dll")]
		internal extern static int GetLastError();

		/// <summary>
		/// Passed to WaitForSingleObject so that the wait blocks until the handle is signalled,
		/// with no timeout.
		/// </summary>
		internal const int INFINITE = -1;
		[DllImport("CoreDll.dll")]
		internal extern static int WaitForSingleObject(int hHandle, int dwMilliseconds);

		[DllImport("CoreDll.dll")]
		internal extern static bool CloseHandle(int hObject);

		[DllImport("Coredll")]
		internal extern static int RegCloseKey(uint hKey);


		[DllImport("Coredll")]
		internal extern static uint KernelIoControl(uint dwIoControlCode, IntPtr lpInBuf ,uint nInBufSize ,byte[] buf ,uint nOutBufSize ,[In, Out]uint lpBytesReturned);

		[DllImport("Coredll")]
		internal extern static int RegCreateKeyEx(
			uint hKey, 
			string lpSubKey,
			uint Reserved,
			string lpClass, 
			uint dwOptions,
			int samDesired,
			IntPtr lpSecurityAttributes,
			ref uint phkResult,
			ref uint lpdwDisposition);

		/// <summary>
		/// Both overloads take lpcbData as a byte count, which is why Owner sizes its char buffer
		/// at half the byte count.
		/// </summary>
		[DllImport("Coredll")]
		internal extern static int RegQueryValueEx(
			uint hKey, 
			string lpValueName,
			int lpReserved,
			ref uint lpType, 
			byte[] lpData,
			ref uint lpcbData);

		[DllImport("Coredll")]
		internal extern static int RegQueryValueEx(
			uint hKey, 
			string lpValueName,
			int lpReserved,
			ref uint lpType, 
			char[] lpData,
			ref uint lpcbData);

		[DllImport("Commdlg")]
		internal extern static bool ChooseColor(ref CHOOSECOLOR lpcc);

		public int GetPInvokeError()
		{
			return GetLastError();
		}
	}

}
