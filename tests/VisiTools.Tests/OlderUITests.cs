using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Xunit;
using Visio = Microsoft.Office.Interop.Visio;

namespace VisiTools.Tests
{
	/// <summary>
	/// The older menus and toolbar, which the add-in builds when the BuildVisiToolsUI marker event
	/// arrives: by UIObject or by command bars, as the registry says, and the Visio 2002 warning.
	/// </summary>
	public class OlderUITests
	{
		private const int DrawingSet = (int)Visio.VisUIObjSets.visUIObjSetDrawing;

		[Fact]
		public void EnableMenuAndEnableToolbar_EachGateTheirPart()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Load())
			{
				// With neither EnableMenu nor EnableToolbar set, the event builds nothing; with
				// EnableMenu alone, only the menu appears.
				host.Visio.QueueMarkerEvent("BuildVisiToolsUI");
				Assert.Null(host.Menu("VisiTools 2003"));
				Assert.Null(host.Bars["VisiTools 2003"]);

				host.Setting("EnableMenu", 1);
				host.Visio.QueueMarkerEvent("BuildVisiToolsUI");
				Assert.NotNull(host.Menu("VisiTools 2003"));
				Assert.Null(host.Bars["VisiTools 2003"]);
			}
		}

		[Fact]
		public void WithUIObject_MenuAndToolbarGoIntoCopiesOfTheBuiltInOnes()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Setting("EnableMenu", 1).Setting("EnableToolbar", 1).Setting("UseUIObject", 1).Load())
			{
				Visio.Menus builtInMenus = host.Visio.BuiltInMenus.MenuSets.get_ItemAtID(DrawingSet).Menus;
				// Nine named built-in menus, Menu 0 to Menu 8, give the inserted menu a position
				// to check.
				for (int i = 0; i < 9; i++)
					builtInMenus.AddAt(i).Caption = "Menu " + i;

				host.Visio.QueueMarkerEvent("BuildVisiToolsUI");

				Assert.Equal(9, builtInMenus.Count);
				// In the copy, the VisiTools menu sits at index 7, among the nine built-in menus.
				Visio.Menu menu = host.Visio.CustomMenus.MenuSets.get_ItemAtID(DrawingSet).Menus[7];
				Visio.Toolbar toolbar = host.Visio.CustomToolbars.ToolbarSets[0].Toolbars[0];
				Visio.MenuItem menuItem = menu.MenuItems[0];
				Visio.ToolbarItem toolbarItem = toolbar.ToolbarItems[0];
				Assert.Equal("VisiTools 2003", menu.Caption);
				Assert.Equal("VisiTools 2003", toolbar.Caption);
				Assert.Equal(new[] { "Test Tool", "TestTool", "Test Tool", "TestTool" }, new[] { menuItem.Caption, menuItem.AddOnName, toolbarItem.Caption, toolbarItem.AddOnName });
				// Items are built disabled while no drawing is open.
				Assert.False(menuItem.Enabled || toolbarItem.Enabled);

				Visio.Document drawing = host.Visio.Documents.Add("d1");
				Assert.True(menuItem.Enabled && toolbarItem.Enabled);

				// A drawing's own menus may hold the VisiTools menu without this tool's item.
				Visio.UIObject ownMenus = host.Visio.CustomMenus.Clone;
				ownMenus.MenuSets.get_ItemAtID(DrawingSet).Menus[7].MenuItems[0].AddOnName = "OtherTool";
				drawing.SetCustomMenus(ownMenus);
				host.Visio.Documents.Add("d2");
				Assert.True(menuItem.Enabled && toolbarItem.Enabled);

				// A click on the item has the host run its add-on.
				host.Visio.Addons[menuItem.AddOnName].Run(string.Empty);
				Assert.Equal(1, Host.ToolRuns(1));
			}
		}

		[Fact]
		public void WithCommandBars_ToolItemsFollowTheDrawingWindow()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Setting("EnableMenu", 1).Setting("EnableToolbar", 1).Load())
			{
				host.Visio.QueueMarkerEvent("BuildVisiToolsUI");
				CommandBarControl menuItem = Host.Find(host.Menu("VisiTools 2003").Controls, "Test Tool");
				CommandBarControl button = Host.Find(host.Bars["VisiTools 2003"].Controls, "Test Tool");
				// The command-bar items start disabled, enable when d1 opens and disable again
				// when its document closes.
				Assert.False(menuItem.Enabled || button.Enabled);

				host.Visio.Documents.Add("d1");
				Assert.True(menuItem.Enabled && button.Enabled);

				host.Visio.ActiveWindow.Document.Close();
				Assert.False(menuItem.Enabled || button.Enabled);
			}
		}

		[Fact]
		public void WithCommandBars_ClicksRunTheTool_OpenAbout_AndReportAnUnknownAddon()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Setting("EnableMenu", 1).Setting("EnableToolbar", 1).Load())
			using (Dialogs dialogs = new Dialogs(form => Dialogs.Press(form, "OK")))
			{
				host.Visio.QueueMarkerEvent("BuildVisiToolsUI");
				host.Visio.Documents.Add("d1");
				CommandBarControls menu = host.Menu("VisiTools 2003").Controls;

				Host.Find(menu, "Test Tool").Execute();
				Host.Find(host.Bars["VisiTools 2003"].Controls, "Test Tool").Execute();
				Assert.Equal(2, Host.ToolRuns(2));

				CommandBarControl about = Host.Find(menu, "About VisiTools...");
				// About carries the tag About, which is how its click is told apart from a tool's.
				Assert.Equal("About", about.Tag);
				about.Execute();
				Assert.StartsWith("AboutForm: ", dialogs.Shown.Single());

				// An unknown parameter on a tool item must end in the error form rather than a
				// tool run.
				Host.Find(menu, "Test Tool").Parameter = "Unknown";
				Host.Find(menu, "Test Tool").Execute();
				Assert.StartsWith("TerminalForm: ", dialogs.Shown.Last());
			}
		}

		[Fact]
		public void Visio2002_WarnsAndBuildsNothing_UntilVisio10Compatible()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Setting("EnableMenu", 1).Setting("UseUIObject", 1).Load())
			using (Dialogs dialogs = new Dialogs(form => { Dialogs.Controls(form).OfType<System.Windows.Forms.CheckBox>().Single().Checked = true; Dialogs.Press(form, "OK"); }))
			{
				// With version 10.0 and no Visio10Compatible setting, the add-in warns and leaves
				// CustomMenus null.
				host.Visio.Version = "10.0";
				host.Visio.QueueMarkerEvent("BuildVisiToolsUI");
				Assert.Matches("^WarningForm: VisiTools warning\n.*Do not show warnings.*\nVisiTools 2003 is not compatible with Visio 2002.", dialogs.Shown.Single());
				Assert.Null(host.Visio.CustomMenus);
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Jalteren\VisiTools_2003"))
					Assert.Equal("0", key.GetValue("ShowWarnings"));

				// The ticked box stops a second warning, and still nothing is built.
				host.Visio.QueueMarkerEvent("BuildVisiToolsUI");
				Assert.Single(dialogs.Shown);
				Assert.Null(host.Visio.CustomMenus);

				host.Setting("Visio10Compatible", 1);
				host.Visio.QueueMarkerEvent("BuildVisiToolsUI");
				Assert.Equal("VisiTools 2003", host.Visio.CustomMenus.MenuSets.get_ItemAtID(DrawingSet).Menus[0].Caption);
			}
		}

		[Fact]
		public void Unload_RemovesTheUIObjectMenuAndToolbar_AndLeavesTheApplicationsEvents()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Setting("EnableMenu", 1).Setting("EnableToolbar", 1).Setting("UseUIObject", 1).Load())
			{
				host.Visio.QueueMarkerEvent("BuildVisiToolsUI");
				host.Unload();

				// Unload must empty the custom menu set and toolbar set it filled.
				Assert.Equal(0, host.Visio.CustomMenus.MenuSets.get_ItemAtID(DrawingSet).Menus.Count);
				Assert.Equal(0, host.Visio.CustomToolbars.ToolbarSets[0].Toolbars.Count);
				// Opening and closing a drawing after Unload raises window events; nothing may
				// throw, since the add-in's handlers should be gone.
				host.Visio.Documents.Add("d1");
				host.Visio.ActiveWindow.Document.Close();
			}
		}
	}
}
