/*
 * Wraps Windows CE calls for the soft input panel, special folder paths and a device identity
 * string. DeviceId tries three sources in order: a kernel I/O control query, then an asset data
 * file that is first generated by running a helper program if it is absent, then the owner name
 * from the registry. A null from one source moves on to the next.
 */
namespace melsatix.ce {
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;

using melsatix;

public class CeUtil
{

	public enum SpecialFolderEnum {
		DESKTOP=0,
		PROGRAMS=2,
		PERSONAL=5,
		FAVORITES_GRYPHON=6,
		STARTUP=7,
		STARTMENU=11,
		FONTS=20,
		FAVORITES=22
	}

	[DllImport("coredll.dll", SetLastError=true, CharSet=CharSet.Unicode)]
	private extern static bool SHGetSpecialFolderPath(int hwndOwner, string lpszPath, SpecialFolderEnum nFolder, bool fCreate);
	[DllImport("Coredll")]
	public extern static int GetForegroundWindow();
	[DllImport("Coredll")]
	public extern static bool SetForegroundWindow(int hWnd);

	public static void showSip(bool fShow) {
		CeAPI.SipShowIM( fShow?1:0);
	}

	/// <summary>
	/// cbSize must hold the struct size before SipGetInfo runs; the result of SipGetInfo is not
	/// checked.
	/// </summary>
	static SipInfo getSipInfo() {
		SipInfo si=new SipInfo();
		si.cbSize=(uint)Marshal.SizeOf(typeof(SipInfo));
		CeAPI.SipGetInfo(ref si);
		return si;
	}
	public static Rectangle getSipRect() {
		return getSipInfo().rcSipRect;
	}

	
	#region Device ID
	static string getID2002() {

		uint BUFFER_SIZE=256;
		uint dwBytesReturned=0;

		byte[] outBuffer = new byte[BUFFER_SIZE];
		outBuffer[0]=0;
		outBuffer[1]=1;
		try {
			uint returnValue = CeAPI.KernelIoControl(0x01010054, System.IntPtr.Zero, 0, outBuffer, BUFFER_SIZE, dwBytesReturned);
            
			if(returnValue==0)
				return null;

			// The offsets at bytes 4 and 12 and the size at byte 16 locate the fields inside
			// outBuffer. Any index past its end throws, and the catch then returns null.
			int manufacturerOffset=BitConverter.ToInt32(outBuffer,4);
			int serialNumberOffset=BitConverter.ToInt32(outBuffer,12);
			int serialNumberSize=BitConverter.ToInt32(outBuffer,16);
			
			System.Text.StringBuilder st=new System.Text.StringBuilder();
			// Formats the 10 bytes at the first offset as 8-4-4-4 hex digits, then appends each
			// serial byte as two hex digits.
			st.Append(string.Format("{0:X8}-{1:X4}-{2:X4}-{3:X4}-",
				BitConverter.ToInt32(outBuffer,manufacturerOffset),
				BitConverter.ToInt16(outBuffer,manufacturerOffset+4),
				BitConverter.ToInt16(outBuffer,manufacturerOffset+6),
				BitConverter.ToInt16(outBuffer,manufacturerOffset+8)
				));
			for(int i=serialNumberOffset; i<serialNumberOffset+serialNumberSize; i++)	{
				st.Append(string.Format("{0:X2}",outBuffer[i]));
			}
			return st.ToString();

		}
		catch (Exception) {

			return null;

		}
	}

	static string getIDCompaq() {
		FileStream fs=null;
		try {
			// If the file is missing, a helper program is started and awaited without a timeout,
			// so the file exists before it is opened.
			if (!File.Exists("\\Windows\\cpqAssetData.dat")) {
				PROCESS_INFORMATION pid=new PROCESS_INFORMATION();
				byte[] si=new byte[128];
				CeAPI.CreateProcess("\\Windows\\CreateAssetFile.exe",null,IntPtr.Zero,IntPtr.Zero,0,0,IntPtr.Zero,IntPtr.Zero,null,ref pid);
				CeAPI.WaitForSingleObject(pid.hProcess, CeAPI.INFINITE);
				CeAPI.CloseHandle(pid.hThread);
				CeAPI.CloseHandle(pid.hProcess);
			}
			fs=new FileStream("\\Windows\\cpqAssetData.dat",FileMode.Open);
			byte[] buffer=new byte[5216];
			fs.Read(buffer,0,buffer.GetUpperBound(0));
			string str= System.Text.Encoding.Unicode.GetString(buffer,10,24);
			return str;
		}catch (Exception) {
			return null;
		}finally{
			if (fs!=null) fs.Close();
			fs=null;
		}
	}

	public static string Owner {
		get {
			try {
				uint lpdw=uint.MinValue;
				uint retKey=0;
				int cdRetVal= CeAPI.RegCreateKeyEx(CeAPI.HKEY_CURRENT_USER,@"\ControlPanel\Owner",(uint)0,null,0,0,IntPtr.Zero,ref retKey,ref lpdw);
				if(cdRetVal != 0)
					return "Unknown Owner";
				uint dataType=CeAPI.REG_BINARY;
				// cbbuff is a byte count of 768, so the char buffer gets 384 elements.
				uint cbbuff=384 * sizeof(char);
				char[] packageName=new char[cbbuff/2];
			
				cdRetVal=CeAPI.RegQueryValueEx( retKey, "Owner", 0, ref dataType, packageName, ref cbbuff);
				CeAPI.RegCloseKey(retKey);
				if(cdRetVal != 0)
					return "Unknown Owner";
				// The text is cut at the first NUL. A failed key open, a failed query or any
				// exception yields Unknown Owner.
				string str=new String(packageName);
				int len=str.IndexOf((char)0);
				return str.Substring(0,len);
			} catch (Exception) {
				return "Unknown Owner";
			}
		}
	}
	public static string DeviceId {
		get {
			string id=getID2002();
			if (id!=null) return id;
			id=getIDCompaq();
			if (id!=null) return id;

			return Owner;


		}
	}
	#endregion

	public static string getSpecialFolderPath( SpecialFolderEnum nCSIDL) {
		// Fills a buffer of 1000 spaces for the native call to write into. The result is cut at
		// the first NUL, and left as it is when there is no NUL or the NUL sits at index 0.
		string		str		= new string(' ', 1000);
		SHGetSpecialFolderPath( 0, str, nCSIDL, true );
		int ind=str.IndexOf((char)0);
		if (ind>0) {
			str=str.Substring(0,ind);
		}
		return str;
	}

	public static string WindowsFolderPath {
		get {
			// Drops the last component of the Fonts folder path, so \Windows\Fonts gives \Windows;
			// a path without a backslash gives the root.
			string fontPath=getSpecialFolderPath(SpecialFolderEnum.FONTS);
			int ind= fontPath.LastIndexOf('\\');
			if (ind<0) return "\\";
			return fontPath.Substring(0,ind);
		}
	}

	/// <summary>
	/// Draws from a window of width diff that starts at v-diff/2, with the bottom clamped to 0 and
	/// the top capped at 255. It redraws until the value differs from v by at least diff/3. For
	/// example, v=100 and diff=60 give the window 70..130 and a result at least 20 away from 100.
	/// </summary>
	static int randomNear(int v, int diff, Random rand) {
		int min=v-diff/2;
		if (min<0) min=0;
		int max=min+diff;
		if (max>255) max=255;
		int ret=v;
		while (Math.Abs(ret-v)<diff/3) {
			ret=rand.Next(max-min+1)+min;
		}
		return ret;
	}
	/// <summary>
	/// Applies randomNear to each of the low three bytes and repacks them; the top byte ends up
	/// zero.
	/// </summary>
	static int randomRGB(int val,int diff,Random rand) {
		return (randomNear(val&0xFF,diff,rand))
			|(randomNear((val>>8)&0xFF,diff,rand))<<8
			|(randomNear((val>>16)&0xFF,diff,rand))<<16;
	}
	static int[] customColors;

    public CeUtil()
    {
    }
}
}
