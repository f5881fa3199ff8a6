using Microsoft.Office.Interop.Visio;
using System;
using System.Collections;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin {
        /// <summary>
        /// Encapsulates the Visio MenuItem class used to implement VisiTools
        /// addon menu items.
        /// </summary>
        /// <remarks>
        /// When a menu item is clicked the associated addon is run.
        /// </remarks>
	internal partial class UIObjectMenuItem : UIItem {
      #region Constructor/Destructor
		//========================================================
		public UIObjectMenuItem(VisiToolRegItem visiToolRegItem, MenuSet visioMenuSet, Microsoft.Office.Interop.Visio.Menu visioParentMenu, MenuItem visioMenuItem) {
         // Only the set id, the parent caption and the addon name are kept, and the live menu item
         // is found again by these on every update.
         m_menuSetId = visioMenuSet.SetID;
         m_parentMenuCaption = visioParentMenu.Caption;
         m_addonName = visioMenuItem.AddOnName;

			// Copied once here; later changes come only through the Type setter.
			m_type = visiToolRegItem.Type;

			VisioEvents_Connect();
		}

      private void Dispose(bool disposing){
         if(!disposed) {
            if(disposing) {
               VisioEvents_Disconnect();
            }
         }
         disposed = true;
      }

      public override void Dispose(){
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      ~UIObjectMenuItem(){
         Dispose(false);
      }
      #endregion
      #region Instance Fields
		//========================================================
		private int m_menuSetId;
		private string m_parentMenuCaption;
		private string m_addonName;
		private int m_type;
		#endregion
      #region Disposal Fields
		//========================================================
		private bool disposed = false;
		#endregion
      #region Public Properties
		//========================================================

         /// <summary>
         /// VisioMenuItems returns an array list of Visio MenuItem instances
         /// matching each document.  Used to update the state of the Visio UI
         /// item according to context
         /// </summary>
		internal ArrayList VisioMenuItems {
			get {
				ArrayList foundMenuItems = new ArrayList();
				ArrayList documentMenus = new ArrayList();

				// Application-level custom menus come first, then those of each document that has
				// its own. Documents without custom menus add nothing.
				documentMenus.Add(VT_Application.GetInstance.VisioApplication.CustomMenus);

				foreach(Document visioDocument in VT_Application.GetInstance.VisioApplication.Documents) {
					if(visioDocument.CustomMenus != null) {
						documentMenus.Add(visioDocument.CustomMenus);
					}
				}

            foreach(Visio.UIObject documentMenu in documentMenus) {
               MenuSet visioMenuSet = documentMenu.MenuSets.get_ItemAtID(m_menuSetId);

               Visio.Menu visioParentMenu = null;

               for (int i = 0; i < visioMenuSet.Menus.Count; i++) {
                  Visio.Menu thisVisioMenu = visioMenuSet.Menus[i];
                  // The parent menu is matched by caption and the first match wins, so a changed
                  // caption means the item is no longer found.
                  if(thisVisioMenu.Caption == m_parentMenuCaption) {
                     visioParentMenu = thisVisioMenu;
                     break;
                  }
               }
               
               // A menu set without the parent menu adds no entry.
               if(visioParentMenu == null)
                  continue;
               
               Visio.MenuItem visioMenuItem = null;
               Visio.MenuItems visioMenuItems = visioParentMenu.MenuItems;

               for (int i = 0; i < visioMenuItems.Count; i++) {
                  Visio.MenuItem thisVisioMenuItem = visioParentMenu.MenuItems[i];
                  if(thisVisioMenuItem != null && thisVisioMenuItem.AddOnName == m_addonName) {
                     visioMenuItem = thisVisioMenuItem;
                     break;
                  }
               }
					// When the parent exists but no item carries the addon name, no entry is added.
					if(visioMenuItem != null)
						foundMenuItems.Add(visioMenuItem);
				}
				return foundMenuItems;
			}
		}

		/// <summary>
		/// This property will contain the sepcification
		/// that tells whether the menu item should be disabled 
		/// when no Visio window is open.
		/// </summary>
		public int Type {
			get { return m_type; }
			set { m_type = value; }
		}
		#endregion

      #region VisioApplication Event Connection
		//========================================================
		private void VisioEvents_Connect() {
			Visio.Application visioApplication = VT_Application.GetInstance.VisioApplication;
			visioApplication.WindowChanged += new EApplication_WindowChangedEventHandler(EventHandler_VisioApplication_WindowChanged);
			visioApplication.WindowActivated += new EApplication_WindowActivatedEventHandler(EventHandler_VisioApplication_WindowActivated);
			visioApplication.BeforeDocumentClose += new EApplication_BeforeDocumentCloseEventHandler(EventHandler_VisioApplication_BeforeDocumentClose);
		}

		private void VisioEvents_Disconnect() {
			Visio.Application visioApplication = VT_Application.GetInstance.VisioApplication;
			visioApplication.WindowChanged -= new EApplication_WindowChangedEventHandler(EventHandler_VisioApplication_WindowChanged);
			visioApplication.WindowActivated -= new EApplication_WindowActivatedEventHandler(EventHandler_VisioApplication_WindowActivated);
			visioApplication.BeforeDocumentClose -= new EApplication_BeforeDocumentCloseEventHandler(EventHandler_VisioApplication_BeforeDocumentClose);
		}
		#endregion

      #region VisioApplication Event Handlers
		//========================================================
		private void EventHandler_VisioApplication_WindowChanged(Window visioWindow) {
			UpdateState();
		}

		private void EventHandler_VisioApplication_WindowActivated(Visio.Window visioWindow) {
			UpdateState();
		}

		private void EventHandler_VisioApplication_BeforeDocumentClose(Document visioDocument) { 
			UpdateState();
		}
		#endregion

		#region Private Methods
		//========================================================
		private void VisioUpdateUI() {
			// The item may appear in the application menus and in any document's menus, so all of
			// them are refreshed.
			Visio.UIObject customMenus = VT_Application.GetInstance.VisioApplication.CustomMenus;
			if (customMenus != null) {
				customMenus.UpdateUI();
			}

			foreach (Visio.Document visioDocument in VT_Application.GetInstance.VisioApplication.Documents) {
				customMenus = visioDocument.CustomMenus;
				if (customMenus != null) { 
					customMenus.UpdateUI();
				}
			}
		}
		#endregion

		#region UIItem Overrides
		//========================================================

        /// <summary>
        /// The UpdateState method allows UI item to enable/disable according to the
        /// context of the application.
        /// </summary>
        /// <remarks>
        /// Require by the UIItem class.
        /// </remarks>
		internal override void UpdateState() {
            bool previouslyEnabled;

            foreach (MenuItem menuItem in this.VisioMenuItems)
            {
                previouslyEnabled = menuItem.Enabled;
                // Type 1 ties the state to an active drawing window; any other value keeps the
                // item enabled.
                if (m_type == 1)
                {
                    // Menu item is only enabled when a window is open.
                    if (VT_Application.GetInstance.VisioApplication.ActiveWindow != null)
                    {
                        menuItem.Enabled = true;
                    }
                    else
                    {
                        menuItem.Enabled = false;
                    }
                }
                else
                {
                    // Menu items that are not dependent on a window are always enabled.
                    menuItem.Enabled = true;
                }

                // UpdateUI runs only when this item's state actually changed, once for each
                // changed copy, so a pass with no change causes no refresh.
                if (previouslyEnabled != menuItem.Enabled)
                {
                    this.VisioUpdateUI();
                }
            }
        }
		#endregion
	}
}
