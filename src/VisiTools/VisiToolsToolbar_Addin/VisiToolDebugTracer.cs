namespace Jalteren.VisiTools.VisiToolsToolbar_Addin {
	/// <summary>
	/// This class implements a static class to manupulate a debug form
	/// </summary>
	internal sealed class VisiToolDebugTracer {
		static TraceForm m_traceForm;

		private VisiToolDebugTracer() {}
		
		public static void PostTraceMessage( string debugMessage) {
			// The form is only created on first use, by either posting or showing, and again
			// once a closed one has been disposed.
			if ( m_traceForm == null || m_traceForm.IsDisposed) {
				m_traceForm = new TraceForm();
			}			
			m_traceForm.PostTraceMessage( debugMessage );
		}
		
		public static void ShowTraceWindow(bool onTop) {
			if ( m_traceForm == null || m_traceForm.IsDisposed) {
				m_traceForm = new TraceForm();
			}			
			
			// TopMost is set before Show so the form is displayed in the requested mode.
			m_traceForm.TopMost = onTop;
			
			m_traceForm.Show();
		}
		public static void HideTraceWindow( ) {
			if (m_traceForm != null ) {
				m_traceForm.Close();
			}
		}
	}
}
