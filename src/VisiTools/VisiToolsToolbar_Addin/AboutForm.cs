/*
 * Shows an About dialog whose title carries the running assembly's version and whose grid lists
 * the .NET assemblies found under the application folder. The constructor only builds the
 * controls. The Load event fills in the title and then scans for DLL files. Each file goes through
 * AddInstalledAssembly, which reads its assembly name and file date and passes them to
 * AddInstalledComponent. That method appends a row to dtInstalledComponents, which the grid is
 * bound to. The two link labels open addresses built from resource strings.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Reflection;
using Jalteren.Resources;
using Microsoft.Win32;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin {
        /// <summary>
        /// Shows product version information and lists installed VisiTools components.
        /// </summary>
	internal sealed class AboutForm : Form {

                //==============================================================
                internal System.Windows.Forms.Label lblComponentsHead;
                //==============================================================

		#region Fields
		private PictureBox pictureBoxAboutSplash;
		private Button buttonOK;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private System.ComponentModel.Container components = null;
		private Label labelDescription;
		private Label labelDisclaimer;
		private Label labelTitle;
		private DataGridView grdComponents;
		/// <summary>
		/// The grid binds to this set with DataMember "dtInstalledComponents", so the table's
		/// TableName must keep that exact value or the grid shows nothing.
		/// </summary>
		private DataSet dsInstalledComponents;
		private DataTable dtInstalledComponents;
		/// <summary>
		/// AutoGenerateColumns is off, so the column names "Name" and "Version" must match the grid
		/// columns' DataPropertyName values for the cells to fill.
		/// </summary>
		private DataColumn dcName;
		private DataColumn dcVersion;
		private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn versionDataGridViewTextBoxColumn;
		private GroupBox groupBox3;
		private LinkLabel linkLabelMarketingMessage1;
		private LinkLabel linkLabelMarketingMessage2;
		#endregion

		#region Dispose/Initialize Methods
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
			this.pictureBoxAboutSplash = new System.Windows.Forms.PictureBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelDescription = new System.Windows.Forms.Label();
			this.labelDisclaimer = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lblComponentsHead = new System.Windows.Forms.Label();
			this.grdComponents = new System.Windows.Forms.DataGridView();
			this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.versionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dsInstalledComponents = new System.Data.DataSet();
			this.dtInstalledComponents = new System.Data.DataTable();
			this.dcName = new System.Data.DataColumn();
			this.dcVersion = new System.Data.DataColumn();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.linkLabelMarketingMessage2 = new System.Windows.Forms.LinkLabel();
			this.linkLabelMarketingMessage1 = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAboutSplash)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grdComponents)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dsInstalledComponents)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dtInstalledComponents)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxAboutSplash
			// 
			resources.ApplyResources(this.pictureBoxAboutSplash, "pictureBoxAboutSplash");
			this.pictureBoxAboutSplash.Name = "pictureBoxAboutSplash";
			this.pictureBoxAboutSplash.TabStop = false;
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// labelDisclaimer
			// 
			resources.ApplyResources(this.labelDisclaimer, "labelDisclaimer");
			this.labelDisclaimer.Name = "labelDisclaimer";
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// lblComponentsHead
			// 
			resources.ApplyResources(this.lblComponentsHead, "lblComponentsHead");
			this.lblComponentsHead.Name = "lblComponentsHead";
			// 
			// grdComponents
			// 
			this.grdComponents.AllowUserToAddRows = false;
			this.grdComponents.AllowUserToDeleteRows = false;
			this.grdComponents.AllowUserToResizeRows = false;
			resources.ApplyResources(this.grdComponents, "grdComponents");
			this.grdComponents.AutoGenerateColumns = false;
			this.grdComponents.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.grdComponents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grdComponents.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn,
            this.versionDataGridViewTextBoxColumn});
			this.grdComponents.DataMember = "dtInstalledComponents";
			this.grdComponents.DataSource = this.dsInstalledComponents;
			this.grdComponents.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.grdComponents.MultiSelect = false;
			this.grdComponents.Name = "grdComponents";
			this.grdComponents.ReadOnly = true;
			this.grdComponents.RowHeadersVisible = false;
			this.grdComponents.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.grdComponents.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.grdComponents.ShowEditingIcon = false;
			// 
			// nameDataGridViewTextBoxColumn
			// 
			this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
			resources.ApplyResources(this.nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
			this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
			this.nameDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// versionDataGridViewTextBoxColumn
			// 
			this.versionDataGridViewTextBoxColumn.DataPropertyName = "Version";
			resources.ApplyResources(this.versionDataGridViewTextBoxColumn, "versionDataGridViewTextBoxColumn");
			this.versionDataGridViewTextBoxColumn.Name = "versionDataGridViewTextBoxColumn";
			this.versionDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// dsInstalledComponents
			// 
			this.dsInstalledComponents.DataSetName = "NewDataSet";
			this.dsInstalledComponents.Tables.AddRange(new System.Data.DataTable[] {
            this.dtInstalledComponents});
			// 
			// dtInstalledComponents
			// 
			this.dtInstalledComponents.Columns.AddRange(new System.Data.DataColumn[] {
            this.dcName,
            this.dcVersion});
			this.dtInstalledComponents.TableName = "dtInstalledComponents";
			// 
			// dcName
			// 
			this.dcName.ColumnName = "Name";
			// 
			// dcVersion
			// 
			this.dcVersion.ColumnName = "Version";
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// linkLabelMarketingMessage2
			// 
			resources.ApplyResources(this.linkLabelMarketingMessage2, "linkLabelMarketingMessage2");
			this.linkLabelMarketingMessage2.Name = "linkLabelMarketingMessage2";
			this.linkLabelMarketingMessage2.TabStop = true;
			this.linkLabelMarketingMessage2.UseCompatibleTextRendering = true;
			this.linkLabelMarketingMessage2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMarketingMessage2_LinkClicked);
			// 
			// linkLabelMarketingMessage1
			// 
			resources.ApplyResources(this.linkLabelMarketingMessage1, "linkLabelMarketingMessage1");
			this.linkLabelMarketingMessage1.Name = "linkLabelMarketingMessage1";
			this.linkLabelMarketingMessage1.TabStop = true;
			this.linkLabelMarketingMessage1.UseCompatibleTextRendering = true;
			this.linkLabelMarketingMessage1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMarketingMessage1_LinkClicked);
			// 
			// AboutForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonOK;
			this.Controls.Add(this.grdComponents);
			this.Controls.Add(this.lblComponentsHead);
			this.Controls.Add(this.linkLabelMarketingMessage1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelDisclaimer);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.pictureBoxAboutSplash);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.linkLabelMarketingMessage2);
			this.Controls.Add(this.groupBox3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.AboutForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAboutSplash)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grdComponents)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dsInstalledComponents)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dtInstalledComponents)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Constructor
		/// <summary>
		/// Only the controls are built here; the version text and component list are filled when
		/// the form loads, so they reflect the moment the dialog is shown.
		/// </summary>
		public AboutForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region LoadFormResourceStrings
		/// <summary>
		/// Loads string resources into the controls.
		/// </summary>
		private void LoadFormResourceStrings() 
		{
            //================================================================
            // Sets the Title text.
			labelTitle.Text = labelTitle.Text.Replace("{0}", Assembly.GetExecutingAssembly().GetName().Version.ToString());
		}
		#endregion

		#region buttonOK_Click
		/// <summary>
		/// Closes the form.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			// buttonOK is both AcceptButton and CancelButton, so Enter, Esc and a click all end
			// the dialog with DialogResult.OK.
			Close();
		}

		#endregion

		#region GetInstalledComponents
		/// <summary>
        /// Gets the names and versions of all installed dll assemblies.
		/// </summary>
		private void GetInstalledComponents() 
		{
			// Add each dll found below the application folder to the table
			String[] fileDirs = Directory.GetFiles(
				AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "*.dll",
				SearchOption.AllDirectories);

			// Each file is handled on its own, and AddInstalledAssembly swallows its failures, so
			// one unreadable file does not stop the rest from being listed.
			foreach (String fileDir in fileDirs) 
			{
				AddInstalledAssembly(fileDir);
			}
		}

        /// <summary>
        /// Gets the version information for an assembly file and calls
        /// AddInstalledComponent() to add the information to the table
        /// of installed components..
        /// </summary>
        /// <param name="fileName">The assembly file path.</param>
		private void AddInstalledAssembly(string fileName) 
		{
			// Any exception from reading the name, the write time or the format string drops only
			// this file, and no row is added for it.
			try 
			{
				// Create an AssemblyName from the file passed in
				AssemblyName assemblyName = AssemblyName.GetAssemblyName(fileName);

				// Grab name
				string name = assemblyName.Name;

				// Grab version
				Version aVersion = assemblyName.Version;

				// Grab last update  
				DateTime lastUpdate = File.GetLastWriteTime(fileName);

				string version = string.Format(Properties.Resources.mask_AssemblyVersionInfo,
					aVersion.Major, aVersion.Minor, aVersion.Build, lastUpdate.ToShortDateString());

				// Add the name and the formatted version to the table.
				AddInstalledComponent(name, version);
			}
			catch 
			{
				// Fails for dll files that are not .NET assemblies.
				// These are ignored so that only .NET assemblies are listed.
			}
		}

        /// <summary>
        /// Adds the specified name and version to the installed components table.
        /// </summary>
        /// <param name="name">The component name.</param>
        /// <param name="version">The component version.</param>
		private void AddInstalledComponent(string name, string version) 
		{
			// NewRow only gives a row shaped like the table; it appears in the bound grid once
			// Rows.Add succeeds.
			DataRow row = dtInstalledComponents.NewRow();
			row[dcName] = name;
			row[dcVersion] = version;
			dtInstalledComponents.Rows.Add(row);
		}
		#endregion

		#region AboutForm_Load

		private void AboutForm_Load(object sender, System.EventArgs e)
		{
			// The title replace works on text already applied from resources in
			// InitializeComponent, so it must run after the constructor and not before.
			LoadFormResourceStrings();
			GetInstalledComponents();
		}
		#endregion

		private void linkLabelMarketingMessage1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string url = "http://" + Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties.Resources.linklabel_Marketing_Message1;
			System.Diagnostics.Process.Start(url);
		}

		private void linkLabelMarketingMessage2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string url = "http://" + Jalteren.VisiTools.VisiToolsToolbar_Addin.Properties.Resources.linklabel_Marketing_Message2;
			System.Diagnostics.Process.Start(url);
		}
	}
}
