/*
 * Shows a borderless, draggable options window whose controls edit settings kept as fields on the
 * owning MainForm. Each change handler writes its value straight into the owner, so edits take
 * effect at once, and the Close button only asks the owner to save and hide. On Load, LoadOptions
 * copies the owner's values into the controls, which fires the same handlers and writes them back.
 * ShowOptionsForm and HideOptionsForm start a shared timer that fades the opacity in or out, and a
 * finished fade-out closes the form. The run-on-startup choice is kept in the current user's Run
 * registry key, not in the owner.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PixClip
{
	public sealed class OptionsForm : Form
	{
		/// <summary>
		/// Timer interval in milliseconds for each fade step; it is read once, when the constructor
		/// sets up tmrRefresh.
		/// </summary>
		private int iFadeSpeed = 10;
		/// <summary>
		/// Starts true so the first tick after ShowOptionsForm fades in; the tick handler clears it
		/// once the opacity reaches 0.9.
		/// </summary>
		private bool bOpening = true;

		// reference back to our owner form
		private MainForm frmOwner; 

		// Control closing
		private bool bClosing = false;

		// Dragging
		private bool bDragging = false;
		/// <summary>
		/// Cursor position in client coordinates at the moment the title was pressed, kept so the
		/// same point of the form stays under the cursor while dragging.
		/// </summary>
		private Point ptClientOffset;

		/// <summary>
		/// Only disposed in Dispose; tmrRefresh is created separately and is not added to it.
		/// </summary>
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Timer tmrRefresh;
		private Label lblImageQuality;
		/// <summary>
		/// With Maximum 129 and LargeChange 30, a user can scroll this bar only up to 129 - 30 + 1
		/// = 100, which gives a 0–100 quality percentage.
		/// </summary>
		private HScrollBar trkImageQuality;
		private Label lblJpegImageQuality;
		private TabControl tbctlSections;
		private TabPage tabGeneral;
		private TabPage tabOutput;
		private Label lblVersion;
		private Label lblBackground;
		private Button btClose;
		private GroupBox gbJpegProperties;
		private Label lblTiffCompressionMethod;
		private ComboBox cmbTiffCompressionMethod;
		private GroupBox gbGeneralOptions;
		private CheckBox cbMonitorClipboard;
		private CheckBox cbRunOnStartup;
		private Label lblTitle;
		private CheckBox cbCapturePointer;
		private CheckBox cbCheckForUpdates;
		private TabPage tabOperation;
		private GroupBox gbImageFileName;
		private Label lblFileNameSuffixPlus;
		private TextBox tbFileNameSuffix;
		private Label lblFileNameExtension;
		private Label lblFileNamePropertyPlus;
		private ComboBox cmbFileNameProperty;
		private Label lblFileNamePrefixPlus;
		private TextBox tbFileNamePrefix;
		private Label lblFileNameExample;
		private Label lblFileNameExampleLabel;
		private GroupBox gbCanvasOptions;
		/// <summary>
		/// With Minimum 1, Maximum 128 and LargeChange 30, the user can set values from 1 to 128 -
		/// 30 + 1 = 99, so the canvas opacity never reaches 0.
		/// </summary>
		private HScrollBar trkOpacity;
		private Label lblCanvasTransparency;
		private Label lblTransparency;
		private CheckBox cbDisableCanvasFade;
		private GroupBox gbKeyboardShortcuts;
		private CheckBox cbUseShortcutOpenCanvas;
		private TextBox tbShortcutOpenCanvasKey;
		private Label lblShortcutOpenCanvasPlus;
		private ComboBox cmbShortcutOpenCanvasModifier;
		private Label lblDelayedCaptureTimeUnit;
		private NumericUpDown nudDelayedCaptureTime;
		private Label lblDelayedCaptureTime;
		private CheckBox cbUseShortcutDelayedCapture;
		private TextBox tbShortcutDelayedCaptureKey;
		private Label lblShortcutDelayedCapturePlus;
		private ComboBox cmbShortcutDelayedCaptureModifier;
		private CheckBox cbUseShortcutRecaptureLast;
		private TextBox tbShortcutRecaptureLastKey;
		private Label lblShortcutRecaptureLastPlus;
		private ComboBox cmbShortcutRecaptureLastModifier;
		private CheckBox cbDisplaySelectionDimensions;

		#region Dispose
		/// <summary>
		/// Releases the designer container when called from Dispose(), then lets the base form free
		/// its own controls and handle.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btClose = new System.Windows.Forms.Button();
			this.lblImageQuality = new System.Windows.Forms.Label();
			this.trkImageQuality = new System.Windows.Forms.HScrollBar();
			this.lblJpegImageQuality = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.tbctlSections = new System.Windows.Forms.TabControl();
			this.tabGeneral = new System.Windows.Forms.TabPage();
			this.gbGeneralOptions = new System.Windows.Forms.GroupBox();
			this.lblDelayedCaptureTimeUnit = new System.Windows.Forms.Label();
			this.nudDelayedCaptureTime = new System.Windows.Forms.NumericUpDown();
			this.lblDelayedCaptureTime = new System.Windows.Forms.Label();
			this.cbCheckForUpdates = new System.Windows.Forms.CheckBox();
			this.cbCapturePointer = new System.Windows.Forms.CheckBox();
			this.cbRunOnStartup = new System.Windows.Forms.CheckBox();
			this.cbMonitorClipboard = new System.Windows.Forms.CheckBox();
			this.tabOutput = new System.Windows.Forms.TabPage();
			this.gbImageFileName = new System.Windows.Forms.GroupBox();
			this.lblFileNameExample = new System.Windows.Forms.Label();
			this.lblFileNameExampleLabel = new System.Windows.Forms.Label();
			this.lblFileNameSuffixPlus = new System.Windows.Forms.Label();
			this.tbFileNameSuffix = new System.Windows.Forms.TextBox();
			this.lblFileNameExtension = new System.Windows.Forms.Label();
			this.lblFileNamePropertyPlus = new System.Windows.Forms.Label();
			this.cmbFileNameProperty = new System.Windows.Forms.ComboBox();
			this.lblFileNamePrefixPlus = new System.Windows.Forms.Label();
			this.tbFileNamePrefix = new System.Windows.Forms.TextBox();
			this.gbJpegProperties = new System.Windows.Forms.GroupBox();
			this.cmbTiffCompressionMethod = new System.Windows.Forms.ComboBox();
			this.lblTiffCompressionMethod = new System.Windows.Forms.Label();
			this.tabOperation = new System.Windows.Forms.TabPage();
			this.gbCanvasOptions = new System.Windows.Forms.GroupBox();
			this.cbDisplaySelectionDimensions = new System.Windows.Forms.CheckBox();
			this.trkOpacity = new System.Windows.Forms.HScrollBar();
			this.lblCanvasTransparency = new System.Windows.Forms.Label();
			this.lblTransparency = new System.Windows.Forms.Label();
			this.cbDisableCanvasFade = new System.Windows.Forms.CheckBox();
			this.gbKeyboardShortcuts = new System.Windows.Forms.GroupBox();
			this.cbUseShortcutDelayedCapture = new System.Windows.Forms.CheckBox();
			this.tbShortcutDelayedCaptureKey = new System.Windows.Forms.TextBox();
			this.lblShortcutDelayedCapturePlus = new System.Windows.Forms.Label();
			this.cmbShortcutDelayedCaptureModifier = new System.Windows.Forms.ComboBox();
			this.cbUseShortcutRecaptureLast = new System.Windows.Forms.CheckBox();
			this.tbShortcutRecaptureLastKey = new System.Windows.Forms.TextBox();
			this.lblShortcutRecaptureLastPlus = new System.Windows.Forms.Label();
			this.cmbShortcutRecaptureLastModifier = new System.Windows.Forms.ComboBox();
			this.cbUseShortcutOpenCanvas = new System.Windows.Forms.CheckBox();
			this.tbShortcutOpenCanvasKey = new System.Windows.Forms.TextBox();
			this.lblShortcutOpenCanvasPlus = new System.Windows.Forms.Label();
			this.cmbShortcutOpenCanvasModifier = new System.Windows.Forms.ComboBox();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblBackground = new System.Windows.Forms.Label();
			this.tbctlSections.SuspendLayout();
			this.tabGeneral.SuspendLayout();
			this.gbGeneralOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDelayedCaptureTime)).BeginInit();
			this.tabOutput.SuspendLayout();
			this.gbImageFileName.SuspendLayout();
			this.gbJpegProperties.SuspendLayout();
			this.tabOperation.SuspendLayout();
			this.gbCanvasOptions.SuspendLayout();
			this.gbKeyboardShortcuts.SuspendLayout();
			this.SuspendLayout();
			// 
			// btClose
			// 
			this.btClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btClose.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.btClose.Location = new System.Drawing.Point(317, 275);
			this.btClose.Name = "btClose";
			this.btClose.Size = new System.Drawing.Size(72, 18);
			this.btClose.TabIndex = 999;
			this.btClose.Text = "Close";
			this.btClose.Click += new System.EventHandler(this.btClose_Click);
			// 
			// lblImageQuality
			// 
			this.lblImageQuality.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblImageQuality.Location = new System.Drawing.Point(291, 46);
			this.lblImageQuality.Name = "lblImageQuality";
			this.lblImageQuality.Size = new System.Drawing.Size(46, 18);
			this.lblImageQuality.TabIndex = 18;
			this.lblImageQuality.Text = "100%";
			this.lblImageQuality.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// trkImageQuality
			// 
			this.trkImageQuality.LargeChange = 30;
			this.trkImageQuality.Location = new System.Drawing.Point(11, 45);
			this.trkImageQuality.Maximum = 129;
			this.trkImageQuality.Name = "trkImageQuality";
			this.trkImageQuality.Size = new System.Drawing.Size(277, 18);
			this.trkImageQuality.TabIndex = 2;
			this.trkImageQuality.Value = 100;
			this.trkImageQuality.Scroll += new System.Windows.Forms.ScrollEventHandler(this.trkImageQuality_Scroll);
			// 
			// lblJpegImageQuality
			// 
			this.lblJpegImageQuality.AutoSize = true;
			this.lblJpegImageQuality.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblJpegImageQuality.Location = new System.Drawing.Point(8, 25);
			this.lblJpegImageQuality.Name = "lblJpegImageQuality";
			this.lblJpegImageQuality.Size = new System.Drawing.Size(96, 13);
			this.lblJpegImageQuality.TabIndex = 19;
			this.lblJpegImageQuality.Text = "Jpeg image quality";
			this.lblJpegImageQuality.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((Byte)(90)), ((Byte)(90)), ((Byte)(220)));
			this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Location = new System.Drawing.Point(2, 2);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(393, 22);
			this.lblTitle.TabIndex = 20;
			this.lblTitle.Text = " PixClip Options";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbctlSections
			// 
			this.tbctlSections.Alignment = System.Windows.Forms.TabAlignment.Left;
			this.tbctlSections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbctlSections.Controls.Add(this.tabGeneral);
			this.tbctlSections.Controls.Add(this.tabOutput);
			this.tbctlSections.Controls.Add(this.tabOperation);
			this.tbctlSections.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.tbctlSections.HotTrack = true;
			this.tbctlSections.Location = new System.Drawing.Point(6, 27);
			this.tbctlSections.Multiline = true;
			this.tbctlSections.Name = "tbctlSections";
			this.tbctlSections.SelectedIndex = 0;
			this.tbctlSections.Size = new System.Drawing.Size(383, 242);
			this.tbctlSections.TabIndex = 1000;
			// 
			// tabGeneral
			// 
			this.tabGeneral.Controls.Add(this.gbGeneralOptions);
			this.tabGeneral.Location = new System.Drawing.Point(24, 4);
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.Size = new System.Drawing.Size(355, 234);
			this.tabGeneral.TabIndex = 0;
			this.tabGeneral.Text = "General";
			this.tabGeneral.UseVisualStyleBackColor = true;
			// 
			// gbGeneralOptions
			// 
			this.gbGeneralOptions.Controls.Add(this.lblDelayedCaptureTimeUnit);
			this.gbGeneralOptions.Controls.Add(this.nudDelayedCaptureTime);
			this.gbGeneralOptions.Controls.Add(this.lblDelayedCaptureTime);
			this.gbGeneralOptions.Controls.Add(this.cbCheckForUpdates);
			this.gbGeneralOptions.Controls.Add(this.cbCapturePointer);
			this.gbGeneralOptions.Controls.Add(this.cbRunOnStartup);
			this.gbGeneralOptions.Controls.Add(this.cbMonitorClipboard);
			this.gbGeneralOptions.Location = new System.Drawing.Point(6, 3);
			this.gbGeneralOptions.Name = "gbGeneralOptions";
			this.gbGeneralOptions.Size = new System.Drawing.Size(343, 225);
			this.gbGeneralOptions.TabIndex = 19;
			this.gbGeneralOptions.TabStop = false;
			this.gbGeneralOptions.Text = "General";
			// 
			// lblDelayedCaptureTimeUnit
			// 
			this.lblDelayedCaptureTimeUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDelayedCaptureTimeUnit.AutoSize = true;
			this.lblDelayedCaptureTimeUnit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblDelayedCaptureTimeUnit.Location = new System.Drawing.Point(293, 199);
			this.lblDelayedCaptureTimeUnit.Name = "lblDelayedCaptureTimeUnit";
			this.lblDelayedCaptureTimeUnit.Size = new System.Drawing.Size(46, 13);
			this.lblDelayedCaptureTimeUnit.TabIndex = 1025;
			this.lblDelayedCaptureTimeUnit.Text = "seconds";
			this.lblDelayedCaptureTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudDelayedCaptureTime
			// 
			this.nudDelayedCaptureTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.nudDelayedCaptureTime.Location = new System.Drawing.Point(230, 197);
			this.nudDelayedCaptureTime.Maximum = new decimal(new int[] {
                120,
                0,
                0,
                0});
			this.nudDelayedCaptureTime.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
			this.nudDelayedCaptureTime.Name = "nudDelayedCaptureTime";
			this.nudDelayedCaptureTime.Size = new System.Drawing.Size(55, 21);
			this.nudDelayedCaptureTime.TabIndex = 1024;
			this.nudDelayedCaptureTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudDelayedCaptureTime.Value = new decimal(new int[] {
                5,
                0,
                0,
                0});
			this.nudDelayedCaptureTime.ValueChanged += new System.EventHandler(this.nudDelayedCaptureTime_ValueChanged);
			// 
			// lblDelayedCaptureTime
			// 
			this.lblDelayedCaptureTime.AutoSize = true;
			this.lblDelayedCaptureTime.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblDelayedCaptureTime.Location = new System.Drawing.Point(5, 199);
			this.lblDelayedCaptureTime.Name = "lblDelayedCaptureTime";
			this.lblDelayedCaptureTime.Size = new System.Drawing.Size(109, 13);
			this.lblDelayedCaptureTime.TabIndex = 1023;
			this.lblDelayedCaptureTime.Text = "Delayed capture time";
			this.lblDelayedCaptureTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbCheckForUpdates
			// 
			this.cbCheckForUpdates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbCheckForUpdates.AutoSize = true;
			this.cbCheckForUpdates.Checked = true;
			this.cbCheckForUpdates.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbCheckForUpdates.Location = new System.Drawing.Point(157, 82);
			this.cbCheckForUpdates.Name = "cbCheckForUpdates";
			this.cbCheckForUpdates.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.cbCheckForUpdates.Size = new System.Drawing.Size(180, 17);
			this.cbCheckForUpdates.TabIndex = 1013;
			this.cbCheckForUpdates.Text = "Check for updates automatically";
			this.cbCheckForUpdates.CheckedChanged += new System.EventHandler(this.cbCheckForUpdates_CheckedChanged);
			// 
			// cbCapturePointer
			// 
			this.cbCapturePointer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbCapturePointer.AutoSize = true;
			this.cbCapturePointer.Checked = true;
			this.cbCapturePointer.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbCapturePointer.Location = new System.Drawing.Point(201, 60);
			this.cbCapturePointer.Name = "cbCapturePointer";
			this.cbCapturePointer.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.cbCapturePointer.Size = new System.Drawing.Size(136, 17);
			this.cbCapturePointer.TabIndex = 1008;
			this.cbCapturePointer.Text = "Capture mouse pointer";
			this.cbCapturePointer.CheckedChanged += new System.EventHandler(this.cbCapturePointer_CheckedChanged);
			// 
			// cbRunOnStartup
			// 
			this.cbRunOnStartup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbRunOnStartup.AutoSize = true;
			this.cbRunOnStartup.Checked = true;
			this.cbRunOnStartup.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbRunOnStartup.Location = new System.Drawing.Point(239, 38);
			this.cbRunOnStartup.Name = "cbRunOnStartup";
			this.cbRunOnStartup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.cbRunOnStartup.Size = new System.Drawing.Size(98, 17);
			this.cbRunOnStartup.TabIndex = 19;
			this.cbRunOnStartup.Text = "Run on startup";
			this.cbRunOnStartup.CheckedChanged += new System.EventHandler(this.cbRunOnStartup_CheckedChanged);
			// 
			// cbMonitorClipboard
			// 
			this.cbMonitorClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbMonitorClipboard.AutoSize = true;
			this.cbMonitorClipboard.Checked = true;
			this.cbMonitorClipboard.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbMonitorClipboard.Location = new System.Drawing.Point(145, 16);
			this.cbMonitorClipboard.Name = "cbMonitorClipboard";
			this.cbMonitorClipboard.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.cbMonitorClipboard.Size = new System.Drawing.Size(192, 17);
			this.cbMonitorClipboard.TabIndex = 18;
			this.cbMonitorClipboard.Text = "Alert if image detected in clipboard";
			this.cbMonitorClipboard.CheckedChanged += new System.EventHandler(this.cbMonitorClipboard_CheckedChanged);
			// 
			// tabOutput
			// 
			this.tabOutput.Controls.Add(this.gbImageFileName);
			this.tabOutput.Controls.Add(this.gbJpegProperties);
			this.tabOutput.Location = new System.Drawing.Point(24, 4);
			this.tabOutput.Name = "tabOutput";
			this.tabOutput.Size = new System.Drawing.Size(355, 234);
			this.tabOutput.TabIndex = 1;
			this.tabOutput.Text = "Output";
			this.tabOutput.UseVisualStyleBackColor = true;
			// 
			// gbImageFileName
			// 
			this.gbImageFileName.Controls.Add(this.lblFileNameExample);
			this.gbImageFileName.Controls.Add(this.lblFileNameExampleLabel);
			this.gbImageFileName.Controls.Add(this.lblFileNameSuffixPlus);
			this.gbImageFileName.Controls.Add(this.tbFileNameSuffix);
			this.gbImageFileName.Controls.Add(this.lblFileNameExtension);
			this.gbImageFileName.Controls.Add(this.lblFileNamePropertyPlus);
			this.gbImageFileName.Controls.Add(this.cmbFileNameProperty);
			this.gbImageFileName.Controls.Add(this.lblFileNamePrefixPlus);
			this.gbImageFileName.Controls.Add(this.tbFileNamePrefix);
			this.gbImageFileName.Location = new System.Drawing.Point(6, 135);
			this.gbImageFileName.Name = "gbImageFileName";
			this.gbImageFileName.Size = new System.Drawing.Size(343, 93);
			this.gbImageFileName.TabIndex = 24;
			this.gbImageFileName.TabStop = false;
			this.gbImageFileName.Text = "Image file name options";
			// 
			// lblFileNameExample
			// 
			this.lblFileNameExample.AutoSize = true;
			this.lblFileNameExample.Location = new System.Drawing.Point(36, 66);
			this.lblFileNameExample.Name = "lblFileNameExample";
			this.lblFileNameExample.Size = new System.Drawing.Size(41, 13);
			this.lblFileNameExample.TabIndex = 8;
			this.lblFileNameExample.Text = "clip.jpg";
			// 
			// lblFileNameExampleLabel
			// 
			this.lblFileNameExampleLabel.AutoSize = true;
			this.lblFileNameExampleLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblFileNameExampleLabel.Location = new System.Drawing.Point(10, 66);
			this.lblFileNameExampleLabel.Name = "lblFileNameExampleLabel";
			this.lblFileNameExampleLabel.Size = new System.Drawing.Size(23, 13);
			this.lblFileNameExampleLabel.TabIndex = 7;
			this.lblFileNameExampleLabel.Text = "Ex:";
			// 
			// lblFileNameSuffixPlus
			// 
			this.lblFileNameSuffixPlus.AutoSize = true;
			this.lblFileNameSuffixPlus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblFileNameSuffixPlus.Location = new System.Drawing.Point(295, 33);
			this.lblFileNameSuffixPlus.Name = "lblFileNameSuffixPlus";
			this.lblFileNameSuffixPlus.Size = new System.Drawing.Size(16, 13);
			this.lblFileNameSuffixPlus.TabIndex = 6;
			this.lblFileNameSuffixPlus.Text = "+";
			// 
			// tbFileNameSuffix
			// 
			this.tbFileNameSuffix.Location = new System.Drawing.Point(230, 30);
			this.tbFileNameSuffix.Name = "tbFileNameSuffix";
			this.tbFileNameSuffix.Size = new System.Drawing.Size(62, 21);
			this.tbFileNameSuffix.TabIndex = 5;
			this.tbFileNameSuffix.TextChanged += new System.EventHandler(this.tbFileNameSuffix_TextChanged);
			// 
			// lblFileNameExtension
			// 
			this.lblFileNameExtension.AutoSize = true;
			this.lblFileNameExtension.Location = new System.Drawing.Point(310, 34);
			this.lblFileNameExtension.Name = "lblFileNameExtension";
			this.lblFileNameExtension.Size = new System.Drawing.Size(27, 13);
			this.lblFileNameExtension.TabIndex = 4;
			this.lblFileNameExtension.Text = ".ext";
			// 
			// lblFileNamePropertyPlus
			// 
			this.lblFileNamePropertyPlus.AutoSize = true;
			this.lblFileNamePropertyPlus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblFileNamePropertyPlus.Location = new System.Drawing.Point(214, 33);
			this.lblFileNamePropertyPlus.Name = "lblFileNamePropertyPlus";
			this.lblFileNamePropertyPlus.Size = new System.Drawing.Size(16, 13);
			this.lblFileNamePropertyPlus.TabIndex = 3;
			this.lblFileNamePropertyPlus.Text = "+";
			// 
			// cmbFileNameProperty
			// 
			this.cmbFileNameProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFileNameProperty.FormattingEnabled = true;
			this.cmbFileNameProperty.Items.AddRange(new object[] {
            "Empty",
            "Date and time",
            "Date",
            "Time",
            "Image proportions"});
			this.cmbFileNameProperty.Location = new System.Drawing.Point(92, 30);
			this.cmbFileNameProperty.Name = "cmbFileNameProperty";
			this.cmbFileNameProperty.Size = new System.Drawing.Size(121, 21);
			this.cmbFileNameProperty.TabIndex = 2;
			this.cmbFileNameProperty.SelectedIndexChanged += new System.EventHandler(this.cmbFileNameProperty_SelectedIndexChanged);
			// 
			// lblFileNamePrefixPlus
			// 
			this.lblFileNamePrefixPlus.AutoSize = true;
			this.lblFileNamePrefixPlus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblFileNamePrefixPlus.Location = new System.Drawing.Point(74, 33);
			this.lblFileNamePrefixPlus.Name = "lblFileNamePrefixPlus";
			this.lblFileNamePrefixPlus.Size = new System.Drawing.Size(16, 13);
			this.lblFileNamePrefixPlus.TabIndex = 1;
			this.lblFileNamePrefixPlus.Text = "+";
			// 
			// tbFileNamePrefix
			// 
			this.tbFileNamePrefix.Location = new System.Drawing.Point(10, 30);
			this.tbFileNamePrefix.Name = "tbFileNamePrefix";
			this.tbFileNamePrefix.Size = new System.Drawing.Size(62, 21);
			this.tbFileNamePrefix.TabIndex = 0;
			this.tbFileNamePrefix.Text = "clip";
			this.tbFileNamePrefix.TextChanged += new System.EventHandler(this.tbFileNamePrefix_TextChanged);
			// 
			// gbJpegProperties
			// 
			this.gbJpegProperties.Controls.Add(this.cmbTiffCompressionMethod);
			this.gbJpegProperties.Controls.Add(this.lblTiffCompressionMethod);
			this.gbJpegProperties.Controls.Add(this.lblImageQuality);
			this.gbJpegProperties.Controls.Add(this.lblJpegImageQuality);
			this.gbJpegProperties.Controls.Add(this.trkImageQuality);
			this.gbJpegProperties.Location = new System.Drawing.Point(6, 3);
			this.gbJpegProperties.Name = "gbJpegProperties";
			this.gbJpegProperties.Size = new System.Drawing.Size(343, 128);
			this.gbJpegProperties.TabIndex = 22;
			this.gbJpegProperties.TabStop = false;
			this.gbJpegProperties.Text = "Image format properties";
			// 
			// cmbTiffCompressionMethod
			// 
			this.cmbTiffCompressionMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTiffCompressionMethod.FormattingEnabled = true;
			this.cmbTiffCompressionMethod.Items.AddRange(new object[] {
            "LZW",
            "RLE",
            "CCITT3",
            "CCITT4"});
			this.cmbTiffCompressionMethod.Location = new System.Drawing.Point(10, 89);
			this.cmbTiffCompressionMethod.Name = "cmbTiffCompressionMethod";
			this.cmbTiffCompressionMethod.Size = new System.Drawing.Size(184, 21);
			this.cmbTiffCompressionMethod.TabIndex = 20;
			this.cmbTiffCompressionMethod.SelectedIndexChanged += new System.EventHandler(this.cmbTiffCompressionMethod_SelectedIndexChanged);
			// 
			// lblTiffCompressionMethod
			// 
			this.lblTiffCompressionMethod.AutoSize = true;
			this.lblTiffCompressionMethod.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblTiffCompressionMethod.Location = new System.Drawing.Point(7, 72);
			this.lblTiffCompressionMethod.Name = "lblTiffCompressionMethod";
			this.lblTiffCompressionMethod.Size = new System.Drawing.Size(124, 13);
			this.lblTiffCompressionMethod.TabIndex = 19;
			this.lblTiffCompressionMethod.Text = "Tiff compression method";
			this.lblTiffCompressionMethod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tabOperation
			// 
			this.tabOperation.Controls.Add(this.gbCanvasOptions);
			this.tabOperation.Controls.Add(this.gbKeyboardShortcuts);
			this.tabOperation.Location = new System.Drawing.Point(24, 4);
			this.tabOperation.Name = "tabOperation";
			this.tabOperation.Padding = new System.Windows.Forms.Padding(3);
			this.tabOperation.Size = new System.Drawing.Size(355, 234);
			this.tabOperation.TabIndex = 2;
			this.tabOperation.Text = "Operation";
			this.tabOperation.UseVisualStyleBackColor = true;
			// 
			// gbCanvasOptions
			// 
			this.gbCanvasOptions.Controls.Add(this.cbDisplaySelectionDimensions);
			this.gbCanvasOptions.Controls.Add(this.trkOpacity);
			this.gbCanvasOptions.Controls.Add(this.lblCanvasTransparency);
			this.gbCanvasOptions.Controls.Add(this.lblTransparency);
			this.gbCanvasOptions.Controls.Add(this.cbDisableCanvasFade);
			this.gbCanvasOptions.Location = new System.Drawing.Point(6, 3);
			this.gbCanvasOptions.Name = "gbCanvasOptions";
			this.gbCanvasOptions.Size = new System.Drawing.Size(343, 116);
			this.gbCanvasOptions.TabIndex = 1024;
			this.gbCanvasOptions.TabStop = false;
			this.gbCanvasOptions.Text = "Canvas options";
			// 
			// cbDisplaySelectionDimensions
			// 
			this.cbDisplaySelectionDimensions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbDisplaySelectionDimensions.AutoSize = true;
			this.cbDisplaySelectionDimensions.Checked = true;
			this.cbDisplaySelectionDimensions.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbDisplaySelectionDimensions.Location = new System.Drawing.Point(177, 38);
			this.cbDisplaySelectionDimensions.Name = "cbDisplaySelectionDimensions";
			this.cbDisplaySelectionDimensions.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.cbDisplaySelectionDimensions.Size = new System.Drawing.Size(160, 17);
			this.cbDisplaySelectionDimensions.TabIndex = 1020;
			this.cbDisplaySelectionDimensions.Text = "Display selection dimensions";
			this.cbDisplaySelectionDimensions.CheckedChanged += new System.EventHandler(this.cbDisplaySelectionDimensions_CheckedChanged);
			// 
			// trkOpacity
			// 
			this.trkOpacity.LargeChange = 30;
			this.trkOpacity.Location = new System.Drawing.Point(9, 91);
			this.trkOpacity.Maximum = 128;
			this.trkOpacity.Minimum = 1;
			this.trkOpacity.Name = "trkOpacity";
			this.trkOpacity.Size = new System.Drawing.Size(293, 16);
			this.trkOpacity.TabIndex = 1012;
			this.trkOpacity.Value = 25;
			this.trkOpacity.Scroll += new System.Windows.Forms.ScrollEventHandler(this.trkOpacity_Scroll);
			// 
			// lblCanvasTransparency
			// 
			this.lblCanvasTransparency.AutoSize = true;
			this.lblCanvasTransparency.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblCanvasTransparency.Location = new System.Drawing.Point(6, 72);
			this.lblCanvasTransparency.Name = "lblCanvasTransparency";
			this.lblCanvasTransparency.Size = new System.Drawing.Size(110, 13);
			this.lblCanvasTransparency.TabIndex = 1014;
			this.lblCanvasTransparency.Text = "Canvas transparency";
			this.lblCanvasTransparency.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTransparency
			// 
			this.lblTransparency.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblTransparency.Location = new System.Drawing.Point(305, 91);
			this.lblTransparency.Name = "lblTransparency";
			this.lblTransparency.Size = new System.Drawing.Size(34, 16);
			this.lblTransparency.TabIndex = 1013;
			this.lblTransparency.Text = "25%";
			this.lblTransparency.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbDisableCanvasFade
			// 
			this.cbDisableCanvasFade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbDisableCanvasFade.AutoSize = true;
			this.cbDisableCanvasFade.Location = new System.Drawing.Point(215, 16);
			this.cbDisableCanvasFade.Name = "cbDisableCanvasFade";
			this.cbDisableCanvasFade.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.cbDisableCanvasFade.Size = new System.Drawing.Size(122, 17);
			this.cbDisableCanvasFade.TabIndex = 1019;
			this.cbDisableCanvasFade.Text = "Disable canvas fade";
			this.cbDisableCanvasFade.CheckedChanged += new System.EventHandler(this.cbDisableCanvasFade_CheckedChanged);
			// 
			// gbKeyboardShortcuts
			// 
			this.gbKeyboardShortcuts.Controls.Add(this.cbUseShortcutDelayedCapture);
			this.gbKeyboardShortcuts.Controls.Add(this.tbShortcutDelayedCaptureKey);
			this.gbKeyboardShortcuts.Controls.Add(this.lblShortcutDelayedCapturePlus);
			this.gbKeyboardShortcuts.Controls.Add(this.cmbShortcutDelayedCaptureModifier);
			this.gbKeyboardShortcuts.Controls.Add(this.cbUseShortcutRecaptureLast);
			this.gbKeyboardShortcuts.Controls.Add(this.tbShortcutRecaptureLastKey);
			this.gbKeyboardShortcuts.Controls.Add(this.lblShortcutRecaptureLastPlus);
			this.gbKeyboardShortcuts.Controls.Add(this.cmbShortcutRecaptureLastModifier);
			this.gbKeyboardShortcuts.Controls.Add(this.cbUseShortcutOpenCanvas);
			this.gbKeyboardShortcuts.Controls.Add(this.tbShortcutOpenCanvasKey);
			this.gbKeyboardShortcuts.Controls.Add(this.lblShortcutOpenCanvasPlus);
			this.gbKeyboardShortcuts.Controls.Add(this.cmbShortcutOpenCanvasModifier);
			this.gbKeyboardShortcuts.Location = new System.Drawing.Point(6, 123);
			this.gbKeyboardShortcuts.Name = "gbKeyboardShortcuts";
			this.gbKeyboardShortcuts.Size = new System.Drawing.Size(343, 105);
			this.gbKeyboardShortcuts.TabIndex = 1023;
			this.gbKeyboardShortcuts.TabStop = false;
			this.gbKeyboardShortcuts.Text = "Keyboard shortcuts";
			// 
			// cbUseShortcutDelayedCapture
			// 
			this.cbUseShortcutDelayedCapture.AutoSize = true;
			this.cbUseShortcutDelayedCapture.Location = new System.Drawing.Point(8, 75);
			this.cbUseShortcutDelayedCapture.Name = "cbUseShortcutDelayedCapture";
			this.cbUseShortcutDelayedCapture.Size = new System.Drawing.Size(105, 17);
			this.cbUseShortcutDelayedCapture.TabIndex = 1030;
			this.cbUseShortcutDelayedCapture.Text = "Delayed capture";
			this.cbUseShortcutDelayedCapture.UseVisualStyleBackColor = true;
			this.cbUseShortcutDelayedCapture.CheckedChanged += new System.EventHandler(this.cbUseShortcutDelayedCapture_CheckedChanged);
			// 
			// tbShortcutDelayedCaptureKey
			// 
			this.tbShortcutDelayedCaptureKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tbShortcutDelayedCaptureKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.tbShortcutDelayedCaptureKey.Enabled = false;
			this.tbShortcutDelayedCaptureKey.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.tbShortcutDelayedCaptureKey.Location = new System.Drawing.Point(314, 73);
			this.tbShortcutDelayedCaptureKey.MaxLength = 1;
			this.tbShortcutDelayedCaptureKey.Name = "tbShortcutDelayedCaptureKey";
			this.tbShortcutDelayedCaptureKey.Size = new System.Drawing.Size(21, 21);
			this.tbShortcutDelayedCaptureKey.TabIndex = 1029;
			this.tbShortcutDelayedCaptureKey.Text = "Z";
			this.tbShortcutDelayedCaptureKey.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbShortcutDelayedCaptureKey.TextChanged += new System.EventHandler(this.tbShortcutDelayedCaptureKey_TextChanged);
			// 
			// lblShortcutDelayedCapturePlus
			// 
			this.lblShortcutDelayedCapturePlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblShortcutDelayedCapturePlus.AutoSize = true;
			this.lblShortcutDelayedCapturePlus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblShortcutDelayedCapturePlus.Location = new System.Drawing.Point(293, 76);
			this.lblShortcutDelayedCapturePlus.Name = "lblShortcutDelayedCapturePlus";
			this.lblShortcutDelayedCapturePlus.Size = new System.Drawing.Size(15, 13);
			this.lblShortcutDelayedCapturePlus.TabIndex = 1028;
			this.lblShortcutDelayedCapturePlus.Text = "+";
			this.lblShortcutDelayedCapturePlus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmbShortcutDelayedCaptureModifier
			// 
			this.cmbShortcutDelayedCaptureModifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbShortcutDelayedCaptureModifier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbShortcutDelayedCaptureModifier.Enabled = false;
			this.cmbShortcutDelayedCaptureModifier.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.cmbShortcutDelayedCaptureModifier.FormattingEnabled = true;
			this.cmbShortcutDelayedCaptureModifier.Items.AddRange(new object[] {
            "Alt",
            "Control",
            "Shift",
            "Windows"});
			this.cmbShortcutDelayedCaptureModifier.Location = new System.Drawing.Point(215, 73);
			this.cmbShortcutDelayedCaptureModifier.MaxDropDownItems = 5;
			this.cmbShortcutDelayedCaptureModifier.Name = "cmbShortcutDelayedCaptureModifier";
			this.cmbShortcutDelayedCaptureModifier.Size = new System.Drawing.Size(72, 21);
			this.cmbShortcutDelayedCaptureModifier.TabIndex = 1027;
			this.cmbShortcutDelayedCaptureModifier.SelectedIndexChanged += new System.EventHandler(this.cmbShortcutDelayedCaptureModifier_SelectedIndexChanged);
			// 
			// cbUseShortcutRecaptureLast
			// 
			this.cbUseShortcutRecaptureLast.AutoSize = true;
			this.cbUseShortcutRecaptureLast.Location = new System.Drawing.Point(8, 48);
			this.cbUseShortcutRecaptureLast.Name = "cbUseShortcutRecaptureLast";
			this.cbUseShortcutRecaptureLast.Size = new System.Drawing.Size(129, 17);
			this.cbUseShortcutRecaptureLast.TabIndex = 1026;
			this.cbUseShortcutRecaptureLast.Text = "Recapture last region";
			this.cbUseShortcutRecaptureLast.UseVisualStyleBackColor = true;
			this.cbUseShortcutRecaptureLast.CheckedChanged += new System.EventHandler(this.cbUseShortcutRecaptureLast_CheckedChanged);
			// 
			// tbShortcutRecaptureLastKey
			// 
			this.tbShortcutRecaptureLastKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tbShortcutRecaptureLastKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.tbShortcutRecaptureLastKey.Enabled = false;
			this.tbShortcutRecaptureLastKey.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.tbShortcutRecaptureLastKey.Location = new System.Drawing.Point(314, 46);
			this.tbShortcutRecaptureLastKey.MaxLength = 1;
			this.tbShortcutRecaptureLastKey.Name = "tbShortcutRecaptureLastKey";
			this.tbShortcutRecaptureLastKey.Size = new System.Drawing.Size(21, 21);
			this.tbShortcutRecaptureLastKey.TabIndex = 1025;
			this.tbShortcutRecaptureLastKey.Text = "Z";
			this.tbShortcutRecaptureLastKey.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbShortcutRecaptureLastKey.TextChanged += new System.EventHandler(this.tbShortcutRecaptureLastKey_TextChanged);
			// 
			// lblShortcutRecaptureLastPlus
			// 
			this.lblShortcutRecaptureLastPlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblShortcutRecaptureLastPlus.AutoSize = true;
			this.lblShortcutRecaptureLastPlus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblShortcutRecaptureLastPlus.Location = new System.Drawing.Point(293, 49);
			this.lblShortcutRecaptureLastPlus.Name = "lblShortcutRecaptureLastPlus";
			this.lblShortcutRecaptureLastPlus.Size = new System.Drawing.Size(15, 13);
			this.lblShortcutRecaptureLastPlus.TabIndex = 1024;
			this.lblShortcutRecaptureLastPlus.Text = "+";
			this.lblShortcutRecaptureLastPlus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmbShortcutRecaptureLastModifier
			// 
			this.cmbShortcutRecaptureLastModifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbShortcutRecaptureLastModifier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbShortcutRecaptureLastModifier.Enabled = false;
			this.cmbShortcutRecaptureLastModifier.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.cmbShortcutRecaptureLastModifier.FormattingEnabled = true;
			this.cmbShortcutRecaptureLastModifier.Items.AddRange(new object[] {
            "Alt",
            "Control",
            "Shift",
            "Windows"});
			this.cmbShortcutRecaptureLastModifier.Location = new System.Drawing.Point(215, 46);
			this.cmbShortcutRecaptureLastModifier.MaxDropDownItems = 5;
			this.cmbShortcutRecaptureLastModifier.Name = "cmbShortcutRecaptureLastModifier";
			this.cmbShortcutRecaptureLastModifier.Size = new System.Drawing.Size(72, 21);
			this.cmbShortcutRecaptureLastModifier.TabIndex = 1023;
			this.cmbShortcutRecaptureLastModifier.SelectedIndexChanged += new System.EventHandler(this.cmbShortcutRecaptureLastModifier_SelectedIndexChanged);
			// 
			// cbUseShortcutOpenCanvas
			// 
			this.cbUseShortcutOpenCanvas.AutoSize = true;
			this.cbUseShortcutOpenCanvas.Location = new System.Drawing.Point(8, 20);
			this.cbUseShortcutOpenCanvas.Name = "cbUseShortcutOpenCanvas";
			this.cbUseShortcutOpenCanvas.Size = new System.Drawing.Size(89, 17);
			this.cbUseShortcutOpenCanvas.TabIndex = 1022;
			this.cbUseShortcutOpenCanvas.Text = "Open canvas";
			this.cbUseShortcutOpenCanvas.UseVisualStyleBackColor = true;
			this.cbUseShortcutOpenCanvas.CheckedChanged += new System.EventHandler(this.cbUseShortcutOpenCanvas_CheckedChanged);
			// 
			// tbShortcutOpenCanvasKey
			// 
			this.tbShortcutOpenCanvasKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tbShortcutOpenCanvasKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.tbShortcutOpenCanvasKey.Enabled = false;
			this.tbShortcutOpenCanvasKey.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.tbShortcutOpenCanvasKey.Location = new System.Drawing.Point(314, 18);
			this.tbShortcutOpenCanvasKey.MaxLength = 1;
			this.tbShortcutOpenCanvasKey.Name = "tbShortcutOpenCanvasKey";
			this.tbShortcutOpenCanvasKey.Size = new System.Drawing.Size(21, 21);
			this.tbShortcutOpenCanvasKey.TabIndex = 1021;
			this.tbShortcutOpenCanvasKey.Text = "Z";
			this.tbShortcutOpenCanvasKey.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbShortcutOpenCanvasKey.TextChanged += new System.EventHandler(this.tbShortcutOpenCanvasKey_TextChanged);
			this.tbShortcutOpenCanvasKey.Enter += new System.EventHandler(this.tbShortcutOpenCanvasKey_Enter);
			this.tbShortcutOpenCanvasKey.Click += new System.EventHandler(this.tbShortcutOpenCanvasKey_Click);
			// 
			// lblShortcutOpenCanvasPlus
			// 
			this.lblShortcutOpenCanvasPlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblShortcutOpenCanvasPlus.AutoSize = true;
			this.lblShortcutOpenCanvasPlus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblShortcutOpenCanvasPlus.Location = new System.Drawing.Point(293, 21);
			this.lblShortcutOpenCanvasPlus.Name = "lblShortcutOpenCanvasPlus";
			this.lblShortcutOpenCanvasPlus.Size = new System.Drawing.Size(15, 13);
			this.lblShortcutOpenCanvasPlus.TabIndex = 1020;
			this.lblShortcutOpenCanvasPlus.Text = "+";
			this.lblShortcutOpenCanvasPlus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmbShortcutOpenCanvasModifier
			// 
			this.cmbShortcutOpenCanvasModifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbShortcutOpenCanvasModifier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbShortcutOpenCanvasModifier.Enabled = false;
			this.cmbShortcutOpenCanvasModifier.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.cmbShortcutOpenCanvasModifier.FormattingEnabled = true;
			this.cmbShortcutOpenCanvasModifier.Items.AddRange(new object[] {
            "Alt",
            "Control",
            "Shift",
            "Windows"});
			this.cmbShortcutOpenCanvasModifier.Location = new System.Drawing.Point(215, 18);
			this.cmbShortcutOpenCanvasModifier.MaxDropDownItems = 5;
			this.cmbShortcutOpenCanvasModifier.Name = "cmbShortcutOpenCanvasModifier";
			this.cmbShortcutOpenCanvasModifier.Size = new System.Drawing.Size(72, 21);
			this.cmbShortcutOpenCanvasModifier.TabIndex = 1019;
			this.cmbShortcutOpenCanvasModifier.SelectedIndexChanged += new System.EventHandler(this.cmbShortcutOpenCanvasModifier_SelectedIndexChanged);
			// 
			// lblVersion
			// 
			this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblVersion.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblVersion.Location = new System.Drawing.Point(12, 275);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(186, 18);
			this.lblVersion.TabIndex = 1001;
			this.lblVersion.Text = "Version";
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblBackground
			// 
			this.lblBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblBackground.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblBackground.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblBackground.Location = new System.Drawing.Point(0, 0);
			this.lblBackground.Name = "lblBackground";
			this.lblBackground.Size = new System.Drawing.Size(397, 301);
			this.lblBackground.TabIndex = 1002;
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.btClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btClose;
			this.ClientSize = new System.Drawing.Size(397, 301);
			this.ControlBox = false;
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.tbctlSections);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.btClose);
			this.Controls.Add(this.lblBackground);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PixClip";
			this.Load += new System.EventHandler(this.OptionsForm_Load);
			this.tbctlSections.ResumeLayout(false);
			this.tabGeneral.ResumeLayout(false);
			this.gbGeneralOptions.ResumeLayout(false);
			this.gbGeneralOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDelayedCaptureTime)).EndInit();
			this.tabOutput.ResumeLayout(false);
			this.gbImageFileName.ResumeLayout(false);
			this.gbImageFileName.PerformLayout();
			this.gbJpegProperties.ResumeLayout(false);
			this.gbJpegProperties.PerformLayout();
			this.tabOperation.ResumeLayout(false);
			this.gbCanvasOptions.ResumeLayout(false);
			this.gbCanvasOptions.PerformLayout();
			this.gbKeyboardShortcuts.ResumeLayout(false);
			this.gbKeyboardShortcuts.PerformLayout();
			this.ResumeLayout(false);

        }
		#endregion

		// class constructor
		public OptionsForm(MainForm frmOwner)
		{
			// save reference
			this.frmOwner = frmOwner;

			// build it
			InitializeComponent();

			// display our version number
			lblVersion.Text = "Version: v" + frmOwner.sVersion;

			// Title form draggable handling
			this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseDown);
			// MouseDown, MouseUp and MouseMove work together: the title label acts as the caption
			// bar that FormBorderStyle.None removes.
			this.lblTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseUp);
			this.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseMove);

			// setup our refresh timer
			tmrRefresh = new Timer();
			// Each tick changes Opacity by 0.03, so a fade from 0 to 0.9 takes about 30 ticks.
			tmrRefresh.Interval = iFadeSpeed;
			// One handler serves both fade directions; bOpening and bClosing choose which one
			// runs.
			tmrRefresh.Tick += new EventHandler(tmrRefresh_Tick);

			// check if the application's executable is in the startup list and set checkbox accordingly
			RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run",true);

			// GetValue returns the "none" sentinel when the PixClip value is missing, so there is
			// no need to test for null.
			string s = (string)rk.GetValue("PixClip", "none");

			if (s != "none")
			{
				// If an entry exists but points to another path, it is rewritten to the running
				// executable, so a moved program still starts from where it now is.
				if (s != System.Windows.Forms.Application.ExecutablePath)
				{
					rk.SetValue("PixClip", System.Windows.Forms.Application.ExecutablePath, Microsoft.Win32.RegistryValueKind.String);
				}
				// Checked is already true from the designer, so this does not fire the handler.
				// The else branch does fire it, and its DeleteValue call does not throw when the
				// value is missing.
				this.cbRunOnStartup.Checked = true;
			}
			else
				this.cbRunOnStartup.Checked = false;
			rk.Close();
		}

		// occurs when the form is loaded
		private void OptionsForm_Load(object sender, System.EventArgs e)
		{
			// load options from our owner form
			LoadOptions();
		}

		// occurs when the 'close' button is clicked
		private void btClose_Click(object sender, System.EventArgs e)
		{
			// btClose is both AcceptButton and CancelButton, so Enter and Escape also land here.
			// The options are saved first, and then the owner is asked to hide this form.
			SaveOptions();
			frmOwner.HideOptionsForm();
		}

		// occurs when the title is dragged
		private void lblTitle_MouseDown(object sender, MouseEventArgs e)
		{
			bDragging = true;
			// The offset is saved in client coordinates. Example: a press at client (50, 10)
			// followed by a move to screen (400, 300) places the form at (350, 290).
			ptClientOffset = this.PointToClient(Control.MousePosition);
		}

		// occurs when the title drag is finished
		private void lblTitle_MouseUp(object sender, MouseEventArgs e)
		{
			bDragging = false;
		}

		// moves the form when the title area is dragged
		private void lblTitle_MouseMove(object sender, MouseEventArgs e)
		{
			if(bDragging)
			{
				// SetDesktopLocation takes the form's top-left corner, so subtracting the saved
				// offset keeps the grabbed point under the cursor.
				this.SetDesktopLocation(Control.MousePosition.X - ptClientOffset.X, Control.MousePosition.Y - ptClientOffset.Y);
			}
		}

		// occurs when the transparency slider is moved
		private void trkOpacity_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// Scroll is raised only by user action, so setting Value in LoadOptions does not run
			// this. The tick handler refreshes the label instead.
			frmOwner.iCanvasOpacity = trkOpacity.Value;
			lblTransparency.Text = trkOpacity.Value + "%";
		}

		// occurs when the canvas fade checkbox is changed
		private void cbDisableCanvasFade_CheckedChanged(object sender, System.EventArgs e)
		{
			frmOwner.bDisableCanvasFade = cbDisableCanvasFade.Checked;
		}

		// occurs when the image quality slider is moved
		private void trkImageQuality_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// The value is the percentage itself (0–100, limited by the scrollbar range) and is
			// stored on the owner as is.
			frmOwner.iImageQuality = trkImageQuality.Value;
			lblImageQuality.Text = trkImageQuality.Value + "%";
		}

		// occurs when the tiff compression method is changed
		private void cmbTiffCompressionMethod_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The item text ("LZW", "RLE", "CCITT3" or "CCITT4") is stored as a string, and
			// LoadOptions selects it again by matching that string.
			frmOwner.sTiffCompressionType = cmbTiffCompressionMethod.SelectedItem.ToString();
		}

		// occurs when the monitor clipboard checkbox is changed
		private void cbMonitorClipboard_CheckedChanged(object sender, System.EventArgs e)
		{
			frmOwner.bMonitorClipboard = cbMonitorClipboard.Checked;
		}

		// occurs when the run on startup checkbox has been changed
		private void cbRunOnStartup_CheckedChanged(object sender, System.EventArgs e)
		{
			// update the Windows registry current user startup list
			RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run",true);

			// Checked writes the current executable path, and unchecked removes the value. Passing
			// false to DeleteValue keeps it from throwing when there is nothing to delete.
			if (cbRunOnStartup.Checked)
			{
				rk.SetValue("PixClip", System.Windows.Forms.Application.ExecutablePath, Microsoft.Win32.RegistryValueKind.String);
			}
			else
			{
				rk.DeleteValue("PixClip", false);
			}
			rk.Close();
		}

		// occurs when the capture pointer checkbox is changed
		private void cbCapturePointer_CheckedChanged(object sender, System.EventArgs e)
		{
			frmOwner.bCapturePointer = cbCapturePointer.Checked;
		}

		// occurs when the display selection dimensions checkbox is changed
		private void cbDisplaySelectionDimensions_CheckedChanged(object sender, System.EventArgs e)
		{
			frmOwner.bDisplaySelectionDimensions = cbDisplaySelectionDimensions.Checked;
		}

		// occurs when the check for updates checkbox is changed
		private void cbCheckForUpdates_CheckedChanged(object sender, System.EventArgs e)
		{
			// Turning updates off also hides any update alert already shown, as well as stopping
			// the check.
			if (cbCheckForUpdates.Checked)
			{
				frmOwner.bCheckForUpdates = true;
				frmOwner.StartUpdateCheck();
			}
			else
			{
				frmOwner.bCheckForUpdates = false;
				frmOwner.StopUpdateCheck();
				frmOwner.HideUpdateAlert();
			}
		}

		// occurs when the delayed capture time is changed
		private void nudDelayedCaptureTime_ValueChanged(object sender, System.EventArgs e)
		{
			// The NumericUpDown limits the value to whole seconds from 1 to 120. A value outside
			// that range assigned in LoadOptions would throw before reaching here.
			frmOwner.iDelayedCaptureTime = (int)nudDelayedCaptureTime.Value;
		}

		// selects the keyboard shortcut key textbox
		private void tbShortcutOpenCanvasKey_Enter(object sender, System.EventArgs e)
		{
			// Selecting the whole one-character text on Enter and on Click means the next key
			// typed replaces the old one, so there is no need to delete it first.
			this.tbShortcutOpenCanvasKey.SelectionStart = 0;
			this.tbShortcutOpenCanvasKey.SelectionLength = this.tbShortcutOpenCanvasKey.Text.Length;
		}

		// selects the keyboard shortcut key textbox
		private void tbShortcutOpenCanvasKey_Click(object sender, System.EventArgs e)
		{
			this.tbShortcutOpenCanvasKey.SelectionStart = 0;
			this.tbShortcutOpenCanvasKey.SelectionLength = this.tbShortcutOpenCanvasKey.Text.Length;
		}

		// occurs when the 'enable keyboard shortcut' checkbox is changed
		private void cbUseShortcutOpenCanvas_CheckedChanged(object sender, System.EventArgs e)
		{
			// The modifier and key controls are enabled only while the shortcut is on. The
			// designer starts them disabled to match the unchecked box.
			cmbShortcutOpenCanvasModifier.Enabled = cbUseShortcutOpenCanvas.Checked;
			tbShortcutOpenCanvasKey.Enabled = cbUseShortcutOpenCanvas.Checked;
			frmOwner.bUseShortcutOpenCanvas = cbUseShortcutOpenCanvas.Checked;
		}

		// occurs when the keyboard shortcut modifier is changed
		private void cmbShortcutOpenCanvasModifier_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The item text is parsed ignoring case into a KeyModifiers member. Enum.Parse throws
			// if the text names no member.
			frmOwner.kmShortcutOpenCanvasModifier = (KeyModifiers) Enum.Parse(typeof(KeyModifiers), cmbShortcutOpenCanvasModifier.SelectedItem.ToString(),true);
		}

		// occurs when the keyboard shortcut key is changed
		private void tbShortcutOpenCanvasKey_TextChanged(object sender, System.EventArgs e)
		{
			// Clearing the box leaves the owner's current key unchanged rather than trying to
			// parse an empty string.
			if (this.tbShortcutOpenCanvasKey.Text.Length == 0)
				return;
			char c = this.tbShortcutOpenCanvasKey.Text[0];
			if(((c>='A') && (c<='Z')) || ((c>='a') && (c<='z')) || ((c>='0') && (c<='9')))
			{
				// Digit keys are named D0–D9 in the Keys enum, so "5" becomes "D5" and Keys.D5.
				// Letters parse directly, for example "q" to Keys.Q, since case is ignored.
				if((c>='0') && (c<='9'))
				{
					frmOwner.kShortcutOpenCanvasKey = (Keys)Enum.Parse(typeof(Keys),"D" + this.tbShortcutOpenCanvasKey.Text,true);
				}
				else
				{
					frmOwner.kShortcutOpenCanvasKey = (Keys)Enum.Parse(typeof(Keys), this.tbShortcutOpenCanvasKey.Text,true);
				}
			}
			else
			{
				// On an invalid character the owner's key is not updated, but the text stays in
				// the box. SelectAll below lets the next keystroke overwrite it.
				MessageBox.Show(this, "Invalid character entered.\n\rSorry, but you can only use alphanumeric characters.\n\rA-Z or 0-9.", "PixClip");
			}
			this.tbShortcutOpenCanvasKey.SelectAll();
		}

		// occurs when the 'enable keyboard shortcut' checkbox is changed
		private void cbUseShortcutRecaptureLast_CheckedChanged(object sender, System.EventArgs e)
		{
			cmbShortcutRecaptureLastModifier.Enabled = cbUseShortcutRecaptureLast.Checked;
			tbShortcutRecaptureLastKey.Enabled = cbUseShortcutRecaptureLast.Checked;
			frmOwner.bUseShortcutRecaptureLast = cbUseShortcutRecaptureLast.Checked;
		}

		// occurs when the keyboard shortcut modifier is changed
		private void cmbShortcutRecaptureLastModifier_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The same parsing as the open-canvas modifier, written to the recapture-last shortcut
			// field.
			frmOwner.kmShortcutRecaptureLastModifier = (KeyModifiers) Enum.Parse(typeof(KeyModifiers), cmbShortcutRecaptureLastModifier.SelectedItem.ToString(),true);
		}

		// occurs when the keyboard shortcut key is changed
		private void tbShortcutRecaptureLastKey_TextChanged(object sender, System.EventArgs e)
		{
			if (this.tbShortcutRecaptureLastKey.Text.Length == 0)
				return;
			char c = this.tbShortcutRecaptureLastKey.Text[0];
			if(((c>='A') && (c<='Z')) || ((c>='a') && (c<='z')) || ((c>='0') && (c<='9')))
			{
				if((c>='0') && (c<='9'))
				{
					// Digits need the "D" prefix to match Keys names, as in the open-canvas key
					// handler.
					frmOwner.kShortcutRecaptureLastKey = (Keys)Enum.Parse(typeof(Keys),"D" + this.tbShortcutRecaptureLastKey.Text,true);
				}
				else
				{
					frmOwner.kShortcutRecaptureLastKey = (Keys)Enum.Parse(typeof(Keys), this.tbShortcutRecaptureLastKey.Text,true);
				}
			}
			else
			{
				MessageBox.Show(this, "Invalid character entered.\n\rSorry, but you can only use alphanumeric characters.\n\rA-Z or 0-9.", "PixClip");
			}
			this.tbShortcutRecaptureLastKey.SelectAll();
		}

		// occurs when the 'enable keyboard shortcut' checkbox is changed
		private void cbUseShortcutDelayedCapture_CheckedChanged(object sender, System.EventArgs e)
		{
			// The same enable-and-store logic as the open-canvas shortcut, for the delayed-capture
			// shortcut.
			cmbShortcutDelayedCaptureModifier.Enabled = cbUseShortcutDelayedCapture.Checked;
			tbShortcutDelayedCaptureKey.Enabled = cbUseShortcutDelayedCapture.Checked;
			frmOwner.bUseShortcutDelayedCapture = cbUseShortcutDelayedCapture.Checked;
		}

		// occurs when the keyboard shortcut modifier is changed
		private void cmbShortcutDelayedCaptureModifier_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			frmOwner.kmShortcutDelayedCaptureModifier = (KeyModifiers) Enum.Parse(typeof(KeyModifiers), cmbShortcutDelayedCaptureModifier.SelectedItem.ToString(),true);
		}

		// occurs when the keyboard shortcut key is changed
		private void tbShortcutDelayedCaptureKey_TextChanged(object sender, System.EventArgs e)
		{
			if (this.tbShortcutDelayedCaptureKey.Text.Length == 0)
				return;
			char c = this.tbShortcutDelayedCaptureKey.Text[0];
			if(((c>='A') && (c<='Z')) || ((c>='a') && (c<='z')) || ((c>='0') && (c<='9')))
			{
				if((c>='0') && (c<='9'))
				{
					// "7" becomes Keys.D7. A letter falls through to a direct, case-insensitive
					// parse.
					frmOwner.kShortcutDelayedCaptureKey = (Keys)Enum.Parse(typeof(Keys),"D" + this.tbShortcutDelayedCaptureKey.Text,true);
				}
				else
				{
					frmOwner.kShortcutDelayedCaptureKey = (Keys)Enum.Parse(typeof(Keys), this.tbShortcutDelayedCaptureKey.Text,true);
				}
			}
			else
			{
				MessageBox.Show(this, "Invalid character entered.\n\rSorry, but you can only use alphanumeric characters.\n\rA-Z or 0-9.", "PixClip");
			}
			this.tbShortcutDelayedCaptureKey.SelectAll();
		}

		// occurs when the output file name prefix is changed
		private void tbFileNamePrefix_TextChanged(object sender, System.EventArgs e)
		{
			// The preview reads the controls themselves rather than owner fields, so calling it
			// before the owner is updated still shows the new text.
			SetFileNameExampleLabel();
			frmOwner.sFileNamePrefix = tbFileNamePrefix.Text;
		}

		// occurs when the output file name property is changed
		private void cmbFileNameProperty_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetFileNameExampleLabel();
			// The stored value is the list position (0 Empty, 1 date and time, 2 date, 3 time, 4
			// proportions), which SetFileNameExampleLabel maps back to a sample.
			frmOwner.iFileNameProperty = cmbFileNameProperty.SelectedIndex;
		}

		// occurs when the output file name suffix is changed
		private void tbFileNameSuffix_TextChanged(object sender, System.EventArgs e)
		{
			SetFileNameExampleLabel();
			frmOwner.sFileNameSuffix = tbFileNameSuffix.Text;
		}

		// displays the file name to the user
		private void SetFileNameExampleLabel()
		{
			string datePart = "";
			// Each case builds the sample from the current clock. Index 1 gives 12 digits, index 2
			// gives 8 and index 3 gives 4. Index 4 uses a fixed sample size, and -1 or 0 adds
			// nothing.
			switch (cmbFileNameProperty.SelectedIndex)
			{
				case 1:
					datePart = DateTime.Now.ToString("yyyyMMddHHmm");
					break;
				case 2:
					datePart = DateTime.Now.ToString("yyyyMMdd");
					break;
				case 3:
					datePart = DateTime.Now.ToString("HHmm");
					break;
				case 4:
					datePart = "320x240";
					break;
				default:
					datePart = "";
					break;
				
			}
			// Example: prefix "clip", index 4 and suffix "_a" give "clip320x240_a." followed by
			// the owner's sEncoder text as the extension.
			lblFileNameExample.Text = tbFileNamePrefix.Text + datePart + tbFileNameSuffix.Text + "." + frmOwner.sEncoder;
		
		}

		// update the options form with the options
		public void LoadOptions()
		{
			// Scrollbar and NumericUpDown values must lie within each control's Minimum and
			// Maximum, or the assignment throws.
			trkOpacity.Value = frmOwner.iCanvasOpacity;
			cbDisableCanvasFade.Checked = frmOwner.bDisableCanvasFade;
			cbMonitorClipboard.Checked = frmOwner.bMonitorClipboard;
			cbCapturePointer.Checked = frmOwner.bCapturePointer;
			cbDisplaySelectionDimensions.Checked = frmOwner.bDisplaySelectionDimensions;
			// A change to this box runs its handler, which starts or stops the owner's update
			// check. Loading can therefore start that check.
			cbCheckForUpdates.Checked = frmOwner.bCheckForUpdates;

			nudDelayedCaptureTime.Value = frmOwner.iDelayedCaptureTime;

			trkImageQuality.Value = frmOwner.iImageQuality;
			cmbTiffCompressionMethod.SelectedItem = frmOwner.sTiffCompressionType;

			// copy keyboard shortcut options
			cbUseShortcutOpenCanvas.Checked = frmOwner.bUseShortcutOpenCanvas;
			// The modifier is loaded from the owner's string form and then parsed back by the
			// SelectedIndexChanged handler into the owner's KeyModifiers field.
			cmbShortcutOpenCanvasModifier.SelectedItem = frmOwner.sShortcutOpenCanvasModifier;
			// Setting the text runs the TextChanged handler, which rebuilds the owner's Keys value
			// from this string.
			tbShortcutOpenCanvasKey.Text = frmOwner.sShortcutOpenCanvasKey;

			cbUseShortcutRecaptureLast.Checked = frmOwner.bUseShortcutRecaptureLast;
			cmbShortcutRecaptureLastModifier.SelectedItem = frmOwner.sShortcutRecaptureLastModifier;
			tbShortcutRecaptureLastKey.Text = frmOwner.sShortcutRecaptureLastKey;

			cbUseShortcutDelayedCapture.Checked = frmOwner.bUseShortcutDelayedCapture;
			cmbShortcutDelayedCaptureModifier.SelectedItem = frmOwner.sShortcutDelayedCaptureModifier;
			tbShortcutDelayedCaptureKey.Text = frmOwner.sShortcutDelayedCaptureKey;

			tbFileNamePrefix.Text = frmOwner.sFileNamePrefix;
			// The prefix and suffix are set on either side of the index. Each assignment that
			// changes a value runs a handler that refreshes the file-name preview.
			cmbFileNameProperty.SelectedIndex = frmOwner.iFileNameProperty;
			tbFileNameSuffix.Text = frmOwner.sFileNameSuffix;
		}

		// save our options
		public void SaveOptions()
		{
			// This delegates to the owner, which holds every value this form edits.
			frmOwner.SaveOptions();
		}

		// timer responsible for opacity adjustment
		private void tmrRefresh_Tick(object sender, EventArgs e)
		{
			if (bOpening)
			{
				// The fade-in stops at 0.9 rather than 1, so the window stays slightly see-through
				// when fully shown.
				if (Opacity < .9)
				{
					Opacity += .03;
				}
				else
				{
					bOpening = false;
					tmrRefresh.Stop();
				}
			}
			else if (bClosing)
			{
				if (Opacity > 0)
				{
					// Opacity cannot go below 0, so the else branch is reached once the fade-out
					// bottoms out.
					Opacity -= .03;
				}
				else
				{
					Opacity = 0;
					this.Visible = false;
					bClosing = false;
					tmrRefresh.Stop();
					// The form is hidden before Close, and the timer is stopped, so no further
					// tick runs against a closing form.
					Close();
				}
			}

			// The percentage labels are refreshed on every tick, which keeps them in step with
			// values set in code, since those raise no Scroll event.
			lblTransparency.Text = trkOpacity.Value + "%";
			lblImageQuality.Text = trkImageQuality.Value + "%";
				
		}

		// does a series of things to show the options form
		public void ShowOptionsForm()
		{
			bOpening = true;
			// Opacity is set to 0 before the form is made visible, so it appears fully transparent
			// and the timer fades it in.
			Opacity = 0;
			this.Visible = true;
			TopMost = true;
			tmrRefresh.Start();
		}

		// does a series of things to hide the options form
		public void HideOptionsForm()
		{
			// The tick handler fades the form out and then closes it.
			// A fade-in still under way would stop the timer before the fade-out ran.
			bOpening = false;
			bClosing = true;
			tmrRefresh.Start();
		}
	}
}
