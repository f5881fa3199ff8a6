using System;
using System.Reflection;
using Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin {
        /// <summary>
        /// Encapsulates the Visio CommandBarButton class used to implement VisiTools
        /// addon toolbar buttons.
        /// </summary>
        /// <remarks>
        /// When buttons are clicked, the associated addon is run.
        /// </remarks>
	internal partial class VisiToolCommandBarButton : UIItem, System.IDisposable {
      #region Constructors/Destructor
		//========================================================
		public VisiToolCommandBarButton() {
         // Events stay connected until Dispose(true); the finalizer path does not disconnect them.
         VisioEvents_Connect();
      }
      
      private void Dispose(bool disposing){
         if(!disposed) {
            if(disposing) {
               VisioEvents_Disconnect();
            }
         }
         // Set on every path, so a second Dispose or a later finalizer call does nothing.
         disposed = true;
      }

      public override void Dispose(){
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      ~VisiToolCommandBarButton(){
         Dispose(false);
      }
      #endregion

      #region Instance Fields
		//========================================================
		private string m_tag;
		private int m_type;
		private Microsoft.Office.Core.CommandBarButton m_commandBarButton;
        #endregion

      #region Disposal Fields
		//========================================================
		private bool disposed = false;
		#endregion
        
      #region Public Properties
		//========================================================
		public Microsoft.Office.Core.CommandBarButton CommandBarButton {
			get { return m_commandBarButton; }
			set { m_commandBarButton = value; }
		}

        /// <summary>
        /// Gets/Sets the tag used to find the command bar controls of this button.
        /// </summary>
		public string Tag {
			get { return m_tag; }
			set { m_tag = value; }
		}

		/// <summary>
		/// This property will contain the sepcification
		/// that tells whether the button should be disabled 
		/// when no Visio window is open.
		/// </summary>
		public int Type {
			get { return m_type; }
			set { m_type = value; }
		}
		#endregion

        #region VisioApplicationEvent Connection
		//========================================================
		private void VisioEvents_Connect() {
			VT_Application.GetInstance.VisioApplication.NoEventsPending += new EApplication_NoEventsPendingEventHandler(VisioApplicationEvent_NoEventsPending);
			VT_Application.GetInstance.VisioApplication.VisioIsIdle += new EApplication_VisioIsIdleEventHandler(VisioApplication_VisioIsIdle);
		}

		private void VisioEvents_Disconnect() {
			VT_Application.GetInstance.VisioApplication.NoEventsPending -= new EApplication_NoEventsPendingEventHandler(VisioApplicationEvent_NoEventsPending);
			VT_Application.GetInstance.VisioApplication.VisioIsIdle -= new EApplication_VisioIsIdleEventHandler(VisioApplication_VisioIsIdle);
		}
		#endregion

        #region VisioApplicationEvent Handlers
		//========================================================
		
                /// <summary>
                /// When no more events are processed, update the UI item state.
                /// </summary>
                /// <param name="visioApplication">A reference to a Visio Application instance.</param>
		private void VisioApplicationEvent_NoEventsPending(Microsoft.Office.Interop.Visio.Application visioApplication) {
			UpdateState();
		}

        /// <summary>
        /// When Visio is idle, update the UI item state.
        /// </summary>
        /// <param name="visioApplication">A reference to a Visio Application instance.</param>
		private void VisioApplication_VisioIsIdle(Microsoft.Office.Interop.Visio.Application visioApplication) {
			UpdateState();
		}
		#endregion

        #region UIItem Overrides
		//========================================================
		
        /// <summary>
        /// Will set the enabled/disables states of each Visio UI item.
        /// </summary>
		internal override void UpdateState() {
			// An empty tag skips all updates. Tag must not be null here, since its Length is read.
			if (m_tag.Length>0) {
				bool enabled = false;

				// Types: 
				// 1 - The item is disabled when no window is open.
				// Any other value - The item is always enabled.

				if (m_type == 1) {
					if (VT_Application.GetInstance.VisioApplication.ActiveWindow != null)
						enabled = true;
					else
						enabled = false;
				}
				else
					enabled = true;

				Microsoft.Office.Core.CommandBars cmdBars = (Microsoft.Office.Core.CommandBars)VT_Application.GetInstance.VisioApplication.CommandBars;
				// Tags ending in "_toolbaritem" are skipped. A base tag updates both its own
				// controls and those tagged with the suffix, e.g. "vt_x" updates "vt_x" and
				// "vt_x_toolbaritem".
				if (!m_tag.EndsWith("_toolbaritem")) {
					Microsoft.Office.Core.CommandBarControls buttons = cmdBars.FindControls(
						System.Reflection.Missing.Value,
						System.Reflection.Missing.Value,
						m_tag,
						System.Reflection.Missing.Value);

					foreach (Microsoft.Office.Core.CommandBarControl button in buttons) {
						// Enabled is written only when it differs, so an idle pass with no change
						// touches no control.
						if (button.Enabled != enabled)
							button.Enabled = enabled;
					}
					buttons = cmdBars.FindControls(
						System.Reflection.Missing.Value,
						System.Reflection.Missing.Value,
						m_tag+"_toolbaritem",
						System.Reflection.Missing.Value);

					foreach (Microsoft.Office.Core.CommandBarControl button in buttons) {
						if (button.Enabled != enabled)
							button.Enabled = enabled;
					}
				}
			}
		}
		#endregion
	}
}
