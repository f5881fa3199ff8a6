using System;
using System.Runtime.InteropServices;

using Jalteren.VisiTools.VisiToolsToolbar_Addin;

namespace Jalteren.VisiHelpers.Graphics
{
	/// <summary>
	/// Summary description for identification of and interaction with icons.
	/// </summary>
	internal sealed class ExtractIconClass
	{
		/// <summary>
		/// An API call to get instance handler
		/// </summary>
		[DllImport("Kernel32.dll", EntryPoint="GetModuleHandle")]
		private static extern IntPtr GetModuleHandle(string lpModuleName);

		/// <summary>
		/// An API call to extract icon from file
		/// </summary>
		[DllImport("Shell32.dll", EntryPoint="ExtractIcon")]
		private static extern IntPtr ExtractIcon(IntPtr hInst, string FileName, int nIconIndex);

		/// <summary>
		/// An API call to destroy an icon
		/// </summary>
		[DllImport("User32.dll", EntryPoint="DestroyIcon")]
		private static extern int DestroyIcon(IntPtr hIcon);

		/// <summary>
		/// An API call to extract icon-resources from file
		/// </summary>
		[DllImport("Shell32.dll", EntryPoint="ExtractIconEx")]
		private static extern IntPtr ExtractIconEx(string FileName, int nIconIndex, IntPtr[] lgIcon, IntPtr[] smIcon, int nIcons);

		/// <summary>
		/// Taking the FileName, and UINT type, SHFILEINFO structure
		/// </summary>
		[DllImport("Shell32.dll", EntryPoint="SHGetFileInfo")]
		private static extern int SHGetFileInfo(string pszPath, uint dwFileAttributes, out SHFILEINFO psfi, uint cbfileInfo, SHGFI uFlags);

		/// <summary>
		/// private constructor so that the object cannot be created.
		/// </summary>
		private ExtractIconClass(){  }

		/// <summary>
		/// Function to use the API call to extract the icon from the file
		/// </summary>
		/// <param name="fileName">the (icon) file to get the Icon from</param>
		/// <param name="iconIndex">which Icon to take.</param>
		/// <returns>Icon</returns>
		public static System.Drawing.Icon GetEmbeddedIcon(string fileName, int iconIndex)
		{
			// Stays null when extraction throws, so callers must handle a null icon.
			System.Drawing.Icon returnIcon = null;
			// Single-element arrays because only one icon is requested; each receives one handle.
			IntPtr[] largeIcon = new IntPtr[1];
			IntPtr[] smallIcon = new IntPtr[1];
			IntPtr hIcon;

			try
			{
				// The native signature takes the large-icon array before the small one, so passing
				// smallIcon first means largeIcon here ends up holding the small icon handle.
				ExtractIconEx(fileName, iconIndex,smallIcon ,largeIcon , 1);
				// Zero in this slot means no icon was extracted for this index.
				hIcon = largeIcon[0];
				// FromHandle wraps the native handle without taking ownership, so the returned
				// Icon is a copy that owns its own handle, and the extracted one is destroyed.
				returnIcon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon).Clone();
				DestroyIcon(hIcon);
			}
			catch (Exception e)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"), 
					GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), e);
			}
			
			return returnIcon;
		}

		/// <summary>
		/// Function to use the API call to extract the icon from the file.
		/// This function returns the icon as defined in the Windows operating system.
		/// </summary>
		/// <param name="strPath">The path note of the file from which to take the icon.</param>
		/// <param name="bSmall">Boolean value to select which icon size to take.
		/// True = small, False = large.
		/// </param>
		/// <returns>Icon</returns>
		public static System.Drawing.Icon GetAssociatedIcon(string strPath, bool bSmall)
		{
			// The bool argument only selects the field-initialising constructor; its value is not
			// used.
			SHFILEINFO sfi =  new SHFILEINFO(true);
			// The size passed must match the marshalled layout of SHFILEINFO, so changing its
			// fields changes this value.
			int cbFileInfo =  Marshal.SizeOf(sfi); 
			SHGFI flags;

			if (bSmall)
			{
				// UseFileAttributes makes the shell go by the path and attribute value alone, so
				// the file need not exist.
				flags = SHGFI.Icon | SHGFI.SmallIcon | SHGFI.UseFileAttributes; 
			}
			else
			{
				flags = SHGFI.Icon | SHGFI.LargeIcon | SHGFI.UseFileAttributes;
			}
			// 256 is passed as the file attribute value that UseFileAttributes makes the shell
			// use; the return value is ignored, so a failed call leaves hIcon zero.
			SHGetFileInfo(strPath, 256, out sfi, (uint)cbFileInfo, flags);             
			// The returned Icon is a copy that owns its handle; the shell-allocated one is destroyed.
			System.Drawing.Icon icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(sfi.hIcon).Clone();
			DestroyIcon(sfi.hIcon);
			return icon;
		}

		/// <summary>
		/// Function to use the API call to extract a general icon from the Shell32.dll resource library.
		/// This function returns the icon as defined in the Shell32.dll resource dictionary.
		/// </summary>
		/// <param name="icNo">The Icon resource ID to return.</param>
		/// <returns>Icon</returns>
		public static System.Drawing.Icon GetSysIcon(int icNo)
		{
			System.Drawing.Icon icon;
			IntPtr ptr;

			// An empty module name is passed to GetModuleHandle, and its handle becomes the
			// instance argument of ExtractIcon.
			ptr = ExtractIcon(GetModuleHandle(String.Empty), "Shell32.dll", icNo);
			// A zero handle here means no icon exists at that index.
			icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(ptr).Clone();
			DestroyIcon(ptr);
			return icon;
		}

		//******* Private API Constants, Enums and modified Structures ********//
		private struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			/// <summary>
			/// Fixed ANSI buffers inside the struct, as the native struct holds them (MAX_PATH and
			/// 80 characters), which matches the ANSI entry point used by default.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)] 
			public string szTypeName;
			public SHFILEINFO(bool b)
			{
				hIcon = System.IntPtr.Zero;
				iIcon = 0;
				dwAttributes = 0;
				szDisplayName = "";
				szTypeName = "";
			}
		}
		/// <summary>
		/// LargeIcon is zero, so it adds nothing when combined; leaving out SmallIcon is what
		/// selects the large size.
		/// </summary>
		private enum SHGFI : int
		{
			/// <summary>get icon</summary>
			Icon              = 0x000000100,     
			/// <summary>get display name</summary>
			DisplayName       = 0x000000200,     
			/// <summary>get type name</summary>
			Typename          = 0x000000400,     
			/// <summary>get system icon index</summary>
			SysIconIndex      = 0x000004000,     
			/// <summary> use passed dwFileAttribute</summary>
			UseFileAttributes = 0x000000010,     
			/// <summary> get large icon</summary>
			LargeIcon         = 0x000000000,		
			/// <summary> the small icon</summary>
			SmallIcon         = 0x000000001,
		}
	}
}
