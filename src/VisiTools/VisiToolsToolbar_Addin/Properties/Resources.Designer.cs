namespace Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties {
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VisiTools.
        /// </summary>
        internal static string caption_MainMenu {
            get { return ResourceManager.GetString("caption_MainMenu", resourceCulture); }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to www.example.com/visitools.
        /// </summary>
        internal static string linklabel_Marketing_Message1 {
            get { return ResourceManager.GetString("linklabel_Marketing_Message1", resourceCulture); }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to www.example.com/visitools/tools.
        /// </summary>
        internal static string linklabel_Marketing_Message2 {
            get { return ResourceManager.GetString("linklabel_Marketing_Message2", resourceCulture); }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}.{1}.{2} ({3}).
        /// </summary>
        internal static string mask_AssemblyVersionInfo {
            get { return ResourceManager.GetString("mask_AssemblyVersionInfo", resourceCulture); }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to About VisiTools....
        /// </summary>
        internal static string menu_ShowAbout_Caption {
            get { return ResourceManager.GetString("menu_ShowAbout_Caption", resourceCulture); }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows the version and the installed components of VisiTools.
        /// </summary>
        internal static string menu_ShowAbout_ToolTip {
            get { return ResourceManager.GetString("menu_ShowAbout_ToolTip", resourceCulture); }
        }
    }
}
