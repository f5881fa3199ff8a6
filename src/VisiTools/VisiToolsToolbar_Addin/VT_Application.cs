using System;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;   // For Trace
using Jalteren.Resources;
using Microsoft.Win32;

using Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin 
{
    /// <summary>
    /// Wraps the Visio application required by the VisiTools addon to initialize the UI and handle Module Events.
    /// </summary>
    internal partial class VT_Application : System.IDisposable {
        #region Private/Protected Variables
        //========================================================
        private static VT_Application m_SingletonObject;
        private Microsoft.Office.Interop.Visio.Application m_visioApplication;
        private VisiToolsToolbar_UI m_visiToolsUI = null;

        private UIBuilder m_uiBuilder = null;
        #endregion

        #region Disposal Fields
        //========================================================
        private bool disposed = false;
        #endregion

        #region Constructor
        //========================================================
        private VT_Application(Microsoft.Office.Interop.Visio.Application visioApplication){
            // The singleton and the application must be set before InitializeClass, because it
            // reads GetInstance.VisioApplication; moving either later would make that read fail.
            m_SingletonObject = this;
            m_visioApplication = visioApplication;
            InitializeClass(visioApplication);
        }
        #endregion

        #region Dispose/Destructor
        //========================================================
        private void Dispose(bool disposing){
            // Events are disconnected first, so no handler fires while the UI object is torn down.
            if(!disposed) {
                if(disposing) {
                    VisioEvents_Disconnect();
                    if(m_visiToolsUI != null) {
                        m_visiToolsUI.Dispose();
                        m_visiToolsUI = null;
                    }
                    if(m_uiBuilder != null) {
                        m_uiBuilder.Dispose();
                        m_uiBuilder = null;
                    }
                    m_visioApplication = null;
                }
            }
            disposed = true;
        }

        public void Dispose(){
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~VT_Application(){
            Dispose(false);
        }
        #endregion

        #region Consumer Properties
        //========================================================
        
        /// <summary>
        /// Returns the single VT_Application instance.
        /// </summary>
        internal static VT_Application GetInstance {
            // Null until a Create call with a non-null application; each later construction
            // replaces it.
            get { return m_SingletonObject; }
        }
        #endregion

        #region Public Static Methods
        //========================================================
        /// <summary>
        /// Return an instance of a VT_Application.
        /// Initializes the icons and windows used by the application and connects events.
        /// </summary>
        /// <param name="visioApplication">A reference to a Visio Application instance.</param>
        public static VT_Application Create(Microsoft.Office.Interop.Visio.Application visioApplication){
            VT_Application returnObject = null;

            // Catch unhandled exceptions that we missed and throw up a dialog.
            // This should always be the last resort.
            try{
                // A null application returns null without connecting events or building any UI.
                if(visioApplication == null)
                    return(null);
                returnObject = new VT_Application(visioApplication);
            }catch(System.Exception e) {
                GeneralFunctions.HandleError(
                    GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
                    GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"),
                    e);
            }

            return(returnObject);
        }
        #endregion

        #region Protected and Private Methods
        //========================================================

        /// <summary>
        /// Initializes the class.  Events are connected and the UI is built.
        /// </summary>
        /// <param name="visioApplication">A Visio Application instance.</param>
        private void InitializeClass(Microsoft.Office.Interop.Visio.Application visioApplication){
            // Errors are handled here, so construction still finishes when building the UI fails,
            // and Create gets a partly initialized object.
            try{
                // Connect to type library events raised by the Visio Application
                VisioEvents_Connect();

                // If events are not enabled, VisiTools UI items will not function correctly.
                if (!Convert.ToBoolean(GetInstance.VisioApplication.EventsEnabled))
                {
                    DialogResult result = MessageBox.Show("Events are currently disabled.  VisiTools requires Events to be enabled for proper operation.  Would you like to enable Events?", GeneralFunctions.GetResourceString("visiTools_ToolbarCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    // EventsEnabled is an integer flag; Convert.ToInt16(true) writes 1. If the
                    // user declines, events stay off and item states do not follow window changes.
                    if (result == DialogResult.Yes)
                        GetInstance.VisioApplication.EventsEnabled = Convert.ToInt16(true);
                }

                // Build the UI and force an update
                m_uiBuilder = new UIBuilder(m_visioApplication);
                // BuildUI must run before ForceUIUpdate so that the items exist when their state
                // is set.
                m_uiBuilder.BuildUI();
                m_uiBuilder.ForceUIUpdate();
            }catch(System.Exception e){
                GeneralFunctions.HandleError(
                    GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
                    GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"),
                    e);
            }
        }
        #endregion

        #region Consumer Properties
        //========================================================
        /// <summary>
        /// Exposes the internal Visio Application member.
        /// </summary>
        public Microsoft.Office.Interop.Visio.Application VisioApplication { get { return m_visioApplication; } }

        /// <summary>
        /// Gets the identifier of the application.
        /// </summary>
        internal string ApplicationID { get { return "visitools"; } }
        #endregion

        #region VisioApplicationEvent Connection
        //========================================================
        /// <summary>
        /// Joins the event handlers to the application's events.
        /// </summary>
        private void VisioEvents_Connect(){
            m_visioApplication.MarkerEvent += new EApplication_MarkerEventEventHandler(VisioApplicationEvent_MarkerEvent);
        }

        /// <summary>
        /// Takes the event handlers off the application's events.
        /// </summary>
        private void VisioEvents_Disconnect(){
            m_visioApplication.MarkerEvent -= new EApplication_MarkerEventEventHandler(VisioApplicationEvent_MarkerEvent);
        }
        #endregion

        #region VisioApplicationEvent Handlers
        //========================================================

        /// <summary>
        /// Builds the VisiTools UI when the BuildVisiToolsUI marker event is raised.
        /// </summary>
        private void VisioApplicationEvent_MarkerEvent(Microsoft.Office.Interop.Visio.Application visioApplication, int sequenceNum, string contextString) 
        {
            switch (contextString)
            {
                // Only this exact context string acts. Each such event builds a new UI object and
                // replaces the reference held in m_visiToolsUI.
                case "BuildVisiToolsUI":
                    m_visiToolsUI = new VisiToolsToolbar_UI();
                    m_visiToolsUI.BuildVisiToolsUI();
                    m_visiToolsUI.ForceUIUpdate();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// CommandBarButton_Click method parses the button's Parameter and performs the requested action.
        /// </summary>
        /// <param name="button">The Visio CommandBarButton that was clicked.</param>
        /// <param name="CancelDefault">Not used.</param>
        internal void CommandBarButton_Click(Microsoft.Office.Core.CommandBarButton button, ref bool CancelDefault)
        {
            Trace.WriteLine("Application::CommandBarButton_Click");

            // For convenience, alias the Parameter associated with the button.
            string parameters = button.Parameter;

            // Both stay empty when the parameter has no matching key. An empty action is passed on
            // and then ignored by RunVisiTool.
            string app = string.Empty;
            string action = string.Empty;

            // Remove the leading slash
            if(parameters.StartsWith("/"))
                parameters = parameters.Substring(1, parameters.Length - 1);

            // Break the Parameter string into a string-array so each individual setting may be examined.
            string[] tokens = parameters.Split(new char[] {'/'});

            // Fix up the tokens removing leading/trailing spaces and adding leader slash.
            for (int i = 0; i < tokens.Length; i++) {
                // The slash is put back so the StartsWith tests match, and spaces are trimmed:
                // "/app=X/ action=Y " gives "/app=X" and "/action=Y".
                tokens[i] = "/" + tokens[i].Trim();
            }

            // When a key appears twice, the last value wins. app is only traced; only action
            // decides what runs.
            foreach(string token in tokens) {
                // Is this the construct's name?
                if(token.StartsWith("/app=")) {
                    app = token.Replace("/app=", string.Empty);
                }
                // Is this the load type?
                if(token.StartsWith("/action=")) {
                    action = token.Replace("/action=", string.Empty);
                }
            }

            Trace.WriteLine("App=" + app);
            Trace.WriteLine("Action=" + action);

            PerformAction(action);
        }

        /// <summary>
        /// Executes the specified VisiTools addon.
        /// </summary>
        /// <param name="action">The name of the VisiTools addon</param>
        private void PerformAction(string action) {

            // "VT_ShowAbout" is handled here; every other name goes to RunVisiTool as an addon
            // name.
            switch(action) {
                case MarkerEventApplicationActions.ShowAbout:
                    OnMarkerActionShowAbout();
                    break;
                default:
                    RunVisiTool(action);
                    break;
            }
        }

        /// <summary>
        /// Displays the About dialog.
        /// </summary>
        private void OnMarkerActionShowAbout()
        {
            // A new modal form is created for each request and disposed when it closes, so the
            // component list is read afresh each time.
            using (AboutForm visiToolsAboutForm = new AboutForm())
            {
                visiToolsAboutForm.ShowDialog();
            }
        }

        /// <summary>
        /// Gets the specified VisiTools addon and attempts to run it.
        /// </summary>
        /// <param name="addonName">The name of the VisiTools addon.</param>
        private void RunVisiTool(string addonName)
        {
            if (addonName.Length > 0)
            {
                // The lookup throws for a name that is not loaded; like a failed Run, that is ignored.
                Microsoft.Office.Interop.Visio.Addon targetAddon = null;
                try
                {
                    targetAddon = GetInstance.VisioApplication.Addons[addonName];
                }
                catch (System.Exception) { }
                if (targetAddon != null)
                {
                    try
                    {
                        targetAddon.Run(string.Empty);
                    }
                    catch (System.Exception)
                    {
                        // Since addons can be removed by 3rd parties, failures to run them are ignored.
                    }
                }
            }
        }
    }
}
