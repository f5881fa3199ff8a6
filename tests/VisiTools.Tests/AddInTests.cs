using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Xunit;

namespace VisiTools.Tests
{
	/// <summary>
	/// The jobs of the add-in that Visio loads through Connect: its menu and toolbar, their states
	/// and clicks, the About box, the error dialog and the unload.
	/// </summary>
	public class AddInTests
	{
		[Fact]
		public void Load_AddsEachRegisteredToolAsAddon_AndBuildsMenuAndToolbar_LeavingOutMissingFiles()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Tool("Gone Tool", "Gone", "/nonexistent/Gone.exe").Load())
			{
				// The menu lists the loaded tools and then About, while the toolbar carries only
				// the tools.
				Assert.Equal(new[] { "Test Tool", "About VisiTools..." }, Host.Captions(host.Menu("VisiTools").Controls));
				Assert.Equal(new[] { "Test Tool" }, Host.Captions(host.Bars["VisiTools"].Controls));
				Assert.Equal("TestTool", host.Visio.Addons["TestTool"].Name);
				Assert.Throws<COMException>(() => host.Visio.Addons["Gone"]);
			}
		}

		[Fact]
		public void Load_WithEventsOff_AsksToTurnThemOn()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile))
			{
				// With events off before Load, the add-in asks once with a Yes/No box; pressing
				// Yes must set EventsEnabled back to 1.
				host.Visio.EventsEnabled = 0;
				using (Dialogs dialogs = new Dialogs(form => Dialogs.Press(form, "Yes")))
				{
					host.Load();
					Assert.Equal("MessageBoxForm: VisiTools 2003\nYes\nNo", dialogs.Shown.Single());
				}
				Assert.Equal(1, host.Visio.EventsEnabled);

				// Declined, events stay off and the items do not follow the drawing window.
				host.Visio.EventsEnabled = 0;
				using (new Dialogs(form => Dialogs.Press(form, "No")))
					host.Load();
				host.Visio.Documents.Add("d1");
				Assert.Equal(0, host.Visio.EventsEnabled);
				Assert.False(Host.Find(host.Menu("VisiTools").Controls, "Test Tool").Enabled);
			}
		}

		[Fact]
		public void ToolItems_AreEnabledWhileADrawingIsOpen_AboutAlways()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Load())
			{
				CommandBarControl menuItem = Host.Find(host.Menu("VisiTools").Controls, "Test Tool");
				CommandBarControl about = Host.Find(host.Menu("VisiTools").Controls, "About VisiTools...");
				CommandBarControl button = Host.Find(host.Bars["VisiTools"].Controls, "Test Tool");
				// No drawing is open yet, so neither the menu item nor the button may be enabled.
				Assert.False(menuItem.Enabled || button.Enabled);

				host.Visio.Documents.Add("d1");
				Assert.True(menuItem.Enabled && button.Enabled);

				// Closing the active d2 makes d1's window active again, so the items stay enabled;
				// closing d1 too leaves ActiveWindow null and disables them, while About stays
				// enabled throughout.
				host.Visio.Documents.Add("d2");
				host.Visio.ActiveWindow.Document.Close();
				Assert.True(menuItem.Enabled && button.Enabled);

				host.Visio.ActiveWindow.Document.Close();
				Assert.False(menuItem.Enabled || button.Enabled);
				Assert.True(about.Enabled);
			}
		}

		[Fact]
		public void ClickingAToolsMenuItemOrButton_RunsTheTool()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Load())
			{
				host.Visio.Documents.Add("d1");
				Host.Find(host.Menu("VisiTools").Controls, "Test Tool").Execute();
				Host.Find(host.Bars["VisiTools"].Controls, "Test Tool").Execute();
				// The menu item and the button each run the tool once, giving 2.
				Assert.Equal(2, Host.ToolRuns(2));
			}
		}

		[Fact]
		public void ClickParameter_TrimsItsKeys_LastActionWins_EmptyOrUnknownActionRunsNothing()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Load())
			{
				host.Visio.Documents.Add("d1");
				CommandBarControl menuItem = Host.Find(host.Menu("VisiTools").Controls, "Test Tool");

				// An empty action runs nothing and Gone is not an add-on, so neither call runs a
				// tool. In the third string the keys carry spaces and action appears twice: the
				// later action=TestTool wins over Unknown, so the total is 1.
				menuItem.Parameter = "/app=visitools/action=";
				menuItem.Execute();
				menuItem.Parameter = "/app=visitools/action=Gone";
				menuItem.Execute();
				menuItem.Parameter = "/app=visitools/ action=Unknown / action=TestTool ";
				menuItem.Execute();
				Assert.Equal(1, Host.ToolRuns(1));
			}
		}

		[Fact]
		public void About_ShowsTheAddInsVersion_AndTheInstalledComponents()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Load())
			using (Dialogs dialogs = new Dialogs(form => Dialogs.Press(form, "OK")))
			{
				Host.Find(host.Menu("VisiTools").Controls, "About VisiTools...").Execute();

				string about = dialogs.Shown.Single();
				Assert.StartsWith("AboutForm: About VisiTools", about);
				// The About text must show the version of the assembly holding Connect.
				Assert.Contains("VisiTools " + typeof(Jalteren.VisiTools.VisiToolsToolbar_Addin.Connect).Assembly.GetName().Version, about);
				Assert.Contains("\nHostStandIn 1.0.0 (", about);
			}
		}

		[Fact]
		public void AFailureOnTheWay_ShowsTheErrorDialog_AndTheJobGoesOn()
		{
			// A text file named Broken.exe lets the tool's file exist but fail when used, so Load
			// meets an error part way.
			string broken = Path.Combine(Path.GetTempPath(), "Broken.exe");
			File.WriteAllText(broken, "not an assembly");
			using (Host host = new Host().Tool("Broken Tool", "Broken", broken))
			using (Dialogs dialogs = new Dialogs(form => Dialogs.Press(form, "OK")))
			{
				host.Load();

				Assert.NotEmpty(dialogs.Shown);
				// Replacing CRLF with a space lets the pattern's .* run across the message's
				// lines. Every dialog shown must be the error form.
				Assert.All(dialogs.Shown, shown => Assert.Matches("^TerminalForm: .*\nVisiTools error:.*An unexpected error occurred in VisiTools.", shown.Replace("\r\n", " ")));
				// The menu is still complete after the error, so the load carried on.
				Assert.Equal(new[] { "Broken Tool", "About VisiTools..." }, Host.Captions(host.Menu("VisiTools").Controls));
			}
		}

		[Fact]
		public void Unload_RemovesMenuAndToolbar_AndLeavesTheApplicationsEvents()
		{
			using (Host host = new Host().Tool("Test Tool", "TestTool", Host.ToolFile).Load())
			{
				CommandBarControl menuItem = Host.Find(host.Menu("VisiTools").Controls, "Test Tool");
				// A control captured before Unload must stay disabled when a drawing opens and run
				// nothing when executed, showing the add-in's handlers are gone.
				host.Unload();

				Assert.Null(host.Menu("VisiTools"));
				Assert.Null(host.Bars["VisiTools"]);
				host.Visio.Documents.Add("d1");
				Assert.False(menuItem.Enabled);
				menuItem.Execute();
				Assert.Equal(0, Host.ToolRuns(0));
				// A second Unload must not throw.
				host.Unload();
			}
		}
	}
}
