// The example host: it does Visio's part for the add-in, on the stand-in Visio of stubs/. It reads
// commands from standard input, one a line, prints what each did, and ends with its input.
using System;
using System.Collections.Generic;
using Extensibility;
using Microsoft.Office.Core;
using Visio = Microsoft.Office.Interop.Visio;
using Jalteren.VisiTools.VisiToolsToolbar_Addin;

namespace VisioHost
{
	/// <summary>
	/// Each input line is a command that acts either on the Visio application object or on the
	/// Connect add-in; "list" and "click" rebuild the menu view with Entries every time, so they
	/// show the current enabled states.
	/// </summary>
	internal static class Program
	{
		/// <summary>A command bar, menu, toolbar or item as the user sees it, and what a click on it does.</summary>
		private sealed class Entry
		{
			/// <summary>
			/// Indentation level for "list", printed as two spaces per level: 0 for bars, custom
			/// menus and toolbars, 1 for their items, and one more for each popup a control sits
			/// in.
			/// </summary>
			public int Depth;
			public string Caption;
			public string Path;
			public bool Enabled;
			/// <summary>
			/// Left null on top-level entries, so "click" never picks a bar, menu or toolbar
			/// heading.
			/// </summary>
			public Action Click;
		}

		[STAThread]
		private static void Main()
		{
			Visio.Application application = new Visio.Application();
			Connect addIn = null;
			// One empty array, passed by ref to every add-in call across load and unload.
			Array custom = new object[0];
			string line;

			while ((line = Console.ReadLine()) != null)
			{
				// The limit of 2 keeps spaces inside the argument: "open My Drawing.vsd" gives
				// command "open" and argument "My Drawing.vsd". A blank line yields the command
				// "", which does nothing.
				string[] words = line.Trim().Split(new char[] { ' ' }, 2);
				string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
				try
				{
					switch (words[0])
					{
						case "":
							break;
						case "version":
							application.Version = argument;
							Console.WriteLine("version " + application.Version);
							break;
						case "events":
							// A non-numeric argument makes short.Parse throw, and the catch below
							// prints it.
							application.EventsEnabled = short.Parse(argument);
							Console.WriteLine("events " + application.EventsEnabled);
							break;
						case "load":
							addIn = new Connect();
							// Same order a host uses: OnConnection, then OnStartupComplete;
							// "unload" runs OnBeginShutdown, then OnDisconnection.
							addIn.OnConnection(application, ext_ConnectMode.ext_cm_AfterStartup, addIn, ref custom);
							addIn.OnStartupComplete(ref custom);
							Console.WriteLine("loaded (events " + application.EventsEnabled + ")");
							break;
						case "unload":
							// Before any "load", addIn is null and the call throws into the catch
							// below.
							addIn.OnBeginShutdown(ref custom);
							addIn.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
							Console.WriteLine("unloaded");
							break;
						case "open":
							application.Documents.Add(argument);
							Console.WriteLine("opened " + argument + " (" + application.Windows.Count + " open)");
							break;
						case "close":
							// Only the active window's document is closed; with none open, nothing
							// is called.
							if (application.ActiveWindow == null)
								Console.WriteLine("no drawing is open");
							else
							{
								application.ActiveWindow.Document.Close();
								Console.WriteLine("closed (" + application.Windows.Count + " open)");
							}
							break;
						case "click":
							// Takes the first entry whose caption or full path matches. Captions
							// can repeat across bars, so a path like "Menu Bar/VisiTools/About
							// VisiTools..." picks one exactly.
							Entry clicked = Entries(application).Find(entry => (entry.Caption == argument || entry.Path == argument) && entry.Click != null);
							if (clicked == null)
								Console.WriteLine("no item " + argument);
							else if (!clicked.Enabled)
								Console.WriteLine(argument + " is disabled");
							else
							{
								clicked.Click();
								Console.WriteLine("clicked " + argument);
							}
							break;
						case "marker":
							Console.WriteLine("marker event " + application.QueueMarkerEvent(argument) + " " + argument);
							break;
						case "list":
							foreach (Entry entry in Entries(application))
								Console.WriteLine(new string(' ', 2 * entry.Depth) + entry.Caption + (entry.Enabled ? string.Empty : " (disabled)"));
							break;
						default:
							Console.WriteLine("unknown command " + words[0]);
							break;
					}
				}
				catch (Exception e)
				{
					// Prints the whole exception, stack trace included, and then reads the next
					// line.
					Console.WriteLine("error: " + e);
				}
			}
		}

		/// <summary>
		/// Every command bar with its controls, then the custom UIObject menus and toolbars with their
		/// items, each also found by its path ("Menu Bar/VisiTools/About VisiTools..."). A control's
		/// click executes it; an item's click runs its add-on, as Visio does.
		/// </summary>
		private static List<Entry> Entries(Visio.Application application)
		{
			List<Entry> entries = new List<Entry>();
			foreach (CommandBar bar in (CommandBars)application.CommandBars)
			{
				entries.Add(new Entry { Depth = 0, Caption = "command bar: " + bar.Name, Enabled = bar.Enabled });
				AddControls(entries, bar.Controls, 1, bar.Name);
			}
			// Custom menus and toolbars are skipped while they are null.
			if (application.CustomMenus != null)
				foreach (Visio.MenuSet menuSet in application.CustomMenus.MenuSets)
					foreach (Visio.Menu menu in menuSet.Menus)
					{
						entries.Add(new Entry { Depth = 0, Caption = "custom menu: " + menu.Caption, Enabled = true });
						foreach (Visio.MenuItem item in menu.MenuItems)
							AddItem(entries, application, item, "custom menus/" + menu.Caption);
					}
			if (application.CustomToolbars != null)
				foreach (Visio.ToolbarSet toolbarSet in application.CustomToolbars.ToolbarSets)
					foreach (Visio.Toolbar toolbar in toolbarSet.Toolbars)
					{
						entries.Add(new Entry { Depth = 0, Caption = "custom toolbar: " + toolbar.Caption, Enabled = true });
						foreach (Visio.ToolbarItem item in toolbar.ToolbarItems)
							AddItem(entries, application, item, "custom toolbars/" + toolbar.Caption);
					}
			return entries;
		}

		private static void AddControls(List<Entry> entries, CommandBarControls controls, int depth, string path)
		{
			foreach (CommandBarControl control in controls)
			{
				// The path joins captions with "/"; for a popup, the recursion gives its children
				// that path as their prefix and one more level of depth.
				entries.Add(new Entry { Depth = depth, Caption = control.Caption, Path = path + "/" + control.Caption, Enabled = control.Enabled, Click = control.Execute });
				CommandBarPopup popup = control as CommandBarPopup;
				if (popup != null)
					AddControls(entries, popup.Controls, depth + 1, path + "/" + control.Caption);
			}
		}

		private static void AddItem(List<Entry> entries, Visio.Application application, Visio.UIEntry item, string path)
		{
			// Custom items always sit at depth 1. The add-on is looked up by name only when the
			// item is clicked, so a missing add-on fails then, not while listing.
			entries.Add(new Entry { Depth = 1, Caption = item.Caption, Path = path + "/" + item.Caption, Enabled = item.Enabled, Click = () => application.Addons[item.AddOnName].Run(string.Empty) });
		}
	}
}
