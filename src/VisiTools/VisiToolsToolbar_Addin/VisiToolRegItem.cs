using System;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
	/// <summary>
	/// This structure was used to contain the initialized data within
	/// the old registry format.
	/// </summary>
	internal struct VisiToolRegItem
	{
		/// <summary>
		/// Description of the registered item
		/// </summary>
		public string Description;

		/// <summary>
		/// Exe String of the registered item;
		/// </summary>
		public string ExeString;

		/// <summary>
		/// Filename of the registered item;
		/// </summary>
		public string FileName;

		/// <summary>
		/// Type of the registered item.
		/// </summary>
		public int Type;

		/// <summary>
		/// Old Toolbar ID of the registered item.
		/// </summary>
		public int OldToolbar;

		/// <summary>
		/// New Toolbar ID of the registered item.
		/// </summary>
		public int NewToolbar;
	}
}
