using System;
using System.Runtime.InteropServices;

using Jalteren.VisiTools.VisiToolsToolbar_Addin;

namespace Jalteren.VisiHelpers.Graphics
{
	/// <summary>
	/// Summary description for identification of and interaction with bitmaps.
	/// </summary>
	internal sealed class ExtractBitmapClass
	{
		/// <summary>
		/// An API call to load a library
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint="LoadLibrary")]
		private static extern IntPtr LoadLibrary (string fileName);

		/// <summary>
		/// An API call to release a library
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint="FreeLibrary")]
		private static extern int FreeLibrary (IntPtr hLibModule);

		/// <summary>
		/// An API call to find a resource
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint="FindResource")]
		public static extern System.IntPtr FindResource (IntPtr hModule, string lpName, IntPtr lpType);

		///<summary>
		/// An API call to load the definition of a resource
		/// </summary>
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern System.IntPtr LoadResource(IntPtr hModule, IntPtr hResInfo);

		public const long IMAGE_BITMAP			= 0L;
		public const long IMAGE_ICON			= 1L;
		public const long IMAGE_CURSOR			= 2L;
		public const long IMAGE_ENHMETAFILE		= 3L;

		public const long LR_DEFAULTCOLOR		= 0x0000;
		public const long LR_MONOCHROME			= 0x0001;
		public const long LR_COLOR				= 0x0002;
		public const long LR_COPYRETURNORG		= 0x0004;
		public const long LR_COPYDELETEORG		= 0x0008;
		public const long LR_LOADFROMFILE		= 0x0010;
		public const long LR_LOADTRANSPARENT	= 0x0020;
		public const long LR_DEFAULTSIZE		= 0x0040;
		public const long LR_VGACOLOR			= 0x0080;
		public const long LR_LOADMAP3DCOLORS	= 0x1000;
		public const long LR_CREATEDIBSECTION	= 0x2000;
		public const long LR_COPYFROMRESOURCE	= 0x4000;
		public const long LR_SHARED				= 0x8000;

		/// <summary>
		/// Declare the LoadImage function
		/// </summary>
		[DllImport("user32.dll")]
		private static extern IntPtr LoadImage(IntPtr Hinstance, string name, long type,
			int width, int height, long load);

		/// <summary>
		/// private constructor so that the object cannot be created.
		/// </summary>
		private ExtractBitmapClass()
		{
		}

		/// <summary>
		/// Function to use the API call to extract the bitmap from the file
		/// </summary>
		/// <param name="filename">the (dll) file to get the Bitmap from</param>
		/// <param name="bitmapResourceName">the name of the bitmap resource in the dll.</param>
		/// <returns>Image</returns>
		public static System.Drawing.Image GetEmbeddedBitmap(string filename, string bitmapResourceName)
		{
			// Stays null if loading fails; the error is reported and not rethrown.
			System.Drawing.Image returnBitmap = null;
			IntPtr hImageLibrary = IntPtr.Zero;

			try
			{
				hImageLibrary = LoadLibrary(filename);
				// LoadLibrary returns zero on failure; this converts it into an exception so it
				// goes through the shared error handler.
				if(hImageLibrary == IntPtr.Zero)
				{
					throw new ApplicationException("LoadLibrary Failed for file: " + filename);
				}

				// FromResource copies the bitmap out of the module, so the library can be freed
				// once it returns.
				returnBitmap = System.Drawing.Bitmap.FromResource(hImageLibrary, bitmapResourceName);
			}
			catch (Exception e)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"), 
					GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), e);
			}
			finally
			{
				// The finally block frees the module on both success and failure, but only when
				// loading succeeded.
				if(hImageLibrary != IntPtr.Zero)
				{
					FreeLibrary(hImageLibrary);
				}
			}

			return returnBitmap;
		}
	}
}
