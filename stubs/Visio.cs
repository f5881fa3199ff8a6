// Stand-in for Visio's type library (Microsoft.Office.Interop.Visio), which cannot be had here.
// It keeps the host's documents, windows, add-ons and UI in memory and raises the host's events;
// nothing is drawn. The host program and the tests create the Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

#pragma warning disable 67 // events that nothing here raises: no shape is selected, no window resized

namespace Microsoft.Office.Interop.Visio
{
	public enum VisUIObjSets { visUIObjSetDrawing = 2 }

	public enum VisSelectionIteratorTypes { visSelModeSkipSub = 0x400 }

	public delegate void EApplication_MarkerEventEventHandler(Application app, int SequenceNum, string ContextString);
	public delegate void EApplication_NoEventsPendingEventHandler(Application app);
	public delegate void EApplication_VisioIsIdleEventHandler(Application app);
	public delegate void EApplication_AppObjActivatedEventHandler(Application app);
	public delegate void EApplication_WindowOpenedEventHandler(Window Window);
	public delegate void EApplication_WindowActivatedEventHandler(Window Window);
	public delegate void EApplication_WindowChangedEventHandler(Window Window);
	public delegate void EApplication_BeforeWindowClosedEventHandler(Window Window);
	public delegate void EApplication_SelectionChangedEventHandler(Window Window);
	public delegate void EApplication_BeforeDocumentCloseEventHandler(Document doc);

	/// <summary>The host. Events are raised only while EventsEnabled is non-zero.</summary>
	public class Application
	{
		private readonly Microsoft.Office.Core.CommandBars m_commandBars = new Microsoft.Office.Core.CommandBars();
		private readonly UIObject m_builtInToolbars = new UIObject();
		private int m_sequenceNum;

		public Application()
		{
			Version = "11.0";
			EventsEnabled = 1;
			Windows = new Windows();
			Documents = new Documents(this);
			Addons = new Addons();
			BuiltInMenus = new UIObject();
			// The same object comes back on every read of BuiltInMenus here, with one empty
			// drawing menu set; Visio returns a fresh copy of its built-in menus on each read, so
			// changes made to this one last only in this stub.
			BuiltInMenus.MenuSets.Insert(0).m_setId = (int)VisUIObjSets.visUIObjSetDrawing;
			m_builtInToolbars.ToolbarSets.Insert(0).m_setId = (int)VisUIObjSets.visUIObjSetDrawing;
		}

		/// <summary>Settable here: the host's version is the host's choice ("10.0" is Visio 2002).</summary>
		public string Version { get; set; }
		public short EventsEnabled { get; set; }
		/// <summary>0: there is no window.</summary>
		public int WindowHandle32 { get { return 0; } }
		/// <summary>Null when no drawing is open.</summary>
		public Window ActiveWindow { get; internal set; }
		public Windows Windows { get; private set; }
		public Documents Documents { get; private set; }
		public Addons Addons { get; private set; }
		public object CommandBars { get { return m_commandBars; } }
		public UIObject BuiltInMenus { get; private set; }
		public UIObject CustomMenus { get; private set; }
		public UIObject CustomToolbars { get; private set; }

		public UIObject get_BuiltInToolbars(int fIgnored)
		{
			// The same toolbar object is returned on every call; Visio returns a new copy of the
			// built-in toolbars each time.
			return m_builtInToolbars;
		}

		public void SetCustomMenus(UIObject MenusObject)
		{
			CustomMenus = MenusObject;
		}

		public void SetCustomToolbars(UIObject ToolbarsObject)
		{
			CustomToolbars = ToolbarsObject;
		}

		public int QueueMarkerEvent(string ContextString)
		{
			int sequenceNum = ++m_sequenceNum;
			// The event is raised at once, inside this call, before the sequence number is
			// returned; Visio queues it and raises it later, after events already pending.
			if (EventsEnabled != 0 && MarkerEvent != null)
				MarkerEvent(this, sequenceNum, ContextString);
			return sequenceNum;
		}

		public event EApplication_MarkerEventEventHandler MarkerEvent;
		public event EApplication_NoEventsPendingEventHandler NoEventsPending;
		public event EApplication_VisioIsIdleEventHandler VisioIsIdle;
		public event EApplication_AppObjActivatedEventHandler AppObjActivated;
		public event EApplication_WindowOpenedEventHandler WindowOpened;
		public event EApplication_WindowActivatedEventHandler WindowActivated;
		public event EApplication_WindowChangedEventHandler WindowChanged;
		public event EApplication_BeforeWindowClosedEventHandler BeforeWindowClosed;
		public event EApplication_SelectionChangedEventHandler SelectionChanged;
		public event EApplication_BeforeDocumentCloseEventHandler BeforeDocumentClose;

		internal void OnWindowOpened(Window window)
		{
			if (EventsEnabled != 0 && WindowOpened != null)
				WindowOpened(window);
			if (EventsEnabled != 0 && WindowActivated != null)
				WindowActivated(window);
			OnNoEventsPending();
			if (EventsEnabled != 0 && VisioIsIdle != null)
				VisioIsIdle(this);
		}

		internal void OnBeforeWindowClosed(Window window)
		{
			if (EventsEnabled != 0 && BeforeWindowClosed != null)
				BeforeWindowClosed(window);
		}

		internal void OnBeforeDocumentClose(Document document)
		{
			if (EventsEnabled != 0 && BeforeDocumentClose != null)
				BeforeDocumentClose(document);
		}

		internal void OnNoEventsPending()
		{
			if (EventsEnabled != 0 && NoEventsPending != null)
				NoEventsPending(this);
		}
	}

	public class Documents : IEnumerable
	{
		private readonly Application m_application;
		private readonly List<Document> m_documents = new List<Document>();

		internal Documents(Application application)
		{
			m_application = application;
		}

		public int Count { get { return m_documents.Count; } }

		/// <summary>A new drawing in a new window, which becomes the active window.</summary>
		public Document Add(string FileName)
		{
			// FileName is ignored and every call gives an empty drawing, whereas Visio opens the
			// named file or template.
			Document document = new Document(m_application, m_documents);
			m_documents.Add(document);
			Window window = new Window(m_application, document);
			m_application.Windows.m_windows.Add(window);
			m_application.ActiveWindow = window;
			m_application.OnWindowOpened(window);
			return document;
		}

		public IEnumerator GetEnumerator()
		{
			return m_documents.GetEnumerator();
		}
	}

	public class Document
	{
		private readonly Application m_application;
		private readonly List<Document> m_documents;

		internal Document(Application application, List<Document> documents)
		{
			m_application = application;
			m_documents = documents;
		}

		/// <summary>Null until the drawing is given custom UI of its own.</summary>
		public UIObject CustomMenus { get; private set; }
		public UIObject CustomToolbars { get; private set; }

		public void SetCustomMenus(UIObject MenusObject)
		{
			CustomMenus = MenusObject;
		}

		public void SetCustomToolbars(UIObject ToolbarsObject)
		{
			CustomToolbars = ToolbarsObject;
		}

		public void Close()
		{
			m_application.OnBeforeDocumentClose(this);
			foreach (Window window in m_application.Windows.m_windows.FindAll(window => window.Document == this))
				window.Close();
			m_documents.Remove(this);
		}
	}

	public class Windows
	{
		internal readonly List<Window> m_windows = new List<Window>();

		public int Count { get { return m_windows.Count; } }
	}

	public class Window
	{
		internal Window(Application application, Document document)
		{
			Application = application;
			Document = document;
			Selection = new Selection();
		}

		public Application Application { get; private set; }
		public Document Document { get; private set; }
		public Selection Selection { get; private set; }

		/// <summary>BeforeWindowClosed comes while the window is still counted.</summary>
		public void Close()
		{
			Application.OnBeforeWindowClosed(this);
			List<Window> windows = Application.Windows.m_windows;
			windows.Remove(this);
			if (Application.ActiveWindow == this)
				Application.ActiveWindow = windows.Count > 0 ? windows[windows.Count - 1] : null;
			Application.OnNoEventsPending();
		}
	}

	public class Selection
	{
		public Selection()
		{
			IterationMode = (int)VisSelectionIteratorTypes.visSelModeSkipSub;
		}

		/// <summary>Nothing is selected: no shapes exist here.</summary>
		public int Count { get { return 0; } }
		public int IterationMode { get; set; }
	}

	public class Addons
	{
		private readonly List<Addon> m_addons = new List<Addon>();

		/// <summary>An add-on named after the file without its extension.</summary>
		public Addon Add(string FileName)
		{
			Addon addon = new Addon(FileName);
			m_addons.Add(addon);
			return addon;
		}

		/// <summary>An unknown name throws, as the host does.</summary>
		public Addon this[object Index]
		{
			get
			{
				// Only a string name is matched, so a numeric index always throws here, unlike
				// Visio, which also accepts an index into the collection.
				Addon addon = m_addons.Find(item => string.Equals(item.Name, Index as string, StringComparison.OrdinalIgnoreCase));
				if (addon == null)
					throw new COMException("Invalid parameter: no add-on named '" + Index + "'.");
				return addon;
			}
		}
	}

	public class Addon
	{
		private readonly string m_fileName;

		internal Addon(string fileName)
		{
			m_fileName = fileName;
		}

		public string Name { get { return Path.GetFileNameWithoutExtension(m_fileName); } }

		/// <summary>Starts the add-on's file as a process with that argument string.</summary>
		public void Run(string ArgString)
		{
			Process.Start(m_fileName, ArgString);
		}
	}

	/// <summary>A menu and toolbar tree. UpdateUI would have the host redraw it; here nothing is drawn.</summary>
	public class UIObject
	{
		public UIObject()
		{
			MenuSets = new MenuSets();
			ToolbarSets = new ToolbarSets();
		}

		public MenuSets MenuSets { get; private set; }
		public ToolbarSets ToolbarSets { get; private set; }

		/// <summary>A deep copy.</summary>
		public UIObject Clone
		{
			get
			{
				UIObject copy = new UIObject();
				MenuSets.CopyTo(copy.MenuSets);
				ToolbarSets.CopyTo(copy.ToolbarSets);
				return copy;
			}
		}

		public void UpdateUI()
		{
		}
	}

	/// <summary>A part of a UIObject's tree.</summary>
	public abstract class UIPart
	{
		internal IList m_owner;

		internal abstract void CopyTo(UIPart copy);
	}

	/// <summary>A 0-based list of parts: the shape that sets, menus, toolbars and their items share.</summary>
	public abstract class UIList<T> : IEnumerable where T : UIPart, new()
	{
		internal readonly List<T> m_items = new List<T>();

		public int Count { get { return m_items.Count; } }
		public T this[int lIndex] { get { return m_items[lIndex]; } }

		/// <summary>Inserts a new part at that place, or at the end.</summary>
		internal T Insert(int index)
		{
			T item = new T { m_owner = m_items };
			m_items.Insert(Math.Max(0, Math.Min(index, m_items.Count)), item);
			return item;
		}

		internal void CopyTo(UIList<T> copy)
		{
			foreach (T item in m_items)
				item.CopyTo(copy.Insert(copy.Count));
		}

		public IEnumerator GetEnumerator()
		{
			return m_items.GetEnumerator();
		}
	}

	/// <summary>A set, a menu or a toolbar: a caption and the list of its parts.</summary>
	public abstract class UIGroup<TList, TItem> : UIPart where TList : UIList<TItem>, new() where TItem : UIPart, new()
	{
		internal readonly TList m_parts = new TList();
		internal int m_setId;

		protected UIGroup()
		{
			Caption = string.Empty;
		}

		public string Caption { get; set; }

		public void Delete()
		{
			m_owner.Remove(this);
		}

		internal override void CopyTo(UIPart copy)
		{
			UIGroup<TList, TItem> group = (UIGroup<TList, TItem>)copy;
			group.Caption = Caption;
			group.m_setId = m_setId;
			m_parts.CopyTo(group.m_parts);
		}
	}

	/// <summary>What a menu item and a toolbar item share.</summary>
	public abstract class UIEntry : UIPart
	{
		internal string m_iconFileName;

		protected UIEntry()
		{
			Caption = MiniHelp = AddOnName = string.Empty;
			Enabled = true;
		}

		public string Caption { get; set; }
		public string MiniHelp { get; set; }
		/// <summary>The add-on the host runs when the item is clicked.</summary>
		public string AddOnName { get; set; }
		public bool Enabled { get; set; }

		public void IconFileName(string IconFileName)
		{
			m_iconFileName = IconFileName;
		}

		internal override void CopyTo(UIPart copy)
		{
			UIEntry entry = (UIEntry)copy;
			entry.Caption = Caption;
			entry.MiniHelp = MiniHelp;
			entry.AddOnName = AddOnName;
			entry.Enabled = Enabled;
			entry.m_iconFileName = m_iconFileName;
		}
	}

	public class MenuSets : UIList<MenuSet>
	{
		public MenuSet get_ItemAtID(int lID)
		{
			MenuSet menuSet = m_items.Find(item => item.SetID == lID);
			if (menuSet == null)
				throw new COMException("Invalid menu set ID " + lID + ".");
			return menuSet;
		}
	}

	public class MenuSet : UIGroup<Menus, Menu>
	{
		public int SetID { get { return m_setId; } }
		public Menus Menus { get { return m_parts; } }
	}

	public class Menus : UIList<Menu>
	{
		public Menu AddAt(int lIndex)
		{
			return Insert(lIndex);
		}
	}

	public class Menu : UIGroup<MenuItems, MenuItem>
	{
		public MenuItems MenuItems { get { return m_parts; } }
	}

	public class MenuItems : UIList<MenuItem>
	{
		public MenuItem Add()
		{
			return Insert(Count);
		}
	}

	public class MenuItem : UIEntry
	{
	}

	public class ToolbarSets : UIList<ToolbarSet>
	{
		public ToolbarSet get_ItemAtID(int lID)
		{
			ToolbarSet toolbarSet = m_items.Find(item => item.SetID == lID);
			if (toolbarSet == null)
				throw new COMException("Invalid toolbar set ID " + lID + ".");
			return toolbarSet;
		}
	}

	public class ToolbarSet : UIGroup<Toolbars, Toolbar>
	{
		public int SetID { get { return m_setId; } }
		public Toolbars Toolbars { get { return m_parts; } }
	}

	public class Toolbars : UIList<Toolbar>
	{
		public Toolbar Add()
		{
			return Insert(Count);
		}
	}

	public class Toolbar : UIGroup<ToolbarItems, ToolbarItem>
	{
		public ToolbarItems ToolbarItems { get { return m_parts; } }
	}

	public class ToolbarItems : UIList<ToolbarItem>
	{
		public ToolbarItem Add()
		{
			return Insert(Count);
		}
	}

	public class ToolbarItem : UIEntry
	{
	}
}
