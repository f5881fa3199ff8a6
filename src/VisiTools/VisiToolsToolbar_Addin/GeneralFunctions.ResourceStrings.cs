/*
 * Holds the add-in's static helpers. The private constructor blocks instances, and resource
 * strings are looked up by name in the add-in's own resource set.
 */
using System;
using System.Windows.Forms;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
	/// <summary>
	/// Error handling and resource helpers.
	/// </summary>
	internal sealed partial class GeneralFunctions
	{
		private GeneralFunctions()
		{
		}

		internal static void HandleError(Exception ex)
		{
			if (ex.GetType() == typeof(System.Threading.ThreadAbortException)) return;
		}

		internal static string GetResourceString(string name)
		{
			return Jalteren.Resources.ResourceSingleton.GetString("Jalteren.VisiTools.VisiToolsToolbar_Addin.VisiToolsToolbar_Addin", name);
		}
	}
}
