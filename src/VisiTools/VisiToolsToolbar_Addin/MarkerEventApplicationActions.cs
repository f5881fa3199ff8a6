namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
	/// <summary>
	/// Summary description for MarkerEventApplicationActions.
	/// </summary>
	internal sealed class MarkerEventApplicationActions
	{
		/// <summary>
		/// Call the methods to show the About forms.  This marker essentially
		/// distinguishes between the About all VisiJars and Specific About Form.
		/// </summary>
		internal const string ShowAbout	= "VT_ShowAbout";

		/// <summary>
		/// Tells the system to update the user interface
		/// </summary>
		internal const string UpdateUI = "VT_UpdateUI";

		/// <summary>
		/// Private constructor to prevent instantiating an instance of this class.
		/// </summary>
		private MarkerEventApplicationActions()
		{
		}
	}
}
