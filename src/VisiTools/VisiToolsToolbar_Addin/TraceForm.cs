/*
 * Shows Trace output in a top-most window. The constructor adds a VisiToolTraceListener bound to
 * the text box to System.Diagnostics.Trace, PostTraceMessage writes through that listener, and
 * Dispose removes it. The Copy button puts the whole trace text on the clipboard.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties;





namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
    /// <summary>
    /// Window that shows the trace output.
    /// </summary>
    internal sealed class TraceForm : System.Windows.Forms.Form
    {
		/// <summary>
		/// Static, so it is shared by all instances. Each constructor replaces it, and
		/// PostTraceMessage and Dispose use whichever listener it holds at that time.
		/// </summary>
		private static VisiToolTraceListener m_visiToolTraceListener;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.TextBox txtDebugText;
        private System.ComponentModel.Container components = null;

        public TraceForm()
        {
            InitializeComponent();
            // Built after InitializeComponent, because txtDebugText must exist first.
            m_visiToolTraceListener = new VisiToolTraceListener(txtDebugText);
            System.Diagnostics.Trace.Listeners.Add(m_visiToolTraceListener);

        }

		public void PostTraceMessage(string debugMessage)
		{
			// If no form has been built yet there is no listener, so one is made with no text box.
			if (m_visiToolTraceListener == null)
				m_visiToolTraceListener = new VisiToolTraceListener(null);

            m_visiToolTraceListener.Write(debugMessage);
		}
		/// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Removed so that later Trace output is no longer sent to this form's text box.
                System.Diagnostics.Trace.Listeners.Remove(m_visiToolTraceListener);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnCopy = new System.Windows.Forms.Button();
			this.txtDebugText = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.txtDebugText});
			this.groupBox1.Location = new System.Drawing.Point(6, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(744, 240);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// btnCopy
			// 
			this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCopy.Location = new System.Drawing.Point(672, 256);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.TabIndex = 2;
			this.btnCopy.Text = "Copy";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// txtDebugText
			// 
			this.txtDebugText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDebugText.Location = new System.Drawing.Point(8, 16);
			this.txtDebugText.Multiline = true;
			this.txtDebugText.Name = "txtDebugText";
			this.txtDebugText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDebugText.Size = new System.Drawing.Size(728, 216);
			this.txtDebugText.TabIndex = 1;
			this.txtDebugText.Text = "";
			// 
			// TraceForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(760, 286);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCopy,
																		  this.groupBox1});
			this.Name = "TraceForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "VisiTools Debug Trace";
			this.TopMost = true;
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

        private void btnCopy_Click(object sender, System.EventArgs e)
        {
            Clipboard.SetDataObject(this.txtDebugText.Text);
        }
    }
}
