/*
 * Shows a warning text with a check box that turns later warnings off, stored in the registry.
 * Each constructor builds the designer controls, replaces their placeholder texts with resource
 * strings, and ticks the box when the registry says warnings are off. Clicking OK writes the box's
 * inverse back as the show-warning setting. Callers check ShowWarning before ShowDialog, as
 * BuildVisiToolsUI does.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
	/// <summary>
	/// Shows a warning message with an option to suppress further warnings.
	/// </summary>
	internal sealed class WarningForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox textBoxWarning;
		private System.Windows.Forms.CheckBox checkBoxDontShowWarnings;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Initialization
		public WarningForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Both loaders need the controls, so they must follow InitializeComponent.
			LoadFormResourceStrings();
			LoadRegistrySettings();
		}

		public WarningForm(string warningMessage)
		{
			// Defaults
			InitializeComponent();
			LoadFormResourceStrings();
			LoadRegistrySettings();

			// The message is set last, after the resource strings are loaded.
			textBoxWarning.Text = warningMessage;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose, not from the
			// finalizer.
			if( disposing )
			{
				if(components != null)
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
			this.buttonOK = new System.Windows.Forms.Button();
			this.textBoxWarning = new System.Windows.Forms.TextBox();
			this.checkBoxDontShowWarnings = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(104, 160);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "*OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// textBoxWarning
			// 
			this.textBoxWarning.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.textBoxWarning.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxWarning.Location = new System.Drawing.Point(16, 8);
			this.textBoxWarning.Multiline = true;
			this.textBoxWarning.Name = "textBoxWarning";
			this.textBoxWarning.ReadOnly = true;
			this.textBoxWarning.Size = new System.Drawing.Size(256, 104);
			this.textBoxWarning.TabIndex = 1;
			this.textBoxWarning.Text = "";
			// 
			// checkBoxDontShowWarnings
			// 
			this.checkBoxDontShowWarnings.Location = new System.Drawing.Point(16, 120);
			this.checkBoxDontShowWarnings.Name = "checkBoxDontShowWarnings";
			this.checkBoxDontShowWarnings.Size = new System.Drawing.Size(264, 24);
			this.checkBoxDontShowWarnings.TabIndex = 2;
			this.checkBoxDontShowWarnings.Text = "*Do not show warnings";
			// 
			// WarningForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(290, 197);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	 this.checkBoxDontShowWarnings,
																																	 this.textBoxWarning,
																																	 this.buttonOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "WarningForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "*Warning";
			this.TopMost = true;
			this.ResumeLayout(false);
		}



		/// <summary>
		/// International friendly form strings
		/// </summary>
		private void LoadFormResourceStrings()
		{
			this.Text						= Jalteren.Resources.ResourceSingleton.GetString("Jalteren.VisiTools.VisiToolsToolbar_Addin.VisiToolsToolbar_Addin", "warning_Caption");
			checkBoxDontShowWarnings.Text	= Jalteren.Resources.ResourceSingleton.GetString("Jalteren.VisiTools.VisiToolsToolbar_Addin.VisiToolsToolbar_Addin", "warning_Option");
			buttonOK.Text					= Jalteren.Resources.ResourceSingleton.GetString("Jalteren.VisiTools.VisiToolsToolbar_Addin.VisiToolsToolbar_Addin", "warning_OK");
		}

		/// <summary>
		/// Use the registry to store user options.
		/// </summary>
		private void LoadRegistrySettings()
		{
			// The box means "do not show", so it is the inverse of the setting: warnings on gives
			// an unticked box.
			checkBoxDontShowWarnings.Checked = !RegistryUtils.GetShowWarningRegSetting();
		}
		#endregion Initialization


		#region Event Handlers
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The setting is saved only through this click; ticking the box stores false.
			RegistryUtils.SetShowWarningRegSetting(!checkBoxDontShowWarnings.Checked);
		}
		#endregion Event Handlers


		#region Check the warning class setting
		/// <summary>
		/// Is the advanced warning registry setting on?
		/// </summary>
		/// <returns><b>True</b> if warnings should be shown.</returns>
		public bool ShowWarning()
		{
			return RegistryUtils.GetShowWarningRegSetting();
		}
		#endregion Check the warning class setting
	}
}
