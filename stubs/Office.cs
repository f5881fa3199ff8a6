// Stand-in for Office's command bars (Microsoft.Office.Core), which cannot be had here. The bars,
// their controls and their clicks live in memory; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Office.Core
{
	public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }

	public enum MsoButtonStyle { msoButtonIconAndCaption = 3 }

	public enum MsoBarPosition { msoBarTop = 1, msoBarMenuBar = 6 }

	/// <summary>The add-in names the type alone.</summary>
	public enum MsoButtonState { }

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	/// <summary>The host's command bars; a new instance holds the bar named "Menu Bar".</summary>
	public class CommandBars : IEnumerable
	{
		private readonly List<CommandBar> m_bars = new List<CommandBar>();

		public CommandBars()
		{
			Add("Menu Bar", MsoBarPosition.msoBarMenuBar, true, false).Visible = true;
		}

		/// <summary>The bar of that name, or null when there is none.</summary>
		public CommandBar this[object Index]
		{
			get { return m_bars.Find(bar => Equals(bar.Name, Index)); }
		}

		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			CommandBar bar = new CommandBar(m_bars, (string)Name);
			m_bars.Add(bar);
			return bar;
		}

		/// <summary>Every control in every bar, popups included, that fits; empty when none.</summary>
		public CommandBarControls FindControls(object Type, object Id, object Tag, object Visible)
		{
			CommandBarControls found = new CommandBarControls(null);
			foreach (CommandBar bar in m_bars)
				bar.Find(Type, Id, Tag, Visible, true, found.m_controls);
			return found;
		}

		public IEnumerator GetEnumerator()
		{
			return m_bars.GetEnumerator();
		}
	}

	public class CommandBar
	{
		private readonly IList m_owner;

		internal CommandBar(IList owner, string name)
		{
			m_owner = owner;
			Name = name;
			Enabled = true;
			Controls = new CommandBarControls(this);
		}

		public string Name { get; set; }
		public bool Enabled { get; set; }
		public bool Visible { get; set; }
		public CommandBarControls Controls { get; private set; }

		/// <summary>The first control that fits, or null; Recursive searches popups too.</summary>
		public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
		{
			List<CommandBarControl> found = new List<CommandBarControl>();
			Find(Type, Id, Tag, Visible, Equals(Recursive, true), found);
			return found.Count > 0 ? found[0] : null;
		}

		internal void Find(object type, object id, object tag, object visible, bool recursive, List<CommandBarControl> found)
		{
			foreach (CommandBarControl control in Controls)
			{
				if (control.Fits(type, id, tag, visible))
					found.Add(control);
				CommandBarPopup popup = control as CommandBarPopup;
				if (recursive && popup != null)
					popup.CommandBar.Find(type, id, tag, visible, true, found);
			}
		}

		/// <summary>Removes the bar from the host's command bars.</summary>
		public void Delete()
		{
			if (m_owner != null)
				m_owner.Remove(this);
		}
	}

	public class CommandBarControls : IEnumerable
	{
		private readonly CommandBar m_bar;
		internal readonly List<CommandBarControl> m_controls = new List<CommandBarControl>();

		internal CommandBarControls(CommandBar bar)
		{
			m_bar = bar;
		}

		public int Count { get { return m_controls.Count; } }

		/// <summary>1-based, as Office's.</summary>
		public CommandBarControl this[object Index]
		{
			get { return m_controls[Convert.ToInt32(Index) - 1]; }
		}

		/// <summary>A popup for msoControlPopup, else a button; Before is 1-based, missing means at the end.</summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			MsoControlType type = Type is MsoControlType ? (MsoControlType)Type : MsoControlType.msoControlButton;
			CommandBarControl control = type == MsoControlType.msoControlPopup ? (CommandBarControl)new CommandBarPopup() : new CommandBarButton();
			control.m_controls = m_controls;
			control.m_type = type;
			control.m_id = Id is int ? (int)Id : 1;
			control.Parameter = Parameter as string ?? string.Empty;
			int index = Before is Missing ? m_controls.Count : Convert.ToInt32(Before) - 1;
			m_controls.Insert(Math.Max(0, Math.Min(index, m_controls.Count)), control);
			return control;
		}

		public IEnumerator GetEnumerator()
		{
			return m_controls.GetEnumerator();
		}
	}

	public class CommandBarControl
	{
		internal List<CommandBarControl> m_controls;
		internal MsoControlType m_type;
		internal int m_id;

		public CommandBarControl()
		{
			Caption = Tag = TooltipText = Parameter = string.Empty;
			Enabled = Visible = true;
		}

		public string Caption { get; set; }
		public string Tag { get; set; }
		public string TooltipText { get; set; }
		public string Parameter { get; set; }
		public bool BeginGroup { get; set; }
		public bool Enabled { get; set; }
		public bool Visible { get; set; }

		/// <summary>Removes the control from its bar.</summary>
		public void Delete(object Temporary)
		{
			m_controls.Remove(this);
		}

		/// <summary>What a click does.</summary>
		public virtual void Execute()
		{
		}

		/// <summary>A missing criterion fits any control; Visible true asks for visible ones only.</summary>
		internal bool Fits(object type, object id, object tag, object visible)
		{
			return (type is Missing || Equals(type, m_type)) && (id is Missing || Equals(id, m_id))
				&& (tag is Missing || Equals(tag, Tag)) && (!Equals(visible, true) || Visible);
		}
	}

	public class CommandBarPopup : CommandBarControl
	{
		public CommandBarPopup()
		{
			CommandBar = new CommandBar(null, string.Empty);
		}

		/// <summary>The popup's own sub-bar.</summary>
		public CommandBar CommandBar { get; private set; }
		public CommandBarControls Controls { get { return CommandBar.Controls; } }
	}

	public class CommandBarButton : CommandBarControl
	{
		public MsoButtonStyle Style { get; set; }
		public stdole.IPictureDisp Picture { get; set; }
		public stdole.IPictureDisp Mask { get; set; }

		public event _CommandBarButtonEvents_ClickEventHandler Click;

		/// <summary>A click raises Click.</summary>
		public override void Execute()
		{
			bool cancelDefault = false;
			if (Click != null)
				Click(this, ref cancelDefault);
		}
	}
}
