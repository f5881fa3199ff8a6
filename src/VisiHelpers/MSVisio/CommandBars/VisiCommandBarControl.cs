using Jalteren.VisiTools.VisiToolsToolbar_Addin;
using Office = Microsoft.Office.Core;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiHelpers.MSVisio.CommandBars
{
	/// <summary>
	/// Encapsulates a control of a Microsoft CommandBar and keeps its enabled state in line with the active window.
	/// </summary>
	internal abstract class VisiCommandBarControl : IVisiCommandBar
	{
		// The control whose enabled state is kept
		private Office.CommandBarControl m_control;

		// The Visio application whose events drive the state
		private Visio.Application m_visioApplication;
		private ButtonEnabled m_enabledState = ButtonEnabled.AlwaysActive;

		// Needed for when the DLL exits. Ensures proper cleanup
		private bool disposed = false;

		protected VisiCommandBarControl(Visio.Application visioApplication, Office.CommandBarControl control, ButtonEnabled enabledState)
		{
			m_control = control;
			m_enabledState = enabledState;
			m_visioApplication = visioApplication;

			VisioEvents_Connect();
		}

		/// <summary>
		/// The wrapped control.
		/// </summary>
		protected Office.CommandBarControl Control
		{
			get { return m_control; }
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					VisioEvents_Disconnect();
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

		~VisiCommandBarControl()
		{
			Dispose(false);
		}

		public void UpdateState(Visio.Window visioWindow)
		{
			// AlwaysActive and AlwaysDisabled controls keep whatever state they already have.
			if ((m_enabledState == ButtonEnabled.AlwaysActive) || (m_enabledState == ButtonEnabled.AlwaysDisabled))
				return;

			bool newState = false;

			switch (m_enabledState)
			{
				case ButtonEnabled.DocumentActive:
					if ( (visioWindow != null) && (visioWindow.Document != null) )
						newState = true;
					break;
				case ButtonEnabled.SelectionActive:
					if ( (visioWindow != null) && (visioWindow.Selection != null) )
					{
						Visio.Selection visioSelection = visioWindow.Selection;
						// As in VisiCommandBar, sub-selected shapes count too.
						if (visioSelection.Count <= 0)
							visioSelection.IterationMode -= (short) Visio.VisSelectionIteratorTypes.visSelModeSkipSub;

						if (visioSelection.Count > 0)
							newState = true;
					}
					break;
			}

			// only change enabled state if it indeed changes
			if (m_control.Enabled != newState)
				m_control.Enabled = newState;
		}

		private void VisioEvents_Connect()
		{
			m_visioApplication.NoEventsPending += new Visio.EApplication_NoEventsPendingEventHandler(VisioApplicationEvent_NoEventsPending);
			m_visioApplication.AppObjActivated += new Visio.EApplication_AppObjActivatedEventHandler(VisioApplication_AppObjActivated);
			m_visioApplication.SelectionChanged += new Visio.EApplication_SelectionChangedEventHandler(VisioApplication_SelectionChanged);
			m_visioApplication.WindowActivated += new Visio.EApplication_WindowActivatedEventHandler(VisioApplication_WindowActivated);
			m_visioApplication.WindowOpened += new Visio.EApplication_WindowOpenedEventHandler(VisioApplication_WindowOpened);
			m_visioApplication.BeforeWindowClosed += new Visio.EApplication_BeforeWindowClosedEventHandler(VisioApplication_BeforeWindowClosed);
		}

		private void VisioEvents_Disconnect()
		{
			m_visioApplication.NoEventsPending -= new Visio.EApplication_NoEventsPendingEventHandler(VisioApplicationEvent_NoEventsPending);
			m_visioApplication.AppObjActivated -= new Visio.EApplication_AppObjActivatedEventHandler(VisioApplication_AppObjActivated);
			m_visioApplication.SelectionChanged -= new Visio.EApplication_SelectionChangedEventHandler(VisioApplication_SelectionChanged);
			m_visioApplication.WindowActivated -= new Visio.EApplication_WindowActivatedEventHandler(VisioApplication_WindowActivated);
			m_visioApplication.WindowOpened -= new Visio.EApplication_WindowOpenedEventHandler(VisioApplication_WindowOpened);
			m_visioApplication.BeforeWindowClosed -= new Visio.EApplication_BeforeWindowClosedEventHandler(VisioApplication_BeforeWindowClosed);
		}

		private void VisioApplicationEvent_NoEventsPending(Visio.Application visioApplication)
		{
			UpdateState(visioApplication.ActiveWindow);
		}

		private void VisioApplication_AppObjActivated(Visio.Application visioApplication)
		{
			UpdateState(visioApplication.ActiveWindow);
		}

		private void VisioApplication_SelectionChanged(Visio.Window visioWindow)
		{
			UpdateState(visioWindow);
		}

		private void VisioApplication_WindowActivated(Visio.Window visioWindow)
		{
			UpdateState(visioWindow);
		}

		private void VisioApplication_WindowOpened(Visio.Window visioWindow)
		{
			UpdateState(visioWindow);
		}

		/// <summary>
		/// The closing window is still counted, so a count of 1 means it is the last one.
		/// </summary>
		private void VisioApplication_BeforeWindowClosed(Visio.Window visioWindow)
		{
			// if this is the last window, do not pass to UpdateState method
			if (visioWindow.Application.Windows.Count == 1)
				UpdateState(null);
			else
				UpdateState(visioWindow);
		}
	}

	/// <summary>
	/// Encapsulates a popup menu of a Microsoft CommandBar.
	/// </summary>
	internal sealed class VisiCommandBarPopUp : VisiCommandBarControl
	{
		public VisiCommandBarPopUp(Visio.Application visioApplication, Office.CommandBarPopup commandBarPopup, ButtonEnabled enabledState)
			: base(visioApplication, commandBarPopup, enabledState)
		{
		}

		/// <summary>
		/// The popup's Tag, by which AddParentMenuItem finds its wrapper.
		/// </summary>
		public override string ToString()
		{
			return Control.Tag;
		}
	}

	/// <summary>
	/// Encapsulates a button of a Microsoft CommandBar; its clicks go to VT_Application.CommandBarButton_Click.
	/// </summary>
	internal sealed class VisiCommandBarButton : VisiCommandBarControl
	{
		private Office._CommandBarButtonEvents_ClickEventHandler m_clickEventHandler;

		public VisiCommandBarButton(Visio.Application visioApplication, Office.CommandBarButton commandBarButton, ButtonEnabled enabledState)
			: base(visioApplication, commandBarButton, enabledState)
		{
			m_clickEventHandler = new Office._CommandBarButtonEvents_ClickEventHandler(VT_Application.GetInstance.CommandBarButton_Click);
			commandBarButton.Click += m_clickEventHandler;
		}

		/// <summary>
		/// The wrapped button.
		/// </summary>
		public Office.CommandBarButton CommandBarButton
		{
			get { return (Office.CommandBarButton)Control; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				CommandBarButton.Click -= m_clickEventHandler;
			base.Dispose(disposing);
		}
	}
}
