using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Jalteren.VisiHelpers.Graphics;
using Jalteren.VisiHelpers.MSVisio.CommandBars;
using Office = Microsoft.Office.Core;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
	internal sealed partial class UIBuilder : System.IDisposable
	{
		// Our Menu Popup on the Visio host
        private Office.CommandBarPopup m_mainMenu;
		// Our Command Bar which will be attached to the main Visio host window
        private Office.CommandBar m_mainToolbar;
        // List of ButtonInfos is used to tell us what items to use to create the whole VT UI.
        private List<IVisiCommandBar> m_listOfUIItems;
        // List of Registered VisiTools (Addins)
        private ArrayList m_listOfRegisteredVisiTools;
        // The Visio application hosting the UI
        private Visio.Application m_visioApplication;
        // Needed for when the DLL exits. Ensures proper cleanup
        private bool disposed = false;

        /// <summary>
        /// Only the UI item list is created here. The registered tools list stays null until
        /// BuildUI fills it.
        /// </summary>
        public UIBuilder(Visio.Application visioApplication)
        {
            this.m_visioApplication = visioApplication;
            m_listOfUIItems = new List<IVisiCommandBar>();
        }

        ~UIBuilder()
        {
			System.Diagnostics.Trace.WriteLine("UIBuilder::Destructor");
            Dispose(false);
        }

        /// <summary>
        /// Only the explicit Dispose path touches the wrappers and command bars. From the
        /// finalizer, those objects may already have been finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
			System.Diagnostics.Trace.WriteLine("UIBuilder::Dispose");
			if (!this.disposed)
            {
                if (disposing)
                {
                    // Wrappers are disposed before the menu and toolbar controls are deleted.
                    foreach(IVisiCommandBar commandBar in m_listOfUIItems)
                        commandBar.Dispose();
    
                    ClearUI();
                }
            }
    
            // Indicate that the instance has been disposed.
            disposed = true;        
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

		/// <summary>
		/// Destroys the main menu and toolbar if they exist
		/// </summary>
		private void ClearUI()
		{
			// Each delete has its own try, so a failure on the menu still lets the toolbar be
			// deleted. A field is still null if its builder never ran, and that failure is
			// swallowed as well.
			try 
			{
				// Delete(false) removes the control for good rather than only for this session.
				this.m_mainMenu.Delete(false);
			}
			catch {}

			try 
			{
				this.m_mainToolbar.Delete();
			}
			catch {}
		}

        #region Public functions
        /// <summary>
        /// Have UI do appropriate mangament for current document type and selection
        /// </summary>
        internal void ForceUIUpdate()
        {
            // An exception from any wrapper stops the loop for the remaining wrappers. It is only
            // traced, so a UI refresh never throws into the caller.
            try
            {
                // Let our UI items update themselves.
                foreach(IVisiCommandBar btn in m_listOfUIItems)
                   btn.UpdateState(this.m_visioApplication.ActiveWindow);
            }
            catch (System.Exception ex)
            {
				Trace.WriteLine("UIBuilder::ForceUIUpdate - " + ex.ToString());
            	// ignore
            }
        }

	
		/// <summary>
		/// Build list of Registered Add-on tools.
		/// </summary>
		private bool BuildListOfRegisteredAddons()
		{
			// The list is filled through the ref argument. BuildUI ignores this result and reads
			// m_listOfRegisteredVisiTools directly afterwards.
			return RegistryUtils.GetToolsFromReg(ref m_listOfRegisteredVisiTools);
		}


		/// <summary>
		/// Empties the list but keeps the instance.
		/// </summary>
		private void ClearToolsList()
		{
			if (this.m_listOfRegisteredVisiTools != null)
				this.m_listOfRegisteredVisiTools.Clear();
		}
	
        /// <summary>
        /// Load all registered tools and build the menu and toolbar for them
        /// </summary>
		internal void BuildUI()
		{
			System.Diagnostics.Trace.WriteLine("UIBuilder::BuildUI");
			BuildListOfRegisteredAddons();

			// With no registered tools, neither the menu nor the toolbar is built.
			if (m_listOfRegisteredVisiTools.Count > 0)
			{
				for (int i=0; i != m_listOfRegisteredVisiTools.Count; i++)
				{
					VisiToolRegItem item = (VisiToolRegItem) m_listOfRegisteredVisiTools[i];
                    // A tool that Visio fails to load is skipped silently, so the remaining tools
                    // still load. The failed tool still gets a menu item below.
                    try
                    {
                        VT_Application.GetInstance.VisioApplication.Addons.Add(item.FileName);
                    }
                    catch (System.Exception) 
                    {
                        // ignore
                    }
				}

				BuildMenu();
			
				BuildToolbar();
				// BuildMenu and BuildToolbar both read the tools list, so it is cleared only after
				// both have run.
				ClearToolsList();
			}
		}

		/// <summary>
		/// Build Main menu
		/// </summary>
		private void BuildMenu()
		{
			System.Diagnostics.Trace.WriteLine("UIBuilder::BuildMenu");
			
			try 
			{
				// "Menu Bar" is a special MS Office Command Bar which always exists and is automatically built
				Office.CommandBars commandBars = (Office.CommandBars) this.m_visioApplication.CommandBars;
				Office.CommandBar MenuBar = commandBars["Menu Bar"];

				Office.CommandBarControl existingMenu = null;
				// The third argument is the Tag, not the caption. It matches because the new
				// menu's Tag is set to the caption below, so changing either lets duplicate menus
				// build up across loads.
				existingMenu = MenuBar.FindControl(Office.MsoControlType.msoControlPopup, 1, Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties.Resources.caption_MainMenu, true, true);
				if (existingMenu != null)
					existingMenu.Delete(false);

                        
				// Before = Count + 1 appends the menu at the end of the menu bar. The last
				// argument makes it temporary.
				Office.CommandBarPopup newMenu = (Office.CommandBarPopup) MenuBar.Controls.Add(Office.MsoControlType.msoControlPopup, 1, System.Type.Missing, MenuBar.Controls.Count + 1, true);

                newMenu.Caption = Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties.Resources.caption_MainMenu;
				// store the caption of the menu as its tag
				newMenu.Tag = Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties.Resources.caption_MainMenu;				
				// Kept so ClearUI can delete the menu later.
				this.m_mainMenu = newMenu;

				// AlwaysActive means UpdateState never changes this popup's enabled state.
				VisiCommandBarPopUp mainMenuPopup = new VisiCommandBarPopUp(this.m_visioApplication, newMenu, ButtonEnabled.AlwaysActive);

				// store a reference (ListOfMenus) to the popup so that it's added to it's VisiCommandBarPopup wrapper container for the handling
				// of events and clean up.
				this.m_listOfUIItems.Add(mainMenuPopup);
					
				// *** Standard items first ***
				
				// About button (global, always enabled)
				AddMenuItem(newMenu, Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties.Resources.menu_ShowAbout_Caption, Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties.Resources.menu_ShowAbout_ToolTip, null, null, true, MarkerEventApplicationActions.ShowAbout, ButtonEnabled.AlwaysActive);

				// *** VisiTools Stuff ***
				for (int i = m_listOfRegisteredVisiTools.Count - 1; i >= 0; i--)
				{
					// Tools are visited from last to first, so the resulting order depends on
					// where AddMenuItem inserts each button.
					VisiToolRegItem nextTool = (VisiToolRegItem) m_listOfRegisteredVisiTools[i];
					// The description serves as both caption and tooltip. ExeString is the action
					// argument, and DocumentActive enables the item only while a window has a
					// document.
					VisiCommandBarButton nextButton = AddMenuItem(newMenu, nextTool.Description, nextTool.Description, null, null, false, nextTool.ExeString, ButtonEnabled.DocumentActive);
					// Icon load failures are reported inside the call, and the item then stays
					// without an icon.
					LoadResIconForCommandBarButton(nextTool.FileName, 0, nextButton.CommandBarButton);
				}
			}
			catch (System.Exception ex)
			{
				// Add error dialog
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
					GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), ex);			
			}
		}

		/// <summary>
		/// Build main toolbar
		/// </summary>
		private void BuildToolbar()
		{
			System.Diagnostics.Trace.WriteLine("UIBuilder::BuildToolbar");

			try 
			{
				// The last argument makes the toolbar temporary.
				Office.CommandBars commandBars = (Office.CommandBars) this.m_visioApplication.CommandBars;
				Office.CommandBar newToolbar = commandBars.Add(Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties.Resources.caption_MainMenu, Office.MsoBarPosition.msoBarTop, false, true);
				newToolbar.Visible = true;
				// Kept so ClearUI can delete the toolbar later.
				this.m_mainToolbar = newToolbar;

				this.m_listOfUIItems.Add(new VisiCommandBar(this.m_visioApplication, newToolbar, ButtonEnabled.AlwaysActive));

				for (int i = m_listOfRegisteredVisiTools.Count - 1; i >= 0; i--)
				{
					// As in BuildMenu, each button goes in first, so the buttons end in registry order.
					VisiToolRegItem nextTool = (VisiToolRegItem) m_listOfRegisteredVisiTools[i];
					VisiCommandBarButton nextButton = AddToolbarItem(newToolbar, Office.MsoButtonStyle.msoButtonIconAndCaption, nextTool.Description, nextTool.Description, false, true, nextTool.ExeString, ButtonEnabled.DocumentActive);
					LoadResIconForCommandBarButton(nextTool.FileName, 0, nextButton.CommandBarButton);
				}
			}
			catch (System.Exception ex)
			{
				// Add error dialog
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
					GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), ex);			
			}
		}

		/// <summary>
		/// Apply face and mask images to a command bar button
		/// </summary>
		/// <param name="commandBarButton">The button to which we are trying to add an icon</param>
		/// <param name="face">Image for normal state of command bar</param>
		/// <param name="mask">Mask image for command bar</param>
		private void LoadResIconForCommandBarButton(Office.CommandBarButton commandBarButton, 
													System.Drawing.Image face, System.Drawing.Image mask)
		{
			System.Diagnostics.Trace.WriteLine("UIBuilder::LoadResIconForCommandBarButton");

			// Only set the icon if the tool item has one
			if (face != null)
				commandBarButton.Picture = ImageToPictureConverter.Convert(face);

			// Only set the mask if the tool item has one
			if (mask != null)
				commandBarButton.Mask = ImageToPictureConverter.Convert(mask);
		}
		/// <summary>
		/// Load the images for a command bar item from a DLL
		/// </summary>
		/// <param name="fileName">The file to load the images from</param>
		/// <param name="face">Receives the image for the normal state</param>
		/// <param name="mask">Receives the mask image</param>
		private bool LoadResIconForCommandBarButton(string fileName, int iconIndex, 
			ref System.Drawing.Image face, ref System.Drawing.Image mask)
		{
			// Fills face and mask for the caller without applying them to any button.
			try 
			{
				// Get Module
				Assembly assembly = null;
				
				try 
				{
					// A native DLL throws BadImageFormatException here. Any failure leaves
					// assembly null and falls back to Win32 bitmap resources.
					assembly = Assembly.LoadFrom(fileName);
				}
				catch (System.BadImageFormatException)
				{
					// Not a managed dll
					// ignore
				}
				// Ignore if invalid assembly
				catch(System.Exception) {}

			
				if (assembly != null)
				{
					// FullName is "Name, Version=…, Culture=…, …", so name[0] is the simple name.
					// For example, "MyTool, Version=…" gives the base name
					// "Jalteren.VisiTools.MyTool.resources".
					string[] name = assembly.FullName.Split(',');
					
					ResourceManager manager = new ResourceManager("Jalteren.VisiTools." + name[0] + ".resources",assembly);
					
					// A missing key gives null and leaves the button without that image. A missing
					// resource set throws and ends in the error dialog.
					face = (System.Drawing.Image)manager.GetObject("commandbar_Face1",
						System.Globalization.CultureInfo.CurrentUICulture);
					
					mask = (System.Drawing.Image)manager.GetObject("commandbar_Mask1",
						System.Globalization.CultureInfo.CurrentUICulture);
				}
				else
				{
					// Get image from resource
											face = ExtractBitmapClass.GetEmbeddedBitmap(fileName, "#201");
											// The "#" form names a Win32 resource by numeric ID.
											mask = ExtractBitmapClass.GetEmbeddedBitmap(fileName, "#202");
				}
			}
			catch (System.Exception ex)
			{
				// Add error dialog
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
					GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), ex);
			}
			return true;
		}

		/// <summary>
		/// Load an Image for a command bar item from a DLL
		/// </summary>
		/// <param name="fileName">The file to load the images from</param>
		/// <param name="commandBarButton">The button to which we are trying to add an icon</param>
		private bool LoadResIconForCommandBarButton(string fileName, int iconIndex, Office.CommandBarButton commandBarButton)
		{
			// Same lookup as the ref overload, but the images found are applied straight to the
			// button.
			try 
			{
				System.Drawing.Image face = null;
				System.Drawing.Image mask = null;

				// Get Module
				Assembly assembly = null;
				
				try 
				{
					assembly = Assembly.LoadFrom(fileName);
				}
				catch (System.BadImageFormatException)
				{
					// Not a managed dll
					// ignore
				}
				// Ignore if invalid assembly
				catch(System.Exception) {}

			
				if (assembly != null)
				{
					string[] name = assembly.FullName.Split(',');
					
					ResourceManager manager = new ResourceManager("Jalteren.VisiTools." + name[0] + ".resources",assembly);
					
					face = (System.Drawing.Image)manager.GetObject("commandbar_Face1",
						System.Globalization.CultureInfo.CurrentUICulture);
					
					mask = (System.Drawing.Image)manager.GetObject("commandbar_Mask1",
						System.Globalization.CultureInfo.CurrentUICulture);
				}
				else
				{
					// Get image from resource
					face = ExtractBitmapClass.GetEmbeddedBitmap(fileName, "#201");
					mask = ExtractBitmapClass.GetEmbeddedBitmap(fileName, "#202");
				}

				// Only set the icon if the tool item has one
				if (face != null)
					commandBarButton.Picture = ImageToPictureConverter.Convert(face);

				// Only set the mask if the tool item has one
				if (mask != null)
					commandBarButton.Mask = ImageToPictureConverter.Convert(mask);
			
			}
			catch (System.Exception ex)
			{
				// Add error dialog
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"),
					GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), ex);
			}
			return true;
		}
		

		/// <summary>
		/// The short overloads default to no images, enabled, not ours and IsOursParent.None.
		/// </summary>
		private VisiCommandBarButton AddMenuItem(Office.CommandBarPopup menuPopup, string caption, string tooltip, string markerEventActionArg, ButtonEnabled enabledState)
		{
			return AddMenuItem(menuPopup, caption, tooltip, null, null, false, true, markerEventActionArg, enabledState, false, false, IsOursParent.None, false);
		}
		
		private VisiCommandBarButton AddMenuItem(Office.CommandBarPopup menuPopup, string caption, string tooltip, bool beginGroup, string markerEventActionArg, ButtonEnabled enabledState)
		{
			return AddMenuItem(menuPopup, caption, tooltip, null, null, beginGroup, true, markerEventActionArg, enabledState, false, false, IsOursParent.None, false);
		}
		
		private VisiCommandBarButton AddMenuItem(Office.CommandBarPopup menuPopup, string caption, string tooltip, System.Drawing.Image face, System.Drawing.Image mask, bool beginGroup, string markerEventActionArg, ButtonEnabled enabledState)
		{
			return AddMenuItem(menuPopup, caption, tooltip, face, mask, beginGroup, true, markerEventActionArg, enabledState, false, false, IsOursParent.None, false);
		}
		
		/// <summary>
		/// Same defaults, but the caller chooses whether the item starts enabled.
		/// </summary>
		private VisiCommandBarButton AddMenuItem(Office.CommandBarPopup menuPopup, string caption, string tooltip, bool beginGroup, bool enabled, string markerEventActionArg, ButtonEnabled enabledState)
		{
			return AddMenuItem(menuPopup, caption, tooltip, null, null, beginGroup, enabled, markerEventActionArg, enabledState, false, false, IsOursParent.None, false);
		}
		
		/// <summary>
		/// Add a menu item
		/// </summary>
		/// <param name="menuPopup">The sub-popup menu that this item will be added to</param>
		/// <param name="caption">Caption of menu item (menu item text)</param>
		/// <param name="tooltip">Description of item</param>
		/// <param name="face">Picture or icon</param>
		/// <param name="mask">Picture or icon mask</param>
		/// <param name="beginGroup">Set to true to begin a group (separator line), else false.</param>
		/// <param name="enabled">should the command be enabled or not</param>
		/// <param name="markerEventActionArg">Stores the type of visit event that this menu item is responsible for producing</param>
		/// <param name="enabledState">enable state of the button - whether based on selection or doc</param>
		private VisiCommandBarButton AddMenuItem(Office.CommandBarPopup menuPopup, string caption, string tooltip, System.Drawing.Image face, System.Drawing.Image mask, bool beginGroup, bool enabled, string markerEventActionArg, ButtonEnabled enabledState)
		{
			return AddMenuItem(menuPopup, caption, tooltip, face, mask, beginGroup, enabled, markerEventActionArg, enabledState, false, false, IsOursParent.None, false);
		}
		
		private VisiCommandBarButton AddMenuItem(Office.CommandBarPopup menuPopup, string caption, string tooltip, bool beginGroup, bool enabled, string markerEventActionArg, ButtonEnabled enabledState, bool isOurs, bool isOursValue)
		{
			return AddMenuItem(menuPopup, caption, tooltip, null, null, beginGroup, enabled, markerEventActionArg, enabledState, isOurs, isOursValue, IsOursParent.None, false);
		}
		
		private VisiCommandBarButton AddMenuItem(Office.CommandBarPopup menuPopup, string caption, string tooltip, System.Drawing.Image face, System.Drawing.Image mask, bool beginGroup, bool enabled, string markerEventActionArg, ButtonEnabled enabledState, bool isOurs, bool isOursValue)
		{
			return AddMenuItem(menuPopup, caption, tooltip, face, mask, beginGroup, enabled, markerEventActionArg, enabledState, isOurs, isOursValue, IsOursParent.None, false);
		}
		
		/// <summary>
		/// Before = 1 puts the new button first in the popup, and it is created as temporary.
		/// </summary>
		private VisiCommandBarButton AddMenuItem(Office.CommandBarPopup menuPopup, string caption, string tooltip, System.Drawing.Image face, System.Drawing.Image mask, bool beginGroup, bool enabled, string markerEventActionArg, ButtonEnabled enabledState, bool isOurs, bool isOursValue, IsOursParent isOursParent, bool isOursParentValue)
		{
			Office.CommandBarButton addedButton = (Office.CommandBarButton)menuPopup.CommandBar.Controls.Add(
				Office.MsoControlType.msoControlButton,
				System.Type.Missing,
				System.Type.Missing,
				1,
				true);

			return AddButton(addedButton, ":menuitem:", caption, tooltip, face, mask, beginGroup, enabled, markerEventActionArg, enabledState);
		}
		
		internal VisiCommandBarPopUp AddParentMenuItem(Office.CommandBarPopup menuPopup, string caption, string tooltip, string tag, bool beginGroup, bool enabled, ButtonEnabled enabledState, bool isOurs, bool isOursValue, out Office.CommandBarPopup newPopup)
		{
			return AddParentMenuItem(menuPopup, caption, tooltip, tag, beginGroup, enabled, enabledState, isOurs, isOursValue, IsOursParent.None, false, out newPopup);
		}
		
		/// <summary>
		/// Before = 1 puts the new popup first in the parent's command bar, and it is created as
		/// temporary.
		/// </summary>
		internal VisiCommandBarPopUp AddParentMenuItem(Office.CommandBarPopup menuPopup, string caption, string tooltip, string tag, bool beginGroup, bool enabled, ButtonEnabled enabledState, bool isOurs, bool isOursValue, IsOursParent isOursParent, bool isOursParentValue, out Office.CommandBarPopup newPopup)
		{
			// Add the popup menu item, then look for an existing wrapper for it in the ListOfUIItems
			Office.CommandBarPopup addedPopup = (Office.CommandBarPopup)menuPopup.CommandBar.Controls.Add(
				Office.MsoControlType.msoControlPopup,
				System.Type.Missing,
				System.Type.Missing,
				1,
				true);
			addedPopup.Caption = caption;
			addedPopup.TooltipText = tooltip;
			addedPopup.BeginGroup = beginGroup;
			addedPopup.Enabled = enabled;
			// The tag has the form "<ApplicationID>:parentmenuitem:<tag>", which is the key used
			// to find an existing wrapper.
			addedPopup.Tag = VT_Application.GetInstance.ApplicationID + ":parentmenuitem:" + tag;		

			// A wrapper whose ToString equals the tag is reused, so repeated calls with one tag
			// register a single wrapper. The cast assumes any match is a VisiCommandBarPopUp.
			VisiCommandBarPopUp visiCommandBarPopUp = (VisiCommandBarPopUp)m_listOfUIItems.Find(
				delegate(IVisiCommandBar nextPopup) { return nextPopup.ToString() == addedPopup.Tag; });

			if (visiCommandBarPopUp == null)
			{
				visiCommandBarPopUp = new VisiCommandBarPopUp(this.m_visioApplication, addedPopup, enabledState);

				// store a reference to the popup so that it's added to it's VisiCommandBarPopup wrapper container for the handling
				// of events and clean up.
				this.m_listOfUIItems.Add(visiCommandBarPopUp);
			}

			newPopup = addedPopup;

			return visiCommandBarPopUp;
		}

		/// <summary>
		/// The toolbar overloads use the same defaults as AddMenuItem.
		/// </summary>
		internal VisiCommandBarButton AddToolbarItem(Office.CommandBar toolbar, Office.MsoButtonStyle style, string caption, string tooltip, bool beginGroup, bool enabled, string markerEventActionArg, ButtonEnabled enabledState)
		{
			return AddToolbarItem(toolbar, style, caption, tooltip, null, null, beginGroup, enabled, markerEventActionArg, enabledState, false, false, IsOursParent.None, false);
		}
		
		internal VisiCommandBarButton AddToolbarItem(Office.CommandBar toolbar, Office.MsoButtonStyle style, string caption, string tooltip, System.Drawing.Image face, System.Drawing.Image mask, bool beginGroup, bool enabled, string markerEventActionArg, ButtonEnabled enabledState)
		{
			return AddToolbarItem(toolbar, style, caption, tooltip, face, mask, beginGroup, enabled, markerEventActionArg, enabledState, false, false, IsOursParent.None, false);
		}
		
		internal VisiCommandBarButton AddToolbarItem(Office.CommandBar toolbar, Office.MsoButtonStyle style, string caption, string tooltip, bool beginGroup, bool enabled, string markerEventActionArg, ButtonEnabled enabledState, bool isOurs, bool isOursValue, IsOursParent isOursParent, bool isOursParentValue)
		{
			return AddToolbarItem(toolbar, style, caption, tooltip, null, null, beginGroup, enabled, markerEventActionArg, enabledState, isOurs, isOursValue, isOursParent, isOursParentValue);
		}
		
		internal VisiCommandBarButton AddToolbarItem(Office.CommandBar toolbar, Office.MsoButtonStyle style, string caption, string tooltip, System.Drawing.Image face, System.Drawing.Image mask, bool beginGroup, bool enabled, string markerEventActionArg, ButtonEnabled enabledState, bool isOurs, bool isOursValue, IsOursParent isOursParent, bool isOursParentValue)
		{
			Office.CommandBarButton addedButton = (Office.CommandBarButton)toolbar.Controls.Add(
				Office.MsoControlType.msoControlButton,
				System.Type.Missing,
				System.Type.Missing,
				1,
				true);
			addedButton.Style = style;

			return AddButton(addedButton, ":toolbaritem:", caption, tooltip, face, mask, beginGroup, enabled, markerEventActionArg, enabledState);
		}

		/// <summary>
		/// Sets up an added menu or toolbar button and wraps it in a VisiCommandBarButton, whose
		/// clicks go to VT_Application.CommandBarButton_Click with the action in the Parameter.
		/// </summary>
		private VisiCommandBarButton AddButton(Office.CommandBarButton addedButton, string kind, string caption, string tooltip, System.Drawing.Image face, System.Drawing.Image mask, bool beginGroup, bool enabled, string markerEventActionArg, ButtonEnabled enabledState)
		{
			addedButton.Caption = caption;
			addedButton.TooltipText = tooltip;
			addedButton.BeginGroup = beginGroup;
			addedButton.Enabled = enabled;
			addedButton.Tag = VT_Application.GetInstance.ApplicationID + kind + markerEventActionArg;
			addedButton.Parameter = "/app=" + VT_Application.GetInstance.ApplicationID + "/action=" + markerEventActionArg;
			LoadResIconForCommandBarButton(addedButton, face, mask);

			VisiCommandBarButton visiCommandBarButton = new VisiCommandBarButton(this.m_visioApplication, addedButton, enabledState);

			// store a reference to the button so that it's wrapper handles its events and clean up.
			this.m_listOfUIItems.Add(visiCommandBarButton);

			return visiCommandBarButton;
		}
        #endregion
    }
}
