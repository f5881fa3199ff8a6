using System.Drawing;
using System.Windows.Forms;

namespace Jalteren.VisiHelpers.Graphics
{
	/// <summary>
	/// Turns an Image into the OLE picture that a command bar button takes as its face or mask.
	/// </summary>
	/// <remarks>
	/// AxHost holds the protected conversion, so this small subclass exposes it.
	/// </remarks>
	internal sealed class ImageToPictureConverter : AxHost
	{
		/// <summary>
		/// private constructor so that the object cannot be created.
		/// </summary>
		private ImageToPictureConverter() : base(string.Empty)
		{
		}

		/// <summary>
		/// Converts an image to an OLE picture.
		/// </summary>
		/// <param name="image">The image to convert.</param>
		/// <returns>The picture</returns>
		public static stdole.IPictureDisp Convert(Image image)
		{
			return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
		}
	}
}
