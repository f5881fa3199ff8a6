using System;
using System.Windows.Forms;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
	/// <summary>
	/// Error handling and resource helpers.
	/// </summary>
	internal sealed class GeneralFunctions
	{
		private GeneralFunctions()
		{
		}

		internal static void HandleError(Exception ex)
		{
			// Thread aborts are never reported, and this overload does nothing else.
			if (ex.GetType() == typeof(System.Threading.ThreadAbortException)) return;
		}

		internal static void HandleError(string caption, string userMessage, Exception ex)
		{
			if (ex.GetType() == typeof(System.Threading.ThreadAbortException)) return;
			// A modal dialog shows the full exception text, and the caller continues once it
			// closes.
			using (ExceptionForm exceptionForm = new ExceptionForm(false,
																				   caption,
																				   userMessage,
																				   ex.ToString()))
			{
				exceptionForm.ShowDialog();
			}
		}


		internal static string GetResourceString(string name)
		{
			return Jalteren.Resources.ResourceSingleton.GetString("Jalteren.VisiTools.VisiToolsToolbar_Addin.VisiToolsToolbar_Addin", name);
		}
	}
}
