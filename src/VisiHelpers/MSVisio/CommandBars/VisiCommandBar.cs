using Office = Microsoft.Office.Core;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiHelpers.MSVisio.CommandBars
{
	/// <summary>
	/// Encapsulates a Visio and Microsoft CommandBar and keeps its enabled state in line with the active window.
	/// VisiCommandBarControl does the same for a single control by overriding SetEnabled.
	/// </summary>
	internal class VisiCommandBar : IVisiCommandBar
	{
		
        private VisiCommandBar()
		{
		}

		// Each CommandBar has a name for redirection of event notifications
		private string m_caption;

		// The Visio application object for UI sniffing widgets
		private Visio.Application m_visioApplication;
		ButtonEnabled m_enabledState       = ButtonEnabled.AlwaysActive;
        
		// Needed for when the DLL exits. Ensures proper cleanup
        private bool disposed = false;

        /// <summary>
        /// Only the bar's name is kept, and UpdateState looks the bar up again by that name each
        /// time.
        /// </summary>
        public VisiCommandBar(Visio.Application visioApplication, Office.CommandBar commandBar, ButtonEnabled enabledState)
            : this(visioApplication, enabledState)
        {
            m_caption      = commandBar.Name;
        }

        /// <summary>
        /// For a derived wrapper that overrides SetEnabled and has no bar of its own.
        /// </summary>
        protected VisiCommandBar(Visio.Application visioApplication, ButtonEnabled enabledState)
        {
            m_enabledState = enabledState;
            m_visioApplication = visioApplication;

            VisioEvents_Connect();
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

        ~VisiCommandBar()
        {
            Dispose(false);
        }

		public void UpdateState(Visio.Window visioWindow)
		{
			// AlwaysActive and AlwaysDisabled bars keep whatever state they already have.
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
						// Removing visSelModeSkipSub lets Count include sub-selected shapes, so a
						// selection inside a group still enables the bar.
						if (visioSelection.Count <= 0)
							visioSelection.IterationMode -= (short) Visio.VisSelectionIteratorTypes.visSelModeSkipSub;

						if (visioSelection.Count > 0)
							newState = true;
					}
					break;
			}
			
			// only change enabled state if it indeed changes
			SetEnabled(newState);
		}

		/// <summary>
		/// Sets the bar's Enabled to newState.
		/// </summary>
		protected virtual void SetEnabled(bool newState)
		{
			Office.CommandBars commandBars = (Office.CommandBars) this.m_visioApplication.CommandBars;

			Office.CommandBar visioCommandBar = commandBars[m_caption];
			// Enabled is assigned only when it differs from the new state.
			if ((visioCommandBar != null) && (visioCommandBar.Enabled != newState))
				visioCommandBar.Enabled = newState;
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
		/// The closing window is still counted, so a count of 1 means it is the last one. Passing
		/// null disables the document and selection bound bars.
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
}
