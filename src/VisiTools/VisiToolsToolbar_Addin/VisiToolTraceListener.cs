using System.Windows.Forms;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin {
	/// <summary>
	/// These class implements a listener class to revieve messages from debug WriteLine methods. 
	/// </summary>
	internal sealed class VisiToolTraceListener : System.Diagnostics.TraceListener {
		private TextBox	m_txtDebugOutput;

		/// <summary>
		/// Blocks construction without a text box to post to.
		/// </summary>
		private VisiToolTraceListener() {}
		
		public VisiToolTraceListener(TextBox textBoxToPostMessagesTo) {
			m_txtDebugOutput = textBoxToPostMessagesTo;
		}

		/// <summary>
		/// Write also ends each message with a line break, so consecutive Write calls never share a
		/// line in the text box.
		/// </summary>
		public override void Write(string debugMessage) {
			// The whole text box content is copied and reassigned on every message, so each call
			// costs more as the log grows.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(m_txtDebugOutput.Text);
			sb.Append( debugMessage + "\r\n");
			m_txtDebugOutput.Text = sb.ToString();	//Append the incoming messages
		}
		public override void WriteLine(string debugMessage) {
			System.Text.StringBuilder sb = new System.Text.StringBuilder(m_txtDebugOutput.Text);
			sb.Append( debugMessage + "\r\n");
			m_txtDebugOutput.Text = sb.ToString(); //Append the incoming messages
		}
	}
}
