// Stand-in for OLE's stdole type library, which cannot be had here.
namespace stdole
{
	/// <summary>An OLE picture: the type of a command bar button's Picture and Mask.</summary>
	public interface IPictureDisp
	{
	}
}
