/*
 * Adds the VisiTools menu and toolbar to Visio for the tools listed in the registry, and removes
 * them again. BuildVisiToolsUI reads the tools into m_listOfRegisteredVisiTools and loads each as
 * a Visio add-on. It then builds the menu and toolbar either through Visio UIObjects (the
 * application's and each document's custom menus and toolbars) or through Office CommandBars, as
 * registry settings choose, and finally empties that list. Each built item gets a tracking UIItem
 * in m_listOfUIItems, which ForceUIUpdate refreshes, and each command bar button gets a click
 * handler kept in m_listOfClickEventHandlers. Dispose disposes the tracked items, then deletes the
 * menu and toolbar by caption from every UIObject.
 */
using System;
using System.Collections;

using Extensibility;

using Visio = Microsoft.Office.Interop.Visio;
using OfficeCore = Microsoft.Office.Core;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
	/// <summary>
	/// Builds and removes the VisiTools menu and toolbar.
	/// </summary>
	internal sealed partial class VisiToolsToolbar_UI
	{
		#region CLASS (construction/destruction) DECLARATIONS
		//#########################################################################
		// Class construction and destruction methods
		//#########################################################################
		/// <summary>
		/// Initializes a new instance of the <see cref="VisiToolsToolbar_UI"/> class.
		/// </summary>
		public VisiToolsToolbar_UI()
		{
			// The lists are created here so the builders can add to them without null checks;
			// GetToolsFromReg fills this one through a ref parameter.
			m_listOfRegisteredVisiTools = new ArrayList();
			// Holds every CommandBarEventHandler made for a button, so each one stays referenced
			// by this object for as long as it lives.
			m_listOfClickEventHandlers = new ArrayList();
			// Every tracking item added here is disposed in Dispose(bool) and refreshed by
			// ForceUIUpdate.
			m_listOfUIItems = new ArrayList();
		}

		/// <summary>
		/// Makes the cleanup in Dispose(bool) run at most once.
		/// </summary>
		private bool disposed=false;
		private void Dispose(bool disposing)
		{
			// Ensure that we have not already been disposed
			if(!disposed)
			{
				// Release managed resources if being disposed (not called by the finalizer)
				if(disposing)
				{
					// Items are disposed before the UI is deleted; a UIObjectToolbarItem unhooks
					// its application event handlers in its Dispose. When the finalizer calls with
					// false, neither step runs.
					foreach (UIItem uiItem in m_listOfUIItems)
					{
						uiItem.Dispose();
					}
					// Releases all Visio Interop resources.
					ClearUI();
				}
			}
			disposed = true;			
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Dispose of all unmanaged resources
			Dispose(true);
			// After an explicit Dispose the finalizer is skipped, so Dispose(false) does not run a
			// second time.
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Disposes of all resources (unmanaged) held by the VisiToolsToolbar_UI.
		/// </summary>
		~VisiToolsToolbar_UI()
		{
			// Passing false keeps the finalizer away from the tracked items and the Visio objects.
			Dispose(false);
		}
		#endregion CLASS (construction/destruction) DECLARATIONS


		#region VISIO UI REMOVAL METHODS
		//#########################################################################
		// VISIO UI REMOVAL METHODS
		//#########################################################################
		private void ClearUI()
		{
			// The application-level custom menus and toolbars are cleared first, then those of
			// each open document.
			ClearUIMenus(VT_Application.GetInstance.VisioApplication.CustomMenus);
			ClearUIToolbars(VT_Application.GetInstance.VisioApplication.CustomToolbars);

			Visio.Documents visioDocs = null;

			// If reading Documents throws, visioDocs stays null and only the application-level UI
			// is cleared.
			try
			{
				visioDocs = VT_Application.GetInstance.VisioApplication.Documents;
			}
			catch {} // Visio 2002

			// With no documents open the loop is skipped.
			if ((visioDocs != null) && (visioDocs.Count > 0))
			{
				foreach (Visio.Document visioDoc in visioDocs)
				{
					ClearUIMenus(visioDoc.CustomMenus);
					ClearUIToolbars(visioDoc.CustomToolbars);
				}
			}
		}


		/// <summary>
		/// Clears the menus by UIObject. This removes any VisiTools menu that may have been 
		/// added.
		/// </summary>
		/// <param name="uiObject">The UIObject to clear.</param>
		private void ClearUIMenus(Visio.UIObject uiObject)
		{
			try
			{
				if (uiObject != null)
				{
					// This looks up the same resource as
					// GeneralFunctions.GetResourceString("visiTools_MenuCaption"), so the search
					// matches the caption given when the menu was built.
					string visiToolsCaption = Jalteren.Resources.ResourceSingleton.GetString("Jalteren.VisiTools.VisiToolsToolbar_Addin.VisiToolsToolbar_Addin", "visiTools_MenuCaption");

					// Get the drawing window MenuSet
					Visio.MenuSet shapesMenuSet = null;
					// If the drawing menu set cannot be fetched, shapesMenuSet stays null, and
					// nothing is deleted or updated in this UIObject.
					try { shapesMenuSet = uiObject.MenuSets.get_ItemAtID((int)Visio.VisUIObjSets.visUIObjSetDrawing); }
					catch {} // VB6 version does not suppress this error

					if (shapesMenuSet != null)
					{
						// The loop stops at the first menu with the caption, so at most one menu
						// is deleted per UIObject.
						for (int i = 0; i < shapesMenuSet.Menus.Count; i++)
						{
							Visio.Menu menu = shapesMenuSet.Menus[i];

							if (menu != null)
							{
								// If the current menu is a VisiTools menu
								if (menu.Caption == visiToolsCaption)
								{
									menu.Delete();
									break;
								}
							}
						}
						// UpdateUI runs whenever the menu set was found, even if no menu matched.
						uiObject.UpdateUI();
						uiObject = null;
					}
				}
			}
			catch (Exception exp)
			{
				// Any other failure while clearing is reported through HandleError rather than
				// thrown, so ClearUI goes on to the next UIObject.
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
														   GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), 
														   exp);
			}
		}

		/// <summary>
		/// Same steps as ClearUIMenus, but on ToolbarSets[0], the set that
		/// BuildVisiToolsToolbarWithUIObject adds its toolbar to, matched by the toolbar caption.
		/// </summary>
		private void ClearUIToolbars(Visio.UIObject uiObject)
		{
			try
			{
				if (uiObject != null)
				{
					string visiToolsCaption = Jalteren.Resources.ResourceSingleton.GetString("Jalteren.VisiTools.VisiToolsToolbar_Addin.VisiToolsToolbar_Addin", "visiTools_ToolbarCaption");

					// Get the Standard ToolbarSet
					Visio.ToolbarSet standardToolbarSet = null;
					try
					{
						// For some users this statement throws an exception
						// ("This command is not supported in this version")
						// that needs to be squelched.
						standardToolbarSet = uiObject.ToolbarSets[0];
					}
					catch {}

					if (standardToolbarSet != null)
					{
						// As with menus, only the first toolbar with the caption is deleted.
						for (int i = 0; i < standardToolbarSet.Toolbars.Count; i++)
						{
							Visio.Toolbar visiTbar = standardToolbarSet.Toolbars[i];

							if (visiTbar != null)
							{
								// If the current toolbar is a VisiTools toolbar
								if (visiTbar.Caption == visiToolsCaption)
								{
									visiTbar.Delete();
									break;
								}
							}
						}
						// Applies the deletion; it runs even when no toolbar matched.
						uiObject.UpdateUI();
						uiObject = null;
					}
				}
			}
			catch (Exception exp)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
														   GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), 
														   exp);
			}
		}
		#endregion VISIO UI REMOVAL METHODS


		#region UI UPDATING METHODS
		/// <summary>
		/// Asks every tracked item, whether UIObject menu or toolbar item or command bar button, to
		/// recompute its state.
		/// </summary>
		internal void ForceUIUpdate()
		{
			// Each item has its own try, so an exception from one item, which is not reported,
			// does not skip the later items.
			foreach (UIItem uiItem in m_listOfUIItems)
			{
				try
				{
					uiItem.UpdateState();
				}
				catch (Exception) {}
			}
		}
		#endregion UI UPDATING METHODS


		#region UI CREATION METHODS
		//#########################################################################
		// UI CREATION METHODS
		//#########################################################################
		internal bool BuildVisiToolsUI()
		{
			// Returns true once the build reaches its end, even with no registered tools; it
			// returns false when the version check stops it or an exception is reported.
			bool successful = false;
			try
			{
				// On Visio version "10.0" nothing is built unless the registry setting allows it,
				// and false is returned.
				if (!RegistryUtils.GetVisio10CompatibleRegSetting() && (VT_Application.GetInstance.VisioApplication.Version == "10.0")) 
				{
					WarningForm warningForm;
					warningForm = new WarningForm("VisiTools 2003 is not compatible with Visio 2002.");
					// The dialog is shown only while the registry says warnings are on; the form
					// itself stores the user's choice when OK is clicked.
					if (warningForm.ShowWarning()) // show second warning message
					{
						warningForm.ShowDialog();
						// Close the check version form
						warningForm.Close();
					}
					// The form is disposed whether or not it was shown.
					warningForm.Dispose();
					return successful;
				}

				// Get registered VisiTools
				BuildListOfRegisteredAddons();
		
				// With no registered tools, no add-ons, menu or toolbar are created.
				if (m_listOfRegisteredVisiTools.Count > 0)
				{
					int iVisiTools;
					// A tool whose add-on cannot be added is skipped silently, so the remaining
					// tools are still added.
					for (iVisiTools = 0; iVisiTools != m_listOfRegisteredVisiTools.Count; iVisiTools++)
					{
						VisiToolRegItem visiToolRegItem = (VisiToolRegItem) m_listOfRegisteredVisiTools[iVisiTools];
						try 
						{
							VT_Application.GetInstance.VisioApplication.Addons.Add(visiToolRegItem.FileName);
						}
						catch (Exception) {}
					}

					// Menu and toolbar are each gated by their own registry setting; both read
					// m_listOfRegisteredVisiTools, so they must run before ClearToolsList empties
					// it.
					if (RegistryUtils.GetEnableMenuRegSetting())
						BuildVisiToolsMenu();
				
					if (RegistryUtils.GetEnableToolbarRegSetting())
						BuildVisiToolsToolbar();

					// The list is emptied after the build; a later build refills it because
					// BuildVisiToolsUI calls BuildListOfRegisteredAddons first.
					ClearToolsList();
				}
				successful = true;
			}
			catch(Exception exp)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
														   GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), 
														   exp);
			}
			finally
			{
				// This runs on every exit, including the early return from the version check; a
				// marker event with an empty string is queued only while Visio events are enabled.
				if (Convert.ToBoolean(VT_Application.GetInstance.VisioApplication.EventsEnabled))
					VT_Application.GetInstance.VisioApplication.QueueMarkerEvent(string.Empty);
			}

			return successful;
		}

		private bool BuildListOfRegisteredAddons()
		{
			// The caller ignores the returned flag; only the filled list is used.
			return RegistryUtils.GetToolsFromReg(ref m_listOfRegisteredVisiTools);
		}
		private bool BuildVisiToolsMenu()
		{
			bool successful = false;

			// The registry decides between the Visio UIObject path and the Office CommandBars
			// path.
			if (RegistryUtils.UseUIObject())
			{
				Visio.UIObject uiObject = null;
				// If the application has custom menus, the menu is added to them and applied with
				// UpdateUI; otherwise a clone of the built-in menus gets the menu and is installed
				// with SetCustomMenus.
				if (VT_Application.GetInstance.VisioApplication.CustomMenus != null)
				{
					uiObject = VT_Application.GetInstance.VisioApplication.CustomMenus;
					successful = BuildVisiToolsMenuWithUIObject(uiObject);
					uiObject.UpdateUI();
				}
				else
				{
					uiObject = VT_Application.GetInstance.VisioApplication.BuiltInMenus.Clone;
					successful = BuildVisiToolsMenuWithUIObject(uiObject);
					VT_Application.GetInstance.VisioApplication.SetCustomMenus(uiObject);
				}

				// Documents that carry their own custom menus get the menu too; the result
				// returned reflects only the application-level build.
				if (VT_Application.GetInstance.VisioApplication.Documents.Count > 0)
				{
					foreach (Visio.Document visioDocument in VT_Application.GetInstance.VisioApplication.Documents)
					{
						uiObject = null;
						if (visioDocument.CustomMenus != null)
						{
							uiObject = visioDocument.CustomMenus;
							if (uiObject != null)
							{
								BuildVisiToolsMenuWithUIObject(uiObject);
								uiObject.UpdateUI();
							}
						}
					}
				}
			}
			else
				successful = BuildVisiToolsMenuWithCommandBars();

			return successful;
		}

		private bool BuildVisiToolsToolbar()
		{
			bool successful = false;

			// Same two paths as BuildVisiToolsMenu, applied to toolbars.
			if (RegistryUtils.UseUIObject())
			{
				Visio.UIObject uiObject = null;
				// Without custom toolbars, a clone of the built-in toolbars gets the toolbar and
				// is installed with SetCustomToolbars.
				if (VT_Application.GetInstance.VisioApplication.CustomToolbars != null)
				{
					uiObject = VT_Application.GetInstance.VisioApplication.CustomToolbars;
					successful = BuildVisiToolsToolbarWithUIObject(uiObject);
					uiObject.UpdateUI();
				}
				else
				{
					uiObject = VT_Application.GetInstance.VisioApplication.get_BuiltInToolbars(0).Clone;
					successful = BuildVisiToolsToolbarWithUIObject(uiObject);
					VT_Application.GetInstance.VisioApplication.SetCustomToolbars(uiObject);
				}

				// Each document with its own custom toolbars also gets a toolbar, and their
				// results are not returned.
				if (VT_Application.GetInstance.VisioApplication.Documents.Count > 0)
				{
					foreach (Visio.Document visioDocument in VT_Application.GetInstance.VisioApplication.Documents)
					{
						uiObject = null;
						if (visioDocument.CustomToolbars != null)
						{
							uiObject = visioDocument.CustomToolbars;
							if (uiObject != null)
							{
								BuildVisiToolsToolbarWithUIObject(uiObject);
								uiObject.UpdateUI();
							}
						}
					}
				}
			}
			else
				successful = BuildVisiToolsToolbarWithCommandBars();

			return successful;
		}


		private bool BuildVisiToolsMenuWithUIObject(Visio.UIObject uiObject)
		{
			bool successful = false;

			try
			{
				string visiToolsCaption = GeneralFunctions.GetResourceString("visiTools_MenuCaption");

				// A null UIObject returns false without throwing.
				if (uiObject == null)
					return successful;

				Visio.MenuSet shapesMenuSet = uiObject.MenuSets.get_ItemAtID((int)Visio.VisUIObjSets.visUIObjSetDrawing);
				// The new menu is inserted at position 7 of the drawing window's menu set; its
				// caption is what ClearUIMenus later searches for.
				Visio.Menu visiToolsMenu = shapesMenuSet.Menus.AddAt(7);
				visiToolsMenu.Caption = visiToolsCaption;
			
				// The registered tools are walked from last to first.
				for (int iVisiTools = m_listOfRegisteredVisiTools.Count-1; iVisiTools >= 0; iVisiTools--)
				{
					VisiToolRegItem visiToolRegItem = (VisiToolRegItem) m_listOfRegisteredVisiTools[iVisiTools];

					Visio.MenuItem visiToolMenuItem = visiToolsMenu.MenuItems.Add();

					visiToolMenuItem.Caption = visiToolRegItem.Description;
					visiToolMenuItem.MiniHelp = visiToolRegItem.Description;
					visiToolMenuItem.AddOnName = visiToolRegItem.ExeString;
					// Each item starts disabled; the tracking object added below is what later
					// sets its state.
					visiToolMenuItem.Enabled = false;
					// The ",0" suffix names icon index 0 in the tool's file, the same index
					// LoadResIconForCommandBarButton uses.
					visiToolMenuItem.IconFileName(visiToolRegItem.FileName + ",0");
			
					UIObjectMenuItem uiObjectMenuItem = new UIObjectMenuItem(visiToolRegItem,
																								shapesMenuSet,
																								visiToolsMenu,
																								visiToolMenuItem);
					m_listOfUIItems.Add(uiObjectMenuItem);
				}

				successful = true;
			}
			catch(Exception exp)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
														   GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), 
														   exp);
			}

			return successful;
		}

		private bool BuildVisiToolsToolbarWithUIObject(Visio.UIObject uiObject)
		{
			bool successful = false;

			try
			{
				string visiToolsCaption = GeneralFunctions.GetResourceString("visiTools_ToolbarCaption");

				if (uiObject == null)
					return successful;

				// ToolbarSets[0] is the set ClearUIToolbars searches, so the two must stay in
				// step.
				Visio.ToolbarSet standardToolbarSet = uiObject.ToolbarSets[0];
				// Each call adds a new toolbar; its caption is how ClearUIToolbars and
				// UIObjectToolbarItem find it again.
				Visio.Toolbar visiTbar = standardToolbarSet.Toolbars.Add();
	
				visiTbar.Caption = visiToolsCaption;
			
				for (int iVisiTools = m_listOfRegisteredVisiTools.Count-1; iVisiTools >= 0; iVisiTools--)
				{
					VisiToolRegItem visiToolRegItem = (VisiToolRegItem) m_listOfRegisteredVisiTools[iVisiTools];

					Visio.ToolbarItem visiToolbarItem = visiTbar.ToolbarItems.Add();

					visiToolbarItem.Caption = visiToolRegItem.Description;
					visiToolbarItem.MiniHelp = visiToolRegItem.Description;
					// UIObjectToolbarItem finds this item in every UIObject by this add-on name
					// inside the toolbar with the stored caption, taking the first match.
					visiToolbarItem.AddOnName = visiToolRegItem.ExeString;
					visiToolbarItem.Enabled = false;
					visiToolbarItem.IconFileName(visiToolRegItem.FileName + ",0");
			
					// The tracking item stores the set id, toolbar caption, add-on name and type,
					// and hooks Visio window and document-close events to refresh the item's
					// enabled state.
					UIObjectToolbarItem uiObjectToolbarItem = new UIObjectToolbarItem(visiToolRegItem,
																										  standardToolbarSet,
																										  visiTbar,
																										  visiToolbarItem);
					m_listOfUIItems.Add(uiObjectToolbarItem);
				}

				successful = true;
			}
			catch(Exception exp)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
														   GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), 
														   exp);
			}

			return successful;
		}

		private bool BuildVisiToolsMenuWithCommandBars()
		{
			bool successful = false;

			try
			{
				OfficeCore.CommandBars commandBars = (OfficeCore.CommandBars) VT_Application.GetInstance.VisioApplication.CommandBars;
				OfficeCore.CommandBar menuBar = commandBars["Menu Bar"];

				// The last argument makes the popup temporary, as with the toolbar below.
				OfficeCore.CommandBarPopup visiToolsMenu = (OfficeCore.CommandBarPopup) menuBar.Controls.Add(OfficeCore.MsoControlType.msoControlPopup, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
				visiToolsMenu.Caption = GeneralFunctions.GetResourceString("visiTools_MenuCaption");

				// CommandBarEventHandler opens the About box for the button tagged "About".
				OfficeCore.CommandBarButton aboutButton = (OfficeCore.CommandBarButton) visiToolsMenu.Controls.Add(OfficeCore.MsoControlType.msoControlButton, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
				aboutButton.Caption = Properties.Resources.menu_ShowAbout_Caption;
				aboutButton.TooltipText = Properties.Resources.menu_ShowAbout_ToolTip;
				aboutButton.Tag = "About";
				AddClickEventHandler(aboutButton);

				// Buttons follow list order here, while the UIObject path walks it in reverse; an
				// ExeString of "Align" gives the tag "vt_Align".
				foreach (VisiToolRegItem visiToolRegItem in m_listOfRegisteredVisiTools)
					AddVisiToolButton(visiToolsMenu.Controls, visiToolRegItem, "vt_" + visiToolRegItem.ExeString);

				successful = true;
			}
			catch(Exception exp)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
														   GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), 
														   exp);
			}

			return successful;
		}

		private bool BuildVisiToolsToolbarWithCommandBars()
		{
			bool successful = false;

			try
			{
				OfficeCore.CommandBars commandBars = (OfficeCore.CommandBars) VT_Application.GetInstance.VisioApplication.CommandBars;
				// The last argument makes the toolbar temporary.
				OfficeCore.CommandBar visiTbar = commandBars.Add(GeneralFunctions.GetResourceString("visiTools_ToolbarCaption"), OfficeCore.MsoBarPosition.msoBarTop, false, true);
				// A new command bar stays hidden until Visible is set.
				visiTbar.Visible = true;

				// The menu button of the same tool updates these through the "_toolbaritem" tag.
				foreach (VisiToolRegItem visiToolRegItem in m_listOfRegisteredVisiTools)
					AddVisiToolButton(visiTbar.Controls, visiToolRegItem, "vt_" + visiToolRegItem.ExeString + "_toolbaritem");

				successful = true;
			}
			catch(Exception exp)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
														   GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), 
														   exp);
			}

			return successful;
		}

		/// <summary>
		/// Adds a tool's button, which runs its add-on through a CommandBarEventHandler, and the
		/// VisiToolCommandBarButton that keeps its state.
		/// </summary>
		/// <param name="controls">The controls of the menu or toolbar.</param>
		/// <param name="visiToolRegItem">The registered tool.</param>
		/// <param name="tag">The button's tag.</param>
		private void AddVisiToolButton(OfficeCore.CommandBarControls controls, VisiToolRegItem visiToolRegItem, string tag)
		{
			// The add-on name is the button's Parameter, which CommandBarEventHandler runs.
			OfficeCore.CommandBarButton visiToolButton = (OfficeCore.CommandBarButton) controls.Add(OfficeCore.MsoControlType.msoControlButton, System.Type.Missing, visiToolRegItem.ExeString, System.Type.Missing, true);
			visiToolButton.Caption = visiToolRegItem.Description;
			visiToolButton.TooltipText = visiToolRegItem.Description;
			visiToolButton.Tag = tag;
			AddClickEventHandler(visiToolButton);
			// The icon is loaded after the handler is attached; an icon failure is reported inside
			// the loader, so the button is still tracked below.
			LoadResIconForCommandBarButton(visiToolRegItem.FileName, 0, visiToolButton);

			// The wrapper keeps the tag, the tool type and the button so that UpdateState can
			// change the button later.
			VisiToolCommandBarButton visiToolCommandBarButton = new VisiToolCommandBarButton();
			visiToolCommandBarButton.Tag = tag;
			visiToolCommandBarButton.Type = visiToolRegItem.Type;
			visiToolCommandBarButton.CommandBarButton = visiToolButton;
			m_listOfUIItems.Add(visiToolCommandBarButton);
		}

		/// <summary>
		/// Sends the button's clicks to a new CommandBarEventHandler, kept while the UI lives.
		/// </summary>
		/// <param name="commandBarButton">The button.</param>
		private void AddClickEventHandler(OfficeCore.CommandBarButton commandBarButton)
		{
			// Each button gets its own handler instance.
			CommandBarEventHandler clickEventHandler = new CommandBarEventHandler();
			commandBarButton.Click += new OfficeCore._CommandBarButtonEvents_ClickEventHandler(clickEventHandler.CommandBarButtonClick);
			m_listOfClickEventHandlers.Add(clickEventHandler);
		}

		#endregion UI CREATION METHODS


		#region CLEANUP METHODS
		//#########################################################################
		// CLEANUP METHODS
		//#########################################################################
		private void ClearToolsList()
		{
			if (m_listOfRegisteredVisiTools != null)
				m_listOfRegisteredVisiTools.Clear();
		}

		/// <summary>
		/// Handles the retrieval of resource images and their association with the VisiTools menu items.
		/// </summary>
		/// <param name="fileName">The name of the VisiTool.</param>
		/// <param name="iconIndex">The index of the icon.</param>
		/// <param name="commandBarButton">The CommandBarButton (VisiTools menu item you want to apply the icons to).</param>
		/// <returns><b>True</b> if the method is successful; <b>false</b> otherwise.</returns>
		private bool LoadResIconForCommandBarButton(string fileName, int iconIndex, OfficeCore.CommandBarButton commandBarButton)
		{
			// Tries to load the tool file as a .NET assembly and read its images from resources;
			// if loading fails, asm stays null and bitmaps are read from the file by resource id
			// instead.
			try
			{
				System.Drawing.Image faceBitmap = null, maskBitmap = null;
				System.Reflection.Assembly asm = null;

				try 
				{
					asm = System.Reflection.Assembly.LoadFrom(fileName);
				}
				catch (System.BadImageFormatException) {}
				catch (Exception) {}

				if (asm != null)
				{
					// The first comma-separated part of FullName is the simple name; "MyTool,
					// Version=..." gives the base name "Jalteren.VisiTools.MyTool.resources".
					string[] nameParts = asm.FullName.Split(new Char[]{','});
					System.Resources.ResourceManager imageManager = new System.Resources.ResourceManager("Jalteren.VisiTools." + nameParts[0] + ".resources", asm);

					faceBitmap = (System.Drawing.Image)imageManager.GetObject(
					   "commandbar_Face1", System.Globalization.CultureInfo.CurrentUICulture);
					maskBitmap = (System.Drawing.Image)imageManager.GetObject(
						"commandbar_Mask1", System.Globalization.CultureInfo.CurrentUICulture);
				}
				else
				{
					faceBitmap = Jalteren.VisiHelpers.Graphics.ExtractBitmapClass.GetEmbeddedBitmap(fileName, "#201");
					maskBitmap = Jalteren.VisiHelpers.Graphics.ExtractBitmapClass.GetEmbeddedBitmap(fileName, "#202");
				}

				// Face and mask are applied independently; a missing image leaves that property of
				// the button unchanged.
				if (faceBitmap != null)
					commandBarButton.Picture = Jalteren.VisiHelpers.Graphics.ImageToPictureConverter.Convert(faceBitmap);
				if (maskBitmap != null)
					commandBarButton.Mask = Jalteren.VisiHelpers.Graphics.ImageToPictureConverter.Convert(maskBitmap);
			}
			catch(Exception exp)
			{
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
														   GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), 
														   exp);
			}

			// Always true; failures are reported through HandleError, not returned.
			return true;
		}
		#endregion CLEANUP METHODS


		#region DECLARATIONS
		//#########################################################################
		// PRIVATE VARIABLES (AvailableVisiTools, UIitems, etc.)
		//#########################################################################
		private ArrayList m_listOfRegisteredVisiTools;
		/// <summary>
		/// One entry per button, added by AddClickEventHandler.
		/// </summary>
		private ArrayList m_listOfClickEventHandlers;
		private ArrayList m_listOfUIItems;
		#endregion DECLARATIONS
	}
}
