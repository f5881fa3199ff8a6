using System;
using System.Collections;

using Extensibility;

using Visio = Microsoft.Office.Interop.Visio;


namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
	/// <summary>
	/// A VisiTools toolbar item added through a Visio UIObject.
	/// </summary>
	internal partial class UIObjectToolbarItem : UIItem
	{
		#region BASE CLASS (construction/destruction) DECLARATIONS
		//#########################################################################
		// In order to inherit from UIItem, all base classes must define a 
		// a connect method and a disconnect method.  All derived classes must 
		// define an updateState method.
		// Private member variables necessary to store data pertaining to the 
		// specific item are also required.
		//#########################################################################
		private int m_toolbarSetId;
		/// <summary>
		/// The item is remembered by toolbar set ID, parent toolbar caption and add-on name, not by
		/// the Visio objects. VisioToolbarItems uses these to look the item up again in every
		/// custom toolbar UIObject on each call.
		/// </summary>
		private string m_parentToolbarCaption;
		private string m_addonName;
		/// <summary>
		/// UpdateState acts only on type 1. Items of any other type keep the enabled state they
		/// were given at creation.
		/// </summary>
		private int m_type;

		#endregion BASE CLASS (construction/destruction) DECLARATIONS


		#region CLASS (construction/destruction) DECLARATIONS
		//#########################################################################
		// Class construction and destruction methods
		//#########################################################################
		/// <summary>
		/// Initializes a new instance of the <see cref="UIObjectToolbarItem"/> class.
		/// </summary>
		/// <param name="visiToolRegItem">The visi tool reg item.</param>
		/// <param name="visioToolbarSet">The visio toolbar set.</param>
		/// <param name="visioParentToolbar">The visio parent toolbar.</param>
		/// <param name="visioToolbarItem">The visio toolbar item.</param>
		public UIObjectToolbarItem(VisiToolRegItem visiToolRegItem,
											 Visio.ToolbarSet visioToolbarSet,
											 Visio.Toolbar visioParentToolbar,
											 Visio.ToolbarItem visioToolbarItem)
		{
			m_toolbarSetId = visioToolbarSet.SetID;
			m_parentToolbarCaption = visioParentToolbar.Caption;
			m_addonName = visioToolbarItem.AddOnName;
			m_type = visiToolRegItem.Type;
			// Events are connected last, after every identifier is set, because the handlers call
			// UpdateState, which reads them.
			VisioEvents_Connect();
		}

		private bool disposed=false;
		/// <summary>
		/// Events are disconnected only on an explicit Dispose; the finalizer path releases
		/// nothing. Both paths mark the object disposed, so a second call does nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if(disposing)
				{			
					VisioEvents_Disconnect();
				}
			}
			disposed = true;	
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public override void Dispose()
		{
			// Dispose of all unmanaged resources
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Disposes of all resources (unmanaged) held by the UIObjectToolbarItem.
		/// </summary>
		~UIObjectToolbarItem()
		{
			Dispose(false);
		}
		#endregion CLASS (construction/destruction) DECLARATIONS


		/// <summary>
		/// Returns one entry per UIObject that holds the parent toolbar: the application's custom
		/// toolbars first, then each document's that has any. An entry is null when the parent
		/// toolbar holds no item with the stored add-on name.
		/// </summary>
		internal ArrayList VisioToolbarItems
		{
			get
			{
				ArrayList returnValue = new ArrayList();

				ArrayList UIObjects = new ArrayList();

				UIObjects.Add(VT_Application.GetInstance.VisioApplication.CustomToolbars);

				foreach (Visio.Document visioDocument in VT_Application.GetInstance.VisioApplication.Documents)
				{
					if (visioDocument.CustomToolbars != null)
						UIObjects.Add(visioDocument.CustomToolbars);
				}

				foreach (Visio.UIObject uiObject in UIObjects)
				{
					Visio.ToolbarSet tbarSet = uiObject.ToolbarSets.get_ItemAtID(m_toolbarSetId);
					Visio.Toolbar parentToolbar = null;

					for (int i = 0; i < tbarSet.Toolbars.Count; i++)
					{
						Visio.Toolbar aToolbar = tbarSet.Toolbars[i];

						// The first toolbar whose caption matches wins, so two toolbars with the
						// same caption always resolve to the earlier one.
						if (aToolbar.Caption == m_parentToolbarCaption)
						{
							parentToolbar = aToolbar;
							break;
						}
					}

					// A UIObject without the parent toolbar adds no entry.
					if (parentToolbar == null)
						continue;

					Visio.ToolbarItem toolbarItem = null;
					Visio.ToolbarItems toolbarItems = parentToolbar.ToolbarItems;

					for (int j = 0; j < toolbarItems.Count; j++)
					{
						Visio.ToolbarItem aToolbarItem = parentToolbar.ToolbarItems[j];

						if (aToolbarItem != null)
						{
							if (aToolbarItem.AddOnName == m_addonName)
							{
								toolbarItem = aToolbarItem;
								break;
							}
						}
					}

					returnValue.Add(toolbarItem);
				}

				return returnValue;
			}
		}

		public int Type
		{
			set { m_type = value; }
			get { return m_type; }
		}


		#region EVENT CONNECTION
		/// <summary>
		/// Joins the event handlers to the application's events.
		/// </summary>
		private void VisioEvents_Connect()
		{
			Visio.Application visioApplication = VT_Application.GetInstance.VisioApplication;
			visioApplication.WindowChanged += new Visio.EApplication_WindowChangedEventHandler(EventHandler_VisioApplication_WindowChanged);
			visioApplication.WindowActivated += new Visio.EApplication_WindowActivatedEventHandler(EventHandler_VisioApplication_WindowActivated);
			visioApplication.BeforeDocumentClose += new Visio.EApplication_BeforeDocumentCloseEventHandler(EventHandler_VisioApplication_BeforeDocumentClose);
		}

		/// <summary>
		/// Takes the event handlers off the application's events.
		/// </summary>
		private void VisioEvents_Disconnect()
		{
			Visio.Application visioApplication = VT_Application.GetInstance.VisioApplication;
			visioApplication.WindowChanged -= new Visio.EApplication_WindowChangedEventHandler(EventHandler_VisioApplication_WindowChanged);
			visioApplication.WindowActivated -= new Visio.EApplication_WindowActivatedEventHandler(EventHandler_VisioApplication_WindowActivated);
			visioApplication.BeforeDocumentClose -= new Visio.EApplication_BeforeDocumentCloseEventHandler(EventHandler_VisioApplication_BeforeDocumentClose);
		}
		#endregion EVENT CONNECTION


		#region EVENT OVERRIDABLE HANDLERS
		//*************************************************************************
		// EVENT OVERRIDABLE HANDLER METHODS
		//
		// These methods are necessary to service visio events that depend on the 
		// UIObject that has been defined.
		//*************************************************************************

		/// <summary>
		/// Event handler for the VisioApplication_WindowChanged event.
		/// </summary>
		/// <param name="visioWindow">The visio window.</param>
		private void EventHandler_VisioApplication_WindowChanged(Visio.Window visioWindow)
		{
			// Window changes, activations and document closes all recompute the state from the
			// current active window.
			UpdateState();
		}

		/// <summary>
		/// Event handler for the VisioApplication_WindowActivated event.
		/// </summary>
		/// <param name="visioWindow">The visio window.</param>
		private void EventHandler_VisioApplication_WindowActivated(Visio.Window visioWindow)
		{
			UpdateState();
		}


		/// <summary>
		/// Event handler for the VisioApplication_BeforeDocumentClose event.
		/// </summary>
		/// <param name="visioDocument">The visio document.</param>
		private void EventHandler_VisioApplication_BeforeDocumentClose(Visio.Document visioDocument)
		{
			UpdateState();
		}


		//#########################################################################
		// The UpdateUI() method is necessary to enable and disable the UIObject.  
		// This ensures that the item will stay enabled/disabled through the life 
		// of the plugin.
		//#########################################################################
		/// <summary>
		/// Forces a visio UI update - updates all custom toolbars.
		/// </summary>
		private void VisioUpdateUI()
		{
			// The application's custom toolbars and each document's are separate UIObjects, so
			// each needs its own UpdateUI.
			Visio.UIObject UI = VT_Application.GetInstance.VisioApplication.CustomToolbars;
			if (UI != null)
				UI.UpdateUI();

			foreach (Visio.Document doc in VT_Application.GetInstance.VisioApplication.Documents)
			{
				UI = doc.CustomToolbars;
				if (UI != null)
					UI.UpdateUI();
			}
		}

		/// <summary>
		/// This method handles the updating of each UIObjectToolbarItem.
		/// </summary>
		internal override void UpdateState()
		{
			bool isEnabled;
			ArrayList visioToolbarItems = VisioToolbarItems;
			if (visioToolbarItems == null)
				return;

			foreach (Visio.ToolbarItem tbarItem in visioToolbarItems)
			{
				if (tbarItem == null)
					continue;

				if (m_type == 1) // This item applies to all selections
				{
					// The previous state is kept so that the refresh below, which touches every
					// custom toolbar of the application and all documents, runs only on a change.
					isEnabled = tbarItem.Enabled;

					// Make sure there is an active window before enabling
					if (VT_Application.GetInstance.VisioApplication.ActiveWindow != null)
						tbarItem.Enabled = true;
					else
						tbarItem.Enabled = false;

					// Only bother updating the UI if the enabled state has changed
					if (isEnabled != tbarItem.Enabled)
						VisioUpdateUI();
				}
			}
		}
		#endregion EVENT OVERRIDABLE HANDLERS
	}
}
