using Jalteren.VisiTools.VisiToolsToolbar_Addin;
using Office = Microsoft.Office.Core;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiHelpers.MSVisio.CommandBars
{
	/// <summary>
	/// Encapsulates a control of a Microsoft CommandBar and keeps its enabled state in line with the active window.
	/// </summary>
	internal abstract class VisiCommandBarControl : VisiCommandBar
	{
		// The control whose enabled state is kept
		private Office.CommandBarControl m_control;

		protected VisiCommandBarControl(Visio.Application visioApplication, Office.CommandBarControl control, ButtonEnabled enabledState)
			: base(visioApplication, enabledState)
		{
			m_control = control;
		}

		/// <summary>
		/// The wrapped control.
		/// </summary>
		protected Office.CommandBarControl Control
		{
			get { return m_control; }
		}

		/// <summary>
		/// Sets the control's Enabled to newState.
		/// </summary>
		protected override void SetEnabled(bool newState)
		{
			if (m_control.Enabled != newState)
				m_control.Enabled = newState;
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
