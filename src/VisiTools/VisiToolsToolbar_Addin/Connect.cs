using System;
using System.Runtime.InteropServices;
using Extensibility;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
    /// <summary>
    /// The object for implementing an Add-in (creation of toolbars).
    /// </summary>
    /// <remarks>
    /// This class uses COM interop to connect with Visio and creates specific classes 
    /// to perform the required operations. All of the basic operations required by any 
    /// Add-in are performed by the Addin class. Therefore, the majority of the functionality 
    /// for this Add-in is in VT_Application.cs and the GeneralFunctions.cs.
    /// </remarks>
    [GuidAttribute("55F62AFE-FFFB-44AF-BBD9-CA436E72069A"), ProgId("VisiToolsToolbar_Addin.Connect")]
    [CLSCompliant(false)]
    public class Connect : IDisposable, IDTExtensibility2
	{ 

		//Create application specific objects.
		private Microsoft.Office.Interop.Visio.Application m_visioApplication;
		private Object m_addInInstance;
		private VT_Application m_visiToolsToolbarAddinApplication;

		/// <summary>
		/// The constructor.
		/// </summary>
        public Connect()
		{
		}

        private bool disposed;

        void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Managed references are touched only on an explicit Dispose. When the finalizer
                // runs, the objects they point to may already have been collected.
                if (disposing)
                {
                    if (m_visiToolsToolbarAddinApplication != null)
                    {
                        // The helper is disposed and its field cleared before the host references
                        // are dropped, so a repeated unload cannot dispose it twice.
                        this.m_visiToolsToolbarAddinApplication.Dispose();
                        this.m_visiToolsToolbarAddinApplication = null;
                    }

                    if (m_addInInstance != null)
                    {
                        this.m_addInInstance = null;
                    }

                    if(m_visioApplication != null) 
                    {
                        this.m_visioApplication = null;
                    }
                }
            }
            // The flag is set even when disposing is false, so after the first call every later
            // Dispose, including one from the finalizer, does nothing.
            this.disposed = true;
        }

        public void Dispose()
        {
            Dispose(true); 
            // After an explicit Dispose the finalizer has nothing left to do, so it is taken off
            // the finalization queue.
            GC.SuppressFinalize(this);
        }

		/// <summary>
		/// The destructor.
		/// </summary>
		~Connect() 
		{
            // Passing false keeps the finalizer away from managed fields. It only marks the object
            // as disposed.
            Dispose(false);
		}

		/// <summary>
		/// Implementation of IDTExtensibility2.OnAddInsUpdate.
		/// </summary>
		/// <remarks>
		/// Executed when one or more COM add-ins are loaded or unloaded, or load behavior is changed.
		/// </remarks>
		/// <param name="custom">
		/// var args: Contains a parameter array.
		/// </param>
        public void OnAddInsUpdate(ref Array custom)
		{
		}

		/// <summary>
		/// Implementation of IDTExtensibility2.OnBeginShutdown.
		/// </summary>
		/// <remarks>
		/// Executed when the host application begins to shut down.
		/// </remarks>
		/// <param name="custom">
		/// var args: Contains a parameter array.
		/// </param>
        public void OnBeginShutdown(ref Array custom)
		{
		}

        /// <summary>
        /// Implementation of IDTExtensibility2.OnConnection.
        /// </summary>
        /// <remarks>
        /// Notification that the add-in has been loaded.
        /// </remarks>
        /// <param name="application">A reference to the Visio Application.</param>
        /// <param name="connectMode">Describes how the add-in is being
        /// loaded. Important for optimal performance: avoid any unnecessary processing if loading the add-in.</param>
        /// <param name="addInInst">Add-in instance. Two instances of a single add-in running are different instances.</param>
        /// <param name="custom">var args: Contains a parameter array.</param>
        /// <seealso cref="VT_Application"/>
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
		{
            // Errors are reported with localized text instead of being thrown to the host. If the
            // cast or Create fails, EnableVisualStyles is skipped, and any fields assigned before
            // the failure stay set.
            try
			{
				//All of the initialization code for this Add-in is in VT_APplication.cs.
                this.m_visioApplication = (Microsoft.Office.Interop.Visio.Application)application;
				this.m_addInInstance = addInInst;
				this.m_visiToolsToolbarAddinApplication = VT_Application.Create(this.m_visioApplication);

				// Enable the ability of the application to draw on themes and use visual styles. 
				// This is just to connect the caption style to suppport XP controls.
				System.Windows.Forms.Application.EnableVisualStyles();
			}
			catch (Exception exp)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption")
											,GeneralFunctions.GetResourceString("visiTools_ExceptionDescription")
											,exp);
			}
		}

        /// <summary>
        /// Implementation of IDTExtensibility2.OnDisconnect.
        /// </summary>
        /// <remarks>
        /// Notification that the add-in is being unloaded.
        /// </remarks>
        /// <param name="disconnectMode">Describes how the add-in is being unloaded.</param>
        /// <param name="custom">var args: Contains a parameter array.</param>
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
		{
			try
			{
                // Unloading goes through the same Dispose path as the finalizer. Because of the
                // disposed flag, a second disconnection releases nothing.
                this.Dispose();
            }
			catch (Exception exp)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption")
											, GeneralFunctions.GetResourceString("visiTools_ExceptionDescription")
											, exp);			
			}
		}

		/// <summary>
		/// Implementation of the IDTExtensibility2.OnStartupComplete.
		/// </summary>
		/// <remarks>
		/// Notification that Visio has been completely loaded.
		/// </remarks>
		/// <param name="custom">
		/// var args: Contains a parameter array.
		/// </param>
		public void OnStartupComplete(ref Array custom)
		{
		}
	}
}
