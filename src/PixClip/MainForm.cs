/*
 * Runs a tray-resident screen-clipping tool. A borderless, semi-transparent form stretched over
 * the union of all monitors serves as the selection canvas, and a refresh timer fades it in and
 * out and repaints the area the mouse selection touched. Selected regions, whole-screen captures
 * and delayed captures are cut from a desktop snapshot into a bitmap placed on the clipboard. The
 * form also joins the Windows clipboard viewer chain so it can offer to save images other programs
 * copy. Tray menu items, global hotkeys and a private window message from a second launched
 * instance all lead into the same show, clip and save methods, coordinated through shared flags,
 * with settings kept under a per-user registry key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using Microsoft.Win32Api;
using Timer = System.Windows.Forms.Timer;

namespace PixClip
{
	public sealed class MainForm : Form
	{
		/// <summary>
		/// Save dialog reused by every save; its FilterIndex follows the filter string order, so
		/// index 2 is the JPG entry.
		/// </summary>
		private SaveFileDialog sfdImage;
		private NotifyIcon nicTray;
		private ContextMenuStrip ctxMenu;
		private ToolStripMenuItem mnitShowCanvas;
		private ToolStripMenuItem mnitSaveImage;
		private ToolStripSeparator sepExtendedOperations;
		private ToolStripMenuItem mnitShowOptions;
		private ToolStripMenuItem mnitShowAbout;
		private ToolStripSeparator sepExit;
		private ToolStripMenuItem mnitExit;
		private System.ComponentModel.IContainer components;
		private ToolStripSeparator sepMainOperations;
		private ToolStripMenuItem mnitCaptureScreen;
		private ToolStripMenuItem mnitRecaptureLast;
		private ToolStripMenuItem mnitDelayedCapture;
		private ToolStripMenuItem mnitOnlineHelp;
		/// <summary>
		/// The update separator and menu item start hidden and are only shown through
		/// SetUpdateAlert once bUpdateAvailable is true.
		/// </summary>
		private ToolStripSeparator sepUpdateAvailable;
		private ToolStripMenuItem mnitUpdateAvailable;
		/// <summary>
		/// Built in the constructor from iMajor, iMinor and sRevision, e.g. 0, 4 and "a" give
		/// "0.04a" because the minor number is formatted as "0#".
		/// </summary>
		public string sVersion;
		public int iMajor = 0;
		public int iMinor = 4;
		public string sRevision = "a";
		public string sAuthor = @"John Sample";
		public string sWebsiteURL = @"http://appxxx.pixclip.example/";
		public string sRedirectPage = @"default.aspx";
		public string sVersionCheckerPage = @"version.aspx";
		public string sContactEmail = @"mailto:contact@pixclip.example";
		public bool bMonitorClipboard = true;
		public bool bCapturePointer = true;
		public bool bCheckForUpdates = true;
		/// <summary>
		/// Seconds DelayedClip sleeps before taking the clip; multiplied by 1000 there.
		/// </summary>
		public int iDelayedCaptureTime = 5;
		public int iImageQuality = 100;
		public string sTiffCompressionType = @"LZW";
		public string sFileNamePrefix = @"clip";
		public string sFileNameSuffix = @"";
		/// <summary>
		/// Selects the part placed between prefix and suffix in SaveImage: 1 date and time to the
		/// minute, 2 date, 3 hour and minute, 4 image width x height, anything else nothing.
		/// </summary>
		public int iFileNameProperty;
		public bool bDisplaySelectionDimensions = true;
		public KeyModifiers kmShortcutOpenCanvasModifier = KeyModifiers.Alt;
		public Keys kShortcutOpenCanvasKey = Keys.Z;
		public KeyModifiers kmShortcutRecaptureLastModifier = KeyModifiers.Alt;
		public Keys kShortcutRecaptureLastKey = Keys.X;
		public KeyModifiers kmShortcutDelayedCaptureModifier = KeyModifiers.Alt;
		public Keys kShortcutDelayedCaptureKey = Keys.C;
		public bool bDisableCanvasFade;
		/// <summary>
		/// Canvas opacity as a percentage (0 to 100), turned into the form's 0.0 to 1.0 Opacity by
		/// the iCanvasOpacity setter.
		/// </summary>
		private int _iCanvasOpacity = 25;
		/// <summary>
		/// Filter index last chosen in the save dialog; the default 2 picks the JPG filter.
		/// </summary>
		public int iSaveAsType = 2;
		public bool bUseShortcutOpenCanvas;
		public bool bUseShortcutRecaptureLast;
		public bool bUseShortcutDelayedCapture;
		/// <summary>
		/// LoadOptions replaces this with the stored value, or with DateTime.MaxValue when none is
		/// stored, which tmrUpdateCheck_Tick treats as "check now".
		/// </summary>
		public DateTime dtLastUpdateCheck = DateTime.MinValue;
		public bool bUpdateAvailable;
		public string sIconTitle;
		public string sMainCaption;
		public string sToolTipTitle;
		/// <summary>
		/// Extension of the last saved file name, passed to ImageManipulator.SaveImage to pick the
		/// output format.
		/// </summary>
		public string sEncoder = "jpg";
		/// <summary>
		/// Union of all monitor bounds; the canvas is sized to it, so client coordinates on the
		/// canvas are offsets from its top-left corner.
		/// </summary>
		private Rectangle rectScreen;
		/// <summary>
		/// Enlarged rectangle invalidated on the previous refresh, kept so the next refresh also
		/// repaints where the old selection and its labels were.
		/// </summary>
		private Rectangle rectPreviousSelection;
		/// <summary>
		/// Normalised selection in canvas client coordinates, rebuilt by SetSelectionCoordinates
		/// and emptied whenever a selection is cancelled or the canvas is reopened.
		/// </summary>
		public Rectangle rectSelection;
		/// <summary>
		/// Image most recently captured or read from the clipboard; SaveImage reloads it from the
		/// clipboard before writing it out.
		/// </summary>
		private Bitmap bmpClip;
		public const string sCaption = @"________________PixClip__MainWindow________________";	// Caption of the main form - used by the external call method
		private const int WM_RESTART = 0x7FFF;	// Message used to talk to an already running instance
		/// <summary>
		/// Ids under which the three global hotkeys are registered; WndProc compares WM_HOTKEY's
		/// WParam against them.
		/// </summary>
		private const int HOTKEY_OPEN_CANVAS = 9999999;
		private const int HOTKEY_RECAPTURE_LAST = 9999998;
		private const int HOTKEY_CAPTURE_DELAYED = 9999997;
		/// <summary>
		/// Size and position of the caption text, stored by DrawTitleLabel so the paint handlers
		/// can test whether a clip rectangle touches it.
		/// </summary>
		private SizeF szTitleLabel;
		private Point ptTitleLabel;
		private Point pStart;
		private Point pEnd;
		/// <summary>
		/// Edges of the current selection, set by SetSelectionCoordinates and used by ClipImage to
		/// offset the desktop snapshot and the pointer.
		/// </summary>
		private int iLeft;
		private int iRight;
		private int iTop;
		private int iBottom;
		/// <summary>
		/// Starts true so the refresh timer started in MainForm_Load first runs the fade-out
		/// branch, leaving the canvas hidden until ShowApplication; it also blocks
		/// MainForm_MouseDown from starting a selection.
		/// </summary>
		private bool bClosing = true;
		/// <summary>
		/// True while SaveImage has its dialog open; ShowApplication and a tray double-click do
		/// nothing meanwhile.
		/// </summary>
		private bool bSavingImage;
		/// <summary>
		/// Set when this program puts its own image on the clipboard, so the next WM_DRAWCLIPBOARD
		/// handled with monitoring active clears it instead of showing the "new image" balloon.
		/// </summary>
		private bool bJustClipped;
		/// <summary>
		/// Window that followed this one in the clipboard viewer chain; clipboard messages are
		/// passed on to it and it is handed back when leaving the chain.
		/// </summary>
		private IntPtr nextClipboardViewer;
		private bool bSelecting;
		/// <summary>
		/// Set when a balloon is clicked and reset by a tray click within the following half
		/// second, which cancels the save the balloon click would start.
		/// </summary>
		private bool bClickingInIcon;
		/// <summary>
		/// Tells the refresh timer that the selection changed and the canvas must be invalidated on
		/// the next tick.
		/// </summary>
		private bool bMouseMoved;
		private bool bOpening;
		public bool bShuttingDown;
		private bool bInhibitClipboardAlert;
		/// <summary>
		/// True from StartDelayedCapture until DelayedClip's wait ends; it routes the mouse-up into
		/// the delayed path and blocks tray double-clicks.
		/// </summary>
		private bool bDelayedCapture;
		/// <summary>
		/// False until the form first gets focus; WM_DRAWCLIPBOARD is ignored until then.
		/// </summary>
		private bool bStarted;
		/// <summary>
		/// Gates the save offered by a balloon click; set when there is an image to save, cleared
		/// when a second instance triggers the "are you looking for me" balloon.
		/// </summary>
		private bool bInitialized;
		/// <summary>
		/// Refresh timer interval in milliseconds when idle; iFadeSpeed is used instead while
		/// fading.
		/// </summary>
		private int iNormalSpeed = 20;
		private int iFadeSpeed = 5;
		/// <summary>
		/// First delay in milliseconds before the update check runs; tmrUpdateCheck_Tick recognises
		/// this value to switch to the long interval.
		/// </summary>
		private int iUpdateCheckDelay = 3000;
		private Timer tmrRefresh;
		/// <summary>
		/// True while a paint handler runs, so the refresh timer skips invalidating in the middle
		/// of a paint.
		/// </summary>
		private bool bDrawing;
		private OptionsForm frmOptions;
		private AboutForm frmAbout;
		private ZoomWindowForm frmZoomWindow;
		private DelayCounterForm frmDelayCounter;
		/// <summary>
		/// Toggle state read by the menu handlers to decide between showing and hiding the options
		/// and about forms.
		/// </summary>
		public bool bOptionsFormVisible;
		public bool bAboutFormVisible;
		private Mutex mtxLock;
		private Timer tmrUpdateCheck;

		/// <summary>
		/// Disposes the designer container, which owns the tray icon and the context menu.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the save dialog, tray icon and context menu and wires their handlers. The form
		/// itself is borderless, outside the taskbar and uses Magenta as transparency key, so any
		/// Magenta painted on it becomes see-through.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.sfdImage = new SaveFileDialog();
			this.nicTray = new NotifyIcon(this.components);
			this.ctxMenu = new ContextMenuStrip(this.components);
			this.mnitShowCanvas = new ToolStripMenuItem();
			this.mnitSaveImage = new ToolStripMenuItem();
			this.sepMainOperations = new ToolStripSeparator();
			this.mnitCaptureScreen = new ToolStripMenuItem();
			this.mnitRecaptureLast = new ToolStripMenuItem();
			this.mnitDelayedCapture = new ToolStripMenuItem();
			this.sepExtendedOperations = new ToolStripSeparator();
			this.mnitShowOptions = new ToolStripMenuItem();
			this.mnitOnlineHelp = new ToolStripMenuItem();
			this.mnitShowAbout = new ToolStripMenuItem();
			this.sepUpdateAvailable = new ToolStripSeparator();
			this.mnitUpdateAvailable = new ToolStripMenuItem();
			this.sepExit = new ToolStripSeparator();
			this.mnitExit = new ToolStripMenuItem();
			this.ctxMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// sfdImage
			// 
			this.sfdImage.DefaultExt = "jpg";
			this.sfdImage.FileName = "clip";
			this.sfdImage.Filter = "Bitmap images *.bmp|*.bmp|Jpg images *.jpg|*.jpg|GIF images *.gif|*.gif|TIFF images *.tif|*.tif|PNG images *.png|*.png|All files *.*|*.*";
			this.sfdImage.Title = "PixClip - Save image";
			// 
			// nicTray
			// 
			this.nicTray.ContextMenuStrip = this.ctxMenu;
			this.nicTray.Icon = ((Icon)(resources.GetObject("nicTray.Icon")));
			this.nicTray.Visible = true;
			this.nicTray.BalloonTipClicked += new EventHandler(this.nicTray_BalloonTipClicked);
			this.nicTray.MouseClick += new MouseEventHandler(this.nicTray_MouseClick);
			this.nicTray.MouseDoubleClick += new MouseEventHandler(this.nicTray_MouseDoubleClick);
			// 
			// ctxMenu
			// 
			this.ctxMenu.Items.AddRange(new ToolStripItem[] {
				this.mnitShowCanvas,
				this.mnitSaveImage,
				this.sepMainOperations,
				this.mnitCaptureScreen,
				this.mnitRecaptureLast,
				this.mnitDelayedCapture,
				this.sepExtendedOperations,
				this.mnitShowOptions,
				this.mnitOnlineHelp,
				this.mnitShowAbout,
				this.sepUpdateAvailable,
				this.mnitUpdateAvailable,
				this.sepExit,
				this.mnitExit});
			this.ctxMenu.Name = "ctxMenu";
			this.ctxMenu.Size = new Size(180, 270);
			// 
			// mnitShowCanvas
			// 
			this.mnitShowCanvas.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.mnitShowCanvas.Image = PixClip.Properties.Resources.picture_empty;
			this.mnitShowCanvas.Name = "mnitShowCanvas";
			this.mnitShowCanvas.Size = new Size(179, 22);
			this.mnitShowCanvas.Text = "Show &canvas";
			this.mnitShowCanvas.ToolTipText = "Select and capture a clip";
			this.mnitShowCanvas.Click += new EventHandler(this.mnitShowCanvas_Click);
			// 
			// mnitSaveImage
			// 
			this.mnitSaveImage.Image = PixClip.Properties.Resources.picture_save;
			this.mnitSaveImage.Name = "mnitSaveImage";
			this.mnitSaveImage.Size = new Size(179, 22);
			this.mnitSaveImage.Text = "&Save image...";
			this.mnitSaveImage.ToolTipText = "Save the current clip to file";
			this.mnitSaveImage.Click += new EventHandler(this.mnitSaveImage_Click);
			// 
			// sepMainOperations
			// 
			this.sepMainOperations.Name = "sepMainOperations";
			this.sepMainOperations.Size = new Size(176, 6);
			// 
			// mnitCaptureScreen
			// 
			this.mnitCaptureScreen.Image = PixClip.Properties.Resources.monitor;
			this.mnitCaptureScreen.Name = "mnitCaptureScreen";
			this.mnitCaptureScreen.Size = new Size(179, 22);
			this.mnitCaptureScreen.Text = "Capture entire sc&reen";
			this.mnitCaptureScreen.ToolTipText = "Capture the whole screen, including all monitors you may have";
			this.mnitCaptureScreen.Click += new EventHandler(this.mnitCaptureScreen_Click);
			// 
			// mnitRecaptureLast
			// 
			this.mnitRecaptureLast.Image = PixClip.Properties.Resources.cut_red;
			this.mnitRecaptureLast.Name = "mnitRecaptureLast";
			this.mnitRecaptureLast.Size = new Size(179, 22);
			this.mnitRecaptureLast.Text = "Recapture &last region";
			this.mnitRecaptureLast.ToolTipText = "Take the last clip again";
			this.mnitRecaptureLast.Click += new EventHandler(this.mnitRecaptureLast_Click);
			// 
			// mnitDelayedCapture
			// 
			this.mnitDelayedCapture.Image = PixClip.Properties.Resources.time;
			this.mnitDelayedCapture.Name = "mnitDelayedCapture";
			this.mnitDelayedCapture.Size = new Size(179, 22);
			this.mnitDelayedCapture.Text = "Dela&yed capture";
			this.mnitDelayedCapture.ToolTipText = "Allows you to select a region to clip, and waits for the amount of time specified in the options form";
			this.mnitDelayedCapture.Click += new EventHandler(this.mnitDelayedCapture_Click);
			// 
			// sepExtendedOperations
			// 
			this.sepExtendedOperations.Name = "sepExtendedOperations";
			this.sepExtendedOperations.Size = new Size(176, 6);
			// 
			// mnitShowOptions
			// 
			this.mnitShowOptions.Image = PixClip.Properties.Resources.cog;
			this.mnitShowOptions.Name = "mnitShowOptions";
			this.mnitShowOptions.Size = new Size(179, 22);
			this.mnitShowOptions.Text = "&Options...";
			this.mnitShowOptions.ToolTipText = "Configure PixClip";
			this.mnitShowOptions.Click += new EventHandler(this.mnitShowOptions_Click);
			// 
			// mnitOnlineHelp
			// 
			this.mnitOnlineHelp.Image = PixClip.Properties.Resources.help;
			this.mnitOnlineHelp.Name = "mnitOnlineHelp";
			this.mnitOnlineHelp.Size = new Size(179, 22);
			this.mnitOnlineHelp.Text = "Online &help...";
			this.mnitOnlineHelp.ToolTipText = "View help online";
			this.mnitOnlineHelp.Click += new EventHandler(this.mnitOnlineHelp_Click);
			// 
			// mnitShowAbout
			// 
			this.mnitShowAbout.Image = PixClip.Properties.Resources.information;
			this.mnitShowAbout.Name = "mnitShowAbout";
			this.mnitShowAbout.Size = new Size(179, 22);
			this.mnitShowAbout.Text = "&About...";
			this.mnitShowAbout.ToolTipText = "Information about the program";
			this.mnitShowAbout.Click += new EventHandler(this.mnitShowAbout_Click);
			// 
			// sepUpdateAvailable
			// 
			this.sepUpdateAvailable.Name = "sepUpdateAvailable";
			this.sepUpdateAvailable.Size = new Size(176, 6);
			this.sepUpdateAvailable.Visible = false;
			// 
			// mnitUpdateAvailable
			// 
			this.mnitUpdateAvailable.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.mnitUpdateAvailable.ForeColor = Color.RoyalBlue;
			this.mnitUpdateAvailable.Image = PixClip.Properties.Resources._new;
			this.mnitUpdateAvailable.Name = "mnitUpdateAvailable";
			this.mnitUpdateAvailable.Size = new Size(179, 22);
			this.mnitUpdateAvailable.Text = "&Update available...";
			this.mnitUpdateAvailable.ToolTipText = "Opens a web browser to allow you to download the latest version";
			this.mnitUpdateAvailable.Visible = false;
			this.mnitUpdateAvailable.Click += new EventHandler(this.mnitUpdateAvailable_Click);
			// 
			// sepExit
			// 
			this.sepExit.Name = "sepExit";
			this.sepExit.Size = new Size(176, 6);
			// 
			// mnitExit
			// 
			this.mnitExit.Image = PixClip.Properties.Resources.cross;
			this.mnitExit.Name = "mnitExit";
			this.mnitExit.Size = new Size(179, 22);
			this.mnitExit.Text = "E&xit";
			this.mnitExit.ToolTipText = "Quit application";
			this.mnitExit.Click += new EventHandler(this.mnitExit_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(10, 110);
			this.ControlBox = false;
			this.Cursor = Cursors.Cross;
			this.FormBorderStyle = FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.Opacity = 0.5;
			this.ShowInTaskbar = false;
			this.TransparencyKey = Color.Magenta;
			this.Load += new EventHandler(this.MainForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.ctxMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Converts out textual representation of the modifier of the keyboard shortcut to create the overlay, casting it to the W32 format
		/// </summary>
		public string sShortcutOpenCanvasModifier
		{
			// Returns the enum name of the canvas hotkey modifier, as stored in the registry.
			get
			{
				return kmShortcutOpenCanvasModifier.ToString();
			}
		}

		/// <summary>
		/// Converts our textual representation of the key that creates the overlay, casting it to the W32 format
		/// </summary>
		public string sShortcutOpenCanvasKey	// String representation of the key that creates the overlay
		{
			get
			{
				// Digit keys are named "D0" to "D9", so dropping the first character of a longer
				// name turns e.g. Keys.D7 into "7", while a one-letter name such as "Z" is
				// returned unchanged.
				string sKey = kShortcutOpenCanvasKey.ToString();
				// strip out W32 representation of the numeric keys, to make it easier for people to read (and to be consistent with the options)
				if (sKey.Length > 1)
					sKey = sKey.Substring(1);
				return sKey;
			}
			set
			{
				// Only the first character counts: "7" parses as "D7" giving Keys.D7, while "z"
				// parses case-insensitively as Keys.Z.
				char cKey = value[0];
				if (cKey >= '0' && cKey <= '9')
				// if it is a digit, cast it to the representation of Keys.D0, so the parser recognizes it
					kShortcutOpenCanvasKey = (Keys) (System.Enum.Parse(typeof(Keys), @"D" + cKey, true));
				else
				// otherwise just parse it as a normal key
					kShortcutOpenCanvasKey = (Keys) (System.Enum.Parse(typeof(Keys), cKey.ToString(), true));
			}
		}

		/// <summary>
		/// Same conversion as sShortcutOpenCanvasModifier, for the recapture hotkey.
		/// </summary>
		public string sShortcutRecaptureLastModifier
		{
			get
			{
				return kmShortcutRecaptureLastModifier.ToString();
			}
		}

		/// <summary>
		/// Same digit-stripping conversion as sShortcutOpenCanvasKey, for the recapture hotkey; the
		/// setter maps a digit to its "D" name and parses anything else directly.
		/// </summary>
		public string sShortcutRecaptureLastKey
		{
			get
			{
				string sKey = kShortcutRecaptureLastKey.ToString();
				if (sKey.Length > 1)
					sKey = sKey.Substring(1);
				return sKey;
			}
			set
			{
				char cKey = value[0];
				if (cKey >= '0' && cKey <= '9')
					kShortcutRecaptureLastKey = (Keys) (System.Enum.Parse(typeof(Keys), @"D" + cKey, true));
				else
					kShortcutRecaptureLastKey = (Keys) (System.Enum.Parse(typeof(Keys), cKey.ToString(), true));
			}
		}

		/// <summary>
		/// Same conversion as sShortcutOpenCanvasModifier, for the delayed-capture hotkey.
		/// </summary>
		public string sShortcutDelayedCaptureModifier
		{
			get
			{
				return kmShortcutDelayedCaptureModifier.ToString();
			}
		}

		/// <summary>
		/// Same digit-stripping conversion as sShortcutOpenCanvasKey, for the delayed-capture
		/// hotkey.
		/// </summary>
		public string sShortcutDelayedCaptureKey
		{
			get
			{
				string sKey = kShortcutDelayedCaptureKey.ToString();
				if (sKey.Length > 1)
					sKey = sKey.Substring(1);
				return sKey;
			}
			set
			{
				char cKey = value[0];
				if (cKey >= '0' && cKey <= '9')
					kShortcutDelayedCaptureKey = (Keys) (System.Enum.Parse(typeof(Keys), @"D" + cKey, true));
				else
					kShortcutDelayedCaptureKey = (Keys) (System.Enum.Parse(typeof(Keys), cKey.ToString(), true));
			}
		}

		/// <summary>
		/// Adjusts the opacity of the overlay
		/// </summary>
		public int iCanvasOpacity
		{
			get
			{
				return _iCanvasOpacity;
			}
			// Setting the percentage also changes the live form opacity, e.g. 25 gives 0.25; the
			// constructor resets Opacity to 0 after LoadOptions because of this.
			set
			{
				_iCanvasOpacity = value;
				Opacity = _iCanvasOpacity / 100.0;
			}
		}
		
		/// <summary>
		/// This is where it all begins
		/// </summary>
		[STAThread]
		static void Main()
		{
			bool bStarting;
			const string sMutexName = "PixClip_App";
			// bStarting is true only when this call created the named mutex, so a second launch
			// takes the else branch and never opens a second form.
			Mutex mtxApplication = new Mutex(true, sMutexName, out bStarting);
			if (bStarting)
			{
				// The first command-line argument, if any, becomes the status the constructor
				// checks for "update" or "install".
				if (Environment.GetCommandLineArgs().Length > 1)
					Application.Run(new MainForm(Environment.GetCommandLineArgs()[1]));
				else
					Application.Run(new MainForm(@""));
			}
			else
			{
				// Finds the running instance through its fixed window caption and sends WM_RESTART
				// with WParam 999, which WndProc answers by showing a balloon.
				int iAppHandle = User.FindWindow(null, sCaption);
				User.SendMessage(iAppHandle, WM_RESTART, 999, 0);
			}
		}

		#region  Constructor
		public MainForm(string sStatus)
		{
			// The fixed caption is what a second instance looks for with FindWindow in Main.
			this.Text = sCaption;
			sVersion = iMajor.ToString() + '.' + iMinor.ToString("0#") + sRevision;
			mtxLock = new Mutex(true, "PixClip_App");
			sIconTitle = @"PixClip v" + sVersion;
			sMainCaption = "PixClip\n\rVersion v" + sVersion;
			sToolTipTitle = @"PixClip";
			InitializeComponent();
			nicTray.Text = sIconTitle;
			// Joins the clipboard viewer chain so WM_DRAWCLIPBOARD reaches WndProc; the returned
			// window is the next viewer to forward to.
			nextClipboardViewer = (IntPtr) User.SetClipboardViewer((int) this.Handle);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, false);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.UpdateStyles();
			Icon = new Icon(typeof(MainForm), "PixClip.ico");
			// Options load before the hotkeys are registered, the canvas is sized and the update
			// check starts, since all of these read loaded values.
			LoadOptions();
			frmZoomWindow = new ZoomWindowForm(this);
			this.AddOwnedForm(frmZoomWindow);
			GetScreenGeometry();
			// The canvas covers every monitor, so its client coordinates match positions within
			// rectScreen.
			this.Bounds = rectScreen;
			// LoadOptions set Opacity through iCanvasOpacity, so it is set back to 0 to keep the
			// canvas invisible at start.
			Opacity = 0.0;
			this.Cursor = new Cursor(System.Type.GetType(@"PixClip.MainForm"), @"PixClip.cur");

			IDataObject iDataObject = Clipboard.GetDataObject();
			// The save item starts enabled only when the clipboard already holds a bitmap.
			if (iDataObject.GetDataPresent(DataFormats.Bitmap))
				mnitSaveImage.Enabled = true;
			else
				mnitSaveImage.Enabled = false;

			// Initialising the timer used to refresh the canvas
			tmrRefresh = new Timer();
			// The timer is only created here; MainForm_Load starts it.
			tmrRefresh.Interval = iNormalSpeed;
			tmrRefresh.Tick += new EventHandler(tmrRefresh_Tick);

			this.MouseDown += new MouseEventHandler(this.MainForm_MouseDown);
			this.MouseUp += new MouseEventHandler(this.MainForm_MouseUp);
			this.MouseMove += new MouseEventHandler(this.MainForm_MouseMove);
			// GotFocus is the hook that hides the form on its first activation and later keeps it
			// topmost.
			this.GotFocus += new EventHandler(this.MainForm_GotFocus);
			this.KeyDown += new KeyEventHandler(this.MainForm_KeyDown);
			
			// Set the keyboard shortcuts
			SetKeyboardShortcuts();
			
			// Notify the user that the application is running - only valid after the components are initialised, so it's here
			if (sStatus == "update")
				PopupTooltip(@"PixClip successfully updated.", @"PixClip");
			else if (sStatus == "install")
				PopupTooltip(@"PixClip successfully installed.", @"PixClip installed!");
			else
				PopupTooltip("Right click the icon for options,\n\ror double-click to open the canvas.", @"PixClip is now running");
			
			// Start the update check
			if (bCheckForUpdates == true)
				StartUpdateCheck();
		}
		#endregion

		#region  Form Events
		/// <summary>
		/// Starting the timer while bClosing is still true runs the fade-out, which hides the
		/// canvas and then stops the timer.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			if (!tmrRefresh.Enabled)
				tmrRefresh.Start();
		}

		/// <summary>
		/// Occurs for cleanup tasks before the application is closed.
		/// </summary>
		/// <param name="sender">Object raising the event</param> 
		/// <param name="e">Arguments for the event</param> 
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Settings are saved first; SaveOptions re-registers hotkeys, so the
			// UnsetKeyboardShortcuts call at the end must follow it.
			SaveOptions();
			bStarted = false;
			// Removes this window from the clipboard viewer chain, linking its predecessor to
			// nextClipboardViewer.
			User.ChangeClipboardChain(this.Handle, nextClipboardViewer);
			nicTray.Dispose();
			if (tmrRefresh.Enabled)
				tmrRefresh.Stop();
			UnsetKeyboardShortcuts();
		}

		private void MainForm_GotFocus(object sender, System.EventArgs e)
		{
			if (!bStarted)
			{
				// The first focus comes as the form appears at start; it is hidden at once and
				// bStarted then enables clipboard monitoring.
				Opacity = 0.0;
				this.Visible = false;
				bStarted = true;
			}
			else
			{
				// On later activations the canvas is kept above other windows.
				TopMost = true;
			}
		}

		/// <summary>
		/// Handles keyboard commands.
		/// </summary>
		/// <param name="sender">Object raising the event</param> 
		/// <param name="e">Arguments for the event</param> 
		private void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Keys are forwarded to HandleKeystroke, which only reacts to Escape.
			HandleKeystroke(e);
		}

		/// <summary>
		/// Paints the form.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			bDrawing = true;
			// The label rectangle is the one measured on the last DrawTitleLabel call.
			Rectangle rectTitleLabel = new Rectangle(ptTitleLabel, szTitleLabel.ToSize());
			if (rectTitleLabel.IntersectsWith(pevent.ClipRectangle))
				DrawTitleLabel(pevent);
			// While selecting, RepaintCanvas draws the Magenta selection; otherwise the base paint
			// runs.
			if (bSelecting)
				RepaintCanvas(pevent);
			else
				base.OnPaint(pevent);
			bDrawing = false;
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			bDrawing = true;
			Rectangle rectTitleLabel = new Rectangle(ptTitleLabel, szTitleLabel.ToSize());
			// Here the label is redrawn only when the clip rectangle contains it entirely.
			if (pevent.ClipRectangle.Contains(rectTitleLabel))
				DrawTitleLabel(pevent);
			if (bSelecting)
				pevent.Graphics.Clear(SystemColors.Control);
			else
				base.OnPaintBackground(pevent);
			bDrawing = false;
		}
		
		protected override void WndProc(ref Message m)
		{
			int i;
			IDataObject iDataObject;
			int iHotKey;
			
			switch(m.Msg)
			{
				// Private message from a second instance: WParam 999 shows a balloon, 998 shuts
				// this instance down.
				case WM_RESTART:
					i = (int) m.WParam;
					switch (i)
					{
						case 999:
							// Clearing it means a click on the balloon below does not open the
							// save dialog.
							bInitialized = false;
							PopupTooltip(@"Are you looking for me?",
										 @"PixClip is here");
							break;
						case 998:
							StopApplication();
							break;
					}
					break;
				case User.WM_DRAWCLIPBOARD:
					// The alert only runs once the form has started, monitoring is enabled and the
					// change is not this program's own clip.
					if (bStarted && bMonitorClipboard && !bInhibitClipboardAlert)
					{
						try
						{
							iDataObject = Clipboard.GetDataObject();
							if (iDataObject.GetDataPresent(DataFormats.Bitmap))
							{	// The clipboard has an image, so we enable the save option
								bmpClip = (Bitmap) iDataObject.GetData(typeof(System.Drawing.Bitmap));
								// If the bitmap cannot be read, saving is disabled as for
								// non-image content.
								if (bmpClip == null)
								{
									mnitSaveImage.Enabled = false;
								}
								else
								{
									bInitialized = true;
									mnitSaveImage.Enabled = true;
									// bJustClipped marks this program's own clip, so the balloon
									// is skipped once and the flag cleared.
									if (!bJustClipped)
									{
										PopupTooltip("Detected new image in clipboard.\n\rClick this tooltip to save it to file.",
													 sToolTipTitle);
									}
									else
									{
										bJustClipped = false;
									}
								}
							}
							else
							{	// The clipboard does not have an image, so we disable the save option
								mnitSaveImage.Enabled = false;
							}
						}
						catch
						{
							mnitSaveImage.Enabled = false;
						}
					}
					else if (bInhibitClipboardAlert)
						bJustClipped = false;	// The inhibit flag has already caught this program's own image
					// Every clipboard change is passed on to the next viewer so the rest of the
					// chain keeps working.
					User.SendMessage((int) nextClipboardViewer, m.Msg, (int) m.WParam, (int) m.LParam);
					break;
				case User.WM_CHANGECBCHAIN:
					// When the window removed from the chain is our successor, its own successor
					// (LParam) takes its place; otherwise the notice is passed along.
					if (m.WParam == nextClipboardViewer)
						nextClipboardViewer = m.LParam;
					else
						User.SendMessage((int) nextClipboardViewer, m.Msg, (int) m.WParam, (int) m.LParam);
					break;
				case User.WM_HOTKEY:
					iHotKey = (int) m.WParam;
					switch (iHotKey)
					{
						case HOTKEY_CAPTURE_DELAYED:
							StartDelayedCapture();
							break;
						case HOTKEY_RECAPTURE_LAST:
							ClipImage();
							break;
						// Any hotkey id other than the two above opens the canvas.
						default:	// HOTKEY_OPEN_CANVAS
							ShowApplication();
							break;
					}
					break;
			}
			// Every message, handled or not, still goes through the base window procedure.
			base.WndProc (ref m);
		}

		/// <summary>
		/// Occurs when a mouse button has been pressed on the form.
		/// </summary>
		/// <param name="sender">Object raising the event</param> 
		/// <param name="e">Arguments for the event</param> 
		private void MainForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Selection only starts with the left button once fading has finished; clicks during a
			// fade are ignored.
			if (e.Button == MouseButtons.Left && !bOpening && !bClosing)
			{	// If not opening or closing, will start the mouse selection
				bSelecting = true;
				pStart = PointToClient(Control.MousePosition);
			}
			else if (bSelecting)
			{	// Any other click will unset the selection
				// Any other click while selecting cancels it, and bMouseMoved makes the next tick
				// erase the old frame.
				bSelecting = false;
				rectSelection = Rectangle.Empty;
				bMouseMoved = true;
			}
		}

		/// <summary>
		/// Occurs when a mouse button has been released on the form.
		/// </summary>
		/// <param name="sender">Object raising the event</param> 
		/// <param name="e">Arguments for the event</param> 
		private void MainForm_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (bSelecting == true)
			{
				bSelecting = false;
				// The canvas is hidden before capturing so its tint and frame do not show up in
				// the snapshot.
				Opacity = 0.0;
				Visible = false;
				frmZoomWindow.Visible = false;
				if (bDelayedCapture)
				{
					ShowDelayCounterForm();
					// The delayed clip waits on its own thread so the UI stays responsive during
					// the wait.
					Thread thrDelayedClip = new Thread(new ThreadStart(DelayedClip));
					// The worker thread is single-threaded apartment like the UI thread.
					thrDelayedClip.SetApartmentState (ApartmentState.STA);
					thrDelayedClip.Start();
				}
				else
				{
					// The pointer is excluded from an immediate clip, since it sits at the corner
					// just released, and the user's setting is restored after.
					bool bClipCapturePointer = bCapturePointer;
					bCapturePointer = false;
					ClipImage();
					bCapturePointer = bClipCapturePointer;
				}
			}
			else
			{	// Setting to false will ensure no double-clipping occurs
				// A mouse-up without an active selection drops any leftover rectangle so nothing
				// is clipped twice.
				rectSelection = Rectangle.Empty;
				bMouseMoved = true;
			}
		}

		/// <summary>
		/// Occurs when the mouse moves.
		/// </summary>
		/// <param name="sender">Object raising the event</param> 
		/// <param name="e">Arguments for the event</param> 
		private void MainForm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (bSelecting == true)
			{
				pEnd = PointToClient(Control.MousePosition);
				bMouseMoved = true;
				// The selection is recomputed on each move so the next paint draws the current
				// rectangle.
				SetSelectionCoordinates();
			}
		}
		#endregion

		#region  Timer Events
		/// <summary>
		/// Occurs when the application's tick counter has ticked.
		/// </summary>
		/// <param name="sender">Object raising the event</param>
		/// <param name="e">Arguments for the event</param>
		private void tmrRefresh_Tick(object sender, System.EventArgs e)
		{
			// Shutdown is finished here once any fade-out has completed.
			if (bShuttingDown && !bClosing)
				Application.Exit();
			
			// Refreshes the canvas if the mouse has moved
			if (bMouseMoved && !bDrawing)
			{
				Rectangle rectPrevious = rectPreviousSelection;
				// One extra pixel in each direction covers the frame line DrawRectangle draws on
				// the right and bottom edges.
				rectPrevious.Width += 1;
				rectPrevious.Height += 1;
				Rectangle rectCurrent = rectSelection;
				// The current rectangle is grown 21 pixels up and left, where the dimension labels
				// sit, and 32 in total size, e.g. a 100x50 selection at (200,200) invalidates
				// 132x82 at (179,179).
				rectCurrent.X -= 21;	// To make room for selection dimensions
				rectCurrent.Y -= 21;
				rectCurrent.Width += 32;
				rectCurrent.Height += 32;
				// Invalidating the union repaints both the old and the new frame in one pass.
				this.Invalidate(Rectangle.Union(rectPrevious, rectCurrent), false);
				rectPreviousSelection = rectCurrent;	// Stores this rectangle so it can be cleared on the next refresh
				bMouseMoved = false;
			}
			
			// Gradually increases the opacity of the canvas until the defined maximum is reached
			if (bOpening)
			{
				tmrRefresh.Interval = iFadeSpeed;
				// The fade stops at the configured opacity; with 25% and steps of 0.05 it takes
				// five ticks.
				if (Opacity < (iCanvasOpacity / 100.0))
				{
					Opacity += 0.05;
					this.Invalidate(false);
				}
				else
				{
					bOpening = false;
					tmrRefresh.Interval = iNormalSpeed;
				}
			}
			
			// Gradually decreases the opacity of the canvas until it's completely invisible
			else if (bClosing)
			{
				tmrRefresh.Interval = iFadeSpeed;
				if (Opacity > 0.0)
				{
					Opacity -= 0.05;
					this.Invalidate(false);
				}
				else
				{
					// Once fully transparent the canvas is hidden and the timer stopped until
					// ShowApplication starts it again.
					Visible = false;
					tmrRefresh.Interval = iNormalSpeed;
					bClosing = false;
					tmrRefresh.Stop();
				}
			}
		}

		private void tmrUpdateCheck_Tick(object sender, System.EventArgs e)
		{
			// Only the first tick uses the short start-up delay; later ticks use the long
			// interval.
			if (tmrUpdateCheck.Interval == iUpdateCheckDelay)
				tmrUpdateCheck.Interval = 900000;	// 15 minutes
			// A check runs when none has been recorded (MaxValue) or the last one is more than a
			// day old, and its time is then saved.
			if (dtLastUpdateCheck == DateTime.MaxValue || dtLastUpdateCheck.AddDays(1.0) < DateTime.Now)
			{
				CheckCurrentVersionOnline();
				dtLastUpdateCheck = DateTime.Now;
				SaveOptions();
			}
			// The update menu entries appear once a check has reported a newer version.
			if (bUpdateAvailable)
				SetUpdateAlert();
		}
		#endregion

		#region Context Menu Events
		private void mnitShowCanvas_Click(object sender, System.EventArgs e)
		{
			ShowApplication();
		}

		private void mnitSaveImage_Click(object sender, System.EventArgs e)
		{
			SaveImage();
		}

		private void mnitCaptureScreen_Click(object sender, System.EventArgs e)
		{
			CaptureScreen();
		}

		private void mnitRecaptureLast_Click(object sender, System.EventArgs e)
		{
			ClipImage();
		}

		private void mnitDelayedCapture_Click(object sender, System.EventArgs e)
		{
			StartDelayedCapture();
		}

		private void mnitShowOptions_Click(object sender, System.EventArgs e)
		{
			// The options item toggles: a second click hides the form the first one opened.
			if (!bOptionsFormVisible)
				ShowOptionsForm();
			else
				HideOptionsForm();
		}

		/// <summary>
		/// Starts the user's browser to the help page
		/// </summary>
		/// <param name="sender">Object raising the event</param>
		/// <param name="e">Arguments for the event</param>
		private void mnitOnlineHelp_Click(object sender, System.EventArgs e)
		{
			// Opens the help page with the system's default handler for the address.
			System.Diagnostics.Process.Start(sWebsiteURL + sRedirectPage + @"?s=apphelp");
		}
		
		private void mnitShowAbout_Click(object sender, System.EventArgs e)
		{
			// Same toggle as the options item, for the about form.
			if (!bAboutFormVisible)
				ShowAboutForm();
			else
				HideAboutForm();
		}

		/// <summary>
		/// Starts the user's browser to download a new version of the software
		/// </summary>
		/// <param name="sender">Object raising the event</param>
		/// <param name="e">Arguments for the event</param>
		private void mnitUpdateAvailable_Click(object sender, System.EventArgs e)
		{
			// Opens the download page with the system's default handler for the address.
			System.Diagnostics.Process.Start(sWebsiteURL + sRedirectPage + @"?s=appupdate");
		}

		private void mnitExit_Click(object sender, System.EventArgs e)
		{
			// The fade-out is started and given half a second before the form closes.
			HideApplication();
			Thread.Sleep(500);
			Close();
		}
		#endregion

		#region  Tray Interaction
		/// <summary>
		/// Shows tooltip notifications on the form.
		/// </summary> 
		/// <param name="sMessage">Message to be shown</param> 
		/// <param name="sTitle">Title of tooltip</param>
		private void PopupTooltip(string sMessage, string sTitle)
		{
			// Balloon requested with a timeout of 10 seconds.
			nicTray.ShowBalloonTip(10 * 1000, sTitle, sMessage, ToolTipIcon.Info);
		}

		private void nicTray_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A click on the icon cancels a save a balloon click might be waiting to start.
			bClickingInIcon = false;
		}

		private void nicTray_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Double-clicks are ignored while another form, a save or a delayed capture is in
			// progress.
			if (e.Button == MouseButtons.Left && !bAboutFormVisible && !bOptionsFormVisible && !bSavingImage && !bDelayedCapture)
			{
				bClickingInIcon = false;
				ShowApplication();
			}
		}

		private void nicTray_BalloonTipClicked(object sender, System.EventArgs e)
		{
			// Only saves when there is something to save; see bInitialized.
			if (bInitialized)
			{
				bClickingInIcon = true;
				// Waits half a second and pumps messages so a tray click in that time can reset
				// bClickingInIcon and cancel the save.
				Thread.Sleep(500);
				Application.DoEvents();
				if (bClickingInIcon)
					SaveImage();
			}
		}
		#endregion

		#region  Form Handling
		public void ShowApplication()
		{
			// No canvas while the save dialog is open.
			if (bSavingImage)
				return;
			bInitialized = true;
			// Both rectangles are cleared so no frame from an earlier selection shows when the
			// canvas appears.
			rectSelection = Rectangle.Empty;
			rectPreviousSelection = Rectangle.Empty;
			Opacity = 0.0;
			this.Visible = true;
			this.BringToFront();
			// The canvas is sized to all screens again before it appears.
			this.Bounds = rectScreen;
			// With fading disabled the target opacity is set at once; otherwise bOpening makes the
			// timer fade in.
			if (bDisableCanvasFade)
				Opacity = (iCanvasOpacity / 100.0);
			else
				bOpening = true;
			this.Cursor = new Cursor(System.Type.GetType(@"PixClip.MainForm"), @"PixClip.cur");
			// The refresh timer drives the fade and repaints, and was stopped by the last
			// fade-out.
			tmrRefresh.Start();
			frmZoomWindow.Show();
			this.Activate();
		}

		public void HideApplication()
		{
			// Without fading the canvas turns transparent and the timer stops at once; with fading
			// the timer lowers the opacity and hides the form at zero.
			if (bDisableCanvasFade)
			{
				Opacity = 0.0;
				tmrRefresh.Stop();
			}
			else
			{
				bClosing = true;
			}
			if (frmZoomWindow.Visible)
				frmZoomWindow.Hide();
		}

		public void StopApplication()
		{
			// The refresh timer calls Application.Exit once bShuttingDown is set and the fade-out
			// has ended.
			bShuttingDown = true;
			HideApplication();
			// Sleeps one second when the canvas is already hidden and no options form is open.
			if (!Visible && (frmOptions == null || !frmOptions.Visible))
				Thread.Sleep(1000);
			Close();
			Application.Exit();
		}
		
		public void HandleKeystroke(KeyEventArgs kevKey)
		{
			switch (kevKey.KeyCode)
			{
				// Escape dismisses the canvas; other keys are ignored.
				case Keys.Escape:
					HideApplication();
					break;
			}
		}
		#endregion

		#region  Application Functions
		public void SetKeyboardShortcuts()
		{
			// Each hotkey is registered only when enabled, under its own id so WndProc can tell
			// them apart.
			if (bUseShortcutOpenCanvas == true)
				User.RegisterHotKey(this.Handle, 
									HOTKEY_OPEN_CANVAS,
									kmShortcutOpenCanvasModifier,
									kShortcutOpenCanvasKey);
			if (bUseShortcutRecaptureLast == true)
				User.RegisterHotKey(this.Handle, 
									HOTKEY_RECAPTURE_LAST,
									kmShortcutRecaptureLastModifier,
									kShortcutRecaptureLastKey);
			if (bUseShortcutDelayedCapture == true)
				User.RegisterHotKey(this.Handle, 
									HOTKEY_CAPTURE_DELAYED,
									kmShortcutDelayedCaptureModifier,
									kShortcutDelayedCaptureKey);
		}

		/// <summary>
		/// Releases all three ids, including ones never registered.
		/// </summary>
		public void UnsetKeyboardShortcuts()
		{
			// Every hotkey is released, also one whose use the options have just turned off.
			User.UnregisterHotKey(this.Handle, HOTKEY_OPEN_CANVAS);
			User.UnregisterHotKey(this.Handle, HOTKEY_RECAPTURE_LAST);
			User.UnregisterHotKey(this.Handle, HOTKEY_CAPTURE_DELAYED);
		}
		
		public void SetSelectionCoordinates()
		{
			// Orders the corners so the rectangle works for any drag direction, e.g. start
			// (300,150) and end (100,50) give left 100, top 50, right 300, bottom 150.
			if (pStart.X < pEnd.X)
			{
				iLeft = pStart.X;
				iRight = pEnd.X;
			}
			else
			{
				iLeft = pEnd.X;
				iRight = pStart.X;
			}

			if (pStart.Y < pEnd.Y)
			{
				iTop = pStart.Y;
				iBottom = pEnd.Y;
			}
			else
			{
				iTop = pEnd.Y;
				iBottom = pStart.Y;
			}
			rectSelection = Rectangle.FromLTRB(iLeft, iTop, iRight, iBottom);
		}

		/// <summary>
		/// Obtains the combined bounds of all screens.
		/// </summary>
		private void GetScreenGeometry()
		{
			// Combines every monitor's bounds, e.g. 1920x1080 at (0,0) and 1280x1024 at (1920,0)
			// give 3200x1080 at (0,0).
			rectScreen = Rectangle.Empty;
			Screen[] screens = Screen.AllScreens;
			foreach (Screen s in screens)
				rectScreen = Rectangle.Union(rectScreen, s.Bounds);
		}
		#endregion

		#region  External Calls
		/// <summary>
		/// Main function: snapshots the selected region to the clipboard, and composes the image if the pointer is showing
		/// </summary>
		private void ClipImage()
		{
			// The snapshot covers the whole desktop, so drawing it at (-iLeft, -iTop) leaves the
			// selected area at the bitmap's origin.
			Bitmap bmpWholeDesktop = ScreenHandler.SnapshotScreen();
			// One pixel is added to each side so the right and bottom edges of the selection are
			// included, e.g. left 100 to right 300 gives 201 pixels.
			bmpClip = new Bitmap(rectSelection.Width + 1, rectSelection.Height + 1);
			Graphics grfClip = Graphics.FromImage(bmpClip);
			grfClip.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			grfClip.DrawImageUnscaled(bmpWholeDesktop, -iLeft, -iTop);
			bmpWholeDesktop.Dispose();
			// The pointer is drawn at its screen position made relative to the clip and shifted by
			// its hotspot.
			if (bCapturePointer)
				Cursors.Default.Draw(grfClip,
									 new Rectangle(Cursor.Position.X - rectScreen.X - iLeft - Cursor.Current.HotSpot.X,
												   Cursor.Position.Y - rectScreen.Y - iTop - Cursor.Current.HotSpot.Y,
												   Cursors.Default.Size.Width,
												   Cursors.Default.Size.Height));
			grfClip.Dispose();
			// Both flags stop the clipboard monitor from alerting about this program's own image.
			// The inhibit flag covers a notification handled while it is set, and clears
			// bJustClipped. Otherwise bJustClipped swallows the first one handled after that.
			bInhibitClipboardAlert = true;
			bJustClipped = true;	// Prevents the clipboard monitor from reporting the image this program has just placed on the clipboard as a new one
			// Passing true keeps the image on the clipboard after the program exits.
			Clipboard.SetDataObject(bmpClip, true);
			PopupTooltip("Image copied to the clipboard.\n\rClick this tooltip to save it to file.",
						 sToolTipTitle);
			bInhibitClipboardAlert = false;
			mnitSaveImage.Enabled = true;
			// Restores the tray menu removed by StartDelayedCapture.
			nicTray.ContextMenuStrip = ctxMenu;
		}

		private void StartDelayedCapture()
		{
			// The tray menu is removed for the duration of the delayed capture and restored by
			// ClipImage.
			nicTray.ContextMenuStrip = null;
			bDelayedCapture = true;
			// Opens the canvas; the mouse-up then sees bDelayedCapture and takes the delayed path.
			ShowApplication();
		}

		private void DelayedClip()
		{	// We need this function this way as it will run on a separate thread
			// Runs on the worker thread, so the sleep does not block the UI.
			Thread.Sleep(iDelayedCaptureTime * 1000);
			bDelayedCapture = false;
			// The clip sets the menu, the tray and the clip state, so it is taken on the UI thread.
			Invoke(new MethodInvoker(ClipImage));
		}

		/// <summary>
		/// Captures the entire screen to the clipboard.
		/// </summary>
		private void CaptureScreen()
		{
			// Switches the canvas cursor back to the default arrow before capturing.
			this.Cursor = Cursors.Default;
			bInitialized = true;
			Bitmap bmpWholeScreen = ScreenHandler.SnapshotScreen();
			Graphics grfClip = Graphics.FromImage(bmpWholeScreen);
			grfClip.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			if (bCapturePointer)
				Cursor.Current.Draw(grfClip, new Rectangle(Cursor.Position.X - rectScreen.X,
														   Cursor.Position.Y - rectScreen.Y,
														   Cursor.Current.Size.Width,
														   Cursor.Current.Size.Height));
			grfClip.Dispose();
			// The full screenshot becomes the current clip without cropping.
			bmpClip = bmpWholeScreen;
			// Same guard as in ClipImage against alerting on this program's own image.
			bInhibitClipboardAlert = true;
			bJustClipped = true;
			Clipboard.SetDataObject(bmpWholeScreen, true);
			PopupTooltip("Screen captured to the clipboard.\n\rClick this tooltip to save it to file.",
						 sToolTipTitle);
			bInhibitClipboardAlert = false;
			mnitSaveImage.Enabled = true;
		}

		private void SaveImage()
		{
			// The tray menu is removed while the dialog is open and restored at the end, even if
			// nothing was saved.
			nicTray.ContextMenuStrip = null;
			bSavingImage = true;
			IDataObject iDataObject = Clipboard.GetDataObject();
			if (iDataObject.GetDataPresent(DataFormats.Bitmap))
			{
				// The image saved is the one on the clipboard now, which may come from another
				// program while no alert has read it.
				bmpClip = (Bitmap) iDataObject.GetData(typeof(System.Drawing.Bitmap));
				// The dialog opens on the filter used for the last save.
				sfdImage.FilterIndex = iSaveAsType;
				string sTimeStamp = "";
				switch (iFileNameProperty)
				{
					case 1:
						sTimeStamp = System.DateTime.Now.ToString("yyyyMMddHHmm");
						break;
					case 2:
						sTimeStamp = System.DateTime.Now.ToString("yyyyMMdd");
						break;
					case 3:
						sTimeStamp = System.DateTime.Now.ToString("HHmm");
						break;
					case 4:
						// e.g. an 800x600 image with prefix "clip" and empty suffix suggests
						// "clip800x600".
						sTimeStamp = bmpClip.Width.ToString() + 'x' + bmpClip.Height.ToString();
						break;
					default:
						sTimeStamp = @"";
						break;
				}
				sfdImage.FileName = sFileNamePrefix + sTimeStamp + sFileNameSuffix;
				if (sfdImage.ShowDialog(this) == DialogResult.OK)
				{
					// Takes the text after the last dot as the format, e.g. "shot.png" gives
					// "png".
					sEncoder = sfdImage.FileName.Substring(sfdImage.FileName.LastIndexOf('.')+1);
					ImageManipulator.SaveImage(bmpClip, sfdImage.FileName, sEncoder, iImageQuality, sTiffCompressionType);
					// Remembers the chosen filter for the next dialog.
					iSaveAsType = sfdImage.FilterIndex;
				}
			}
			iDataObject = null;
			bSavingImage = false;
			nicTray.ContextMenuStrip = ctxMenu;
		}

		private void RepaintCanvas(PaintEventArgs pevCanvas)
		{
			pevCanvas.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
			pevCanvas.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
			SolidBrush sldBrush = new SolidBrush(Color.Magenta);
			// Filling with Magenta, the form's transparency key, makes the selected area
			// see-through while the rest stays tinted.
			pevCanvas.Graphics.FillRectangle(sldBrush, rectSelection);
			pevCanvas.Graphics.DrawRectangle(Pens.Black, rectSelection);
			sldBrush.Dispose();

			// Display dimensions of selection
			if (bDisplaySelectionDimensions)
			{
				Font fntNormal = new Font("Verdana", 8, FontStyle.Bold);
				TextFormatFlags tf = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
				// Horizontal dimension
				TextRenderer.DrawText(pevCanvas.Graphics,
									  rectSelection.Width + @"px",
									  fntNormal,
									  new Rectangle(rectSelection.X - 20,
													rectSelection.Y - 20,
													rectSelection.Width + 40,
													15),
									  Color.Black,
									  tf);
				// Vertical dimension
				pevCanvas.Graphics.RotateTransform(270f, System.Drawing.Drawing2D.MatrixOrder.Append);
				pevCanvas.Graphics.TranslateTransform((rectSelection.X - 20),
													  (rectSelection.Y + rectSelection.Height),
													  System.Drawing.Drawing2D.MatrixOrder.Append);
				StringFormat sfTextFormatting = new StringFormat();
				sfTextFormatting.Alignment = StringAlignment.Center;
				sfTextFormatting.LineAlignment = StringAlignment.Center;
				pevCanvas.Graphics.DrawString(rectSelection.Height + @"px",
											  fntNormal,
											  Brushes.Black,
											  new RectangleF(-20f,
															 0f,
															 rectSelection.Height + 40f,
															 18f),
											  sfTextFormatting);
				// The transform is reset so later drawing on this Graphics is not rotated.
				pevCanvas.Graphics.ResetTransform();
				sfTextFormatting.Dispose();
				fntNormal.Dispose();
			}
			
			GC.Collect();
		}

		/// <summary>
		/// Paints the title label on the form.
		/// </summary>
		/// <param name="pevCanvas">Form canvas</param>
		private void DrawTitleLabel(PaintEventArgs pevCanvas)
		{
			Font fntNormal = new Font("Tahoma",
			  						  12,
			  						  FontStyle.Bold,
			  						  GraphicsUnit.Point,
			  						  0);
			// The measured size and position are stored so the paint handlers can decide when the
			// label needs redrawing.
			szTitleLabel = pevCanvas.Graphics.MeasureString(sMainCaption, fntNormal);
			// The caption sits 30 pixels from the left and 80 pixels above the bottom of the
			// combined screen height.
			ptTitleLabel = new Point(30, rectScreen.Height - 80);
			pevCanvas.Graphics.DrawString(sMainCaption,
										  fntNormal,
										  System.Drawing.Brushes.Black,
										  30,
										  rectScreen.Height - 80);
			fntNormal.Dispose();
			GC.Collect();
		}
		#endregion

		#region  Options Form
		public void ShowOptionsForm()
		{
			// A new options form is made on each opening and owned by the canvas.
			frmOptions = new PixClip.OptionsForm(this);
			this.AddOwnedForm(frmOptions);
			// The tray menu stays detached until HideOptionsForm restores it.
			nicTray.ContextMenuStrip = null;
			bOptionsFormVisible = true;
			frmOptions.ShowOptionsForm();
		}

		public void HideOptionsForm()
		{
			bOptionsFormVisible = false;
			frmOptions.HideOptionsForm();
			nicTray.ContextMenuStrip = ctxMenu;
		}
		#endregion

		#region  About Form
		public void ShowAboutForm()
		{
			// A new about form is made on each opening; the tray menu returns in HideAboutForm.
			frmAbout = new PixClip.AboutForm(this);
			this.AddOwnedForm(frmAbout);
			nicTray.ContextMenuStrip = null;
			bAboutFormVisible = true;
			frmAbout.ShowAboutForm();
		}

		public void HideAboutForm()
		{
			bAboutFormVisible = false;
			frmAbout.HideAboutForm();
			nicTray.ContextMenuStrip = ctxMenu;
		}
		#endregion

		public void ShowDelayCounterForm()
		{
			// Shows the countdown form while DelayedClip waits on its worker thread.
			frmDelayCounter = new DelayCounterForm(this);
			this.AddOwnedForm(frmDelayCounter);
			nicTray.ContextMenuStrip = null;
			frmDelayCounter.ShowDelayCounterForm();
		}

		#region  Update Check
		private void CheckCurrentVersionOnline()
		{
			System.Net.WebClient client = new System.Net.WebClient();
			try
			{
				client.Headers.Add("user-agent", "PixClip v" + sVersion);
				// The reply is expected in the same layout as sVersion, e.g. "0.05a".
				string onlineVersionFull = client.DownloadString(sWebsiteURL + sVersionCheckerPage + @"?v=" + sVersion);
				// Characters 0, 2 to 3 and 4 give major, minor and revision, e.g. "0.05a" gives 0,
				// 5 and 'a'.
				int iOnlineMajor = System.Int32.Parse(onlineVersionFull.Substring(0, 1));
				int iOnlineMinor = System.Int32.Parse(onlineVersionFull.Substring(2, 2));
				string sOnlineRevision = onlineVersionFull.Substring(4, 1);
				// Versions compare by major, then minor, then revision letter, e.g. 0.05a is newer
				// than 0.04a and 0.04b newer than 0.04a.
				if (iOnlineMajor > iMajor || (iOnlineMajor == iMajor && iOnlineMinor > iMinor) || (iOnlineMajor == iMajor && iOnlineMinor == iMinor && sOnlineRevision[0] > sRevision[0]))
				{
					bUpdateAvailable = true;
				}
				else
					bUpdateAvailable = false;
			}
			catch
			{}
			finally
			{
				client.Dispose();
			}
		}

		private void SetUpdateAlert()
		{
			// The entry and its separator follow bUpdateAvailable.
			mnitUpdateAvailable.Visible = bUpdateAvailable;
			sepUpdateAvailable.Visible = bUpdateAvailable;
		}

		public void HideUpdateAlert()
		{
			mnitUpdateAvailable.Visible = false;
			sepUpdateAvailable.Visible = false;
		}

		/// <summary>
		/// Starts periodic checks for updates.
		/// </summary>
		public void StartUpdateCheck()
		{
			// Polling only starts when no update is known yet; otherwise the stored result is
			// shown at once.
			if (bUpdateAvailable == false)
			{
				tmrUpdateCheck = new Timer();
				tmrUpdateCheck.Interval = iUpdateCheckDelay;
				tmrUpdateCheck.Tick += new EventHandler(tmrUpdateCheck_Tick);
				tmrUpdateCheck.Start();
			}
		    else
		    {
		        SetUpdateAlert();
		    }
		}

		/// <summary>
		/// Stops checking for updates
		/// </summary>
		public void StopUpdateCheck()
		{
			// Stops and disposes the timer only when one exists and is running.
			if (tmrUpdateCheck != null && tmrUpdateCheck.Enabled == true)
			{
				tmrUpdateCheck.Stop();
				tmrUpdateCheck.Dispose();
			}
		}
		#endregion
		
		#region  Options
		public void LoadOptions()
		{
			// CreateSubKey opens the key, creating it on first use, so the reads below always have
			// a key.
			RegistryKey rkeyPrefs = Registry.CurrentUser.CreateSubKey(@"Software\PixClip");
			// Booleans are stored as strings; a missing value falls back to the default given
			// here.
			bMonitorClipboard = bool.Parse((string) rkeyPrefs.GetValue("MonitorClipboard", @"true"));
			bCapturePointer = bool.Parse((string) rkeyPrefs.GetValue("CapturePointer", @"true"));
			bCheckForUpdates = bool.Parse((string) rkeyPrefs.GetValue("CheckForUpdates", @"true"));
			// The time is stored as a 64-bit value from ToBinary; MaxValue stands for "never
			// checked".
			dtLastUpdateCheck = DateTime.FromBinary((long) rkeyPrefs.GetValue("LastUpdateCheck", DateTime.MaxValue.ToBinary()));
			bUpdateAvailable = bool.Parse((string) rkeyPrefs.GetValue("UpdateAvailable", @"false"));
			iDelayedCaptureTime = (int) rkeyPrefs.GetValue("DelayedCaptureTime", 5);
			iImageQuality = (int) rkeyPrefs.GetValue("JpegQuality", 100);
			sTiffCompressionType = (string) rkeyPrefs.GetValue("TiffCompressionType", @"LZW");
			sFileNamePrefix = (string) rkeyPrefs.GetValue("FileNamePrefix", @"clip");
			iFileNameProperty = (int) rkeyPrefs.GetValue("FileNameProperty", 0);
			sFileNameSuffix = (string) rkeyPrefs.GetValue("FileNameSuffix", @"");
			bDisableCanvasFade = bool.Parse((string) rkeyPrefs.GetValue("DisableCanvasFade", @"false"));
			bDisplaySelectionDimensions = bool.Parse((string) rkeyPrefs.GetValue("DisplaySelectionDimensions", @"true"));
			// Goes through the property, so the form's Opacity changes too.
			iCanvasOpacity = (int) rkeyPrefs.GetValue("CanvasOpacity", 25);
			//* load keyboard options from registry
			bUseShortcutOpenCanvas = bool.Parse((string) rkeyPrefs.GetValue("UseKeyboardShortcut", @"false"));
			kmShortcutOpenCanvasModifier = (KeyModifiers) System.Enum.Parse(typeof(KeyModifiers), (string) rkeyPrefs.GetValue("KeyboardShortcutModifier", @"ALT"), true);
	        // The key is assigned through the string property, which maps a stored "7" to Keys.D7.
	        sShortcutOpenCanvasKey = (string) rkeyPrefs.GetValue("KeyboardShortcutKey", @"Z");
	        
			bUseShortcutRecaptureLast = bool.Parse((string) rkeyPrefs.GetValue("UseShortcutRecaptureLast", @"false"));
			kmShortcutRecaptureLastModifier = (KeyModifiers) System.Enum.Parse(typeof(KeyModifiers), (string) rkeyPrefs.GetValue("ShortcutRecaptureLastModifier", @"ALT"), true);
			sShortcutRecaptureLastKey = (string) rkeyPrefs.GetValue("ShortcutRecaptureLastKey", @"X");
	        
			bUseShortcutDelayedCapture = bool.Parse((string) rkeyPrefs.GetValue("UseShortcutDelayedCapture", @"false"));
			kmShortcutDelayedCaptureModifier = (KeyModifiers) System.Enum.Parse(typeof(KeyModifiers), (string) rkeyPrefs.GetValue("ShortcutDelayedCaptureModifier", @"ALT"), true);
			sShortcutDelayedCaptureKey = (string) rkeyPrefs.GetValue("ShortcutDelayedCaptureKey", @"C");
	        
			iSaveAsType = (int) rkeyPrefs.GetValue("SaveAsType", 2);
			// On the first run (no options stored yet), register the application to start with Windows
			if ((int) rkeyPrefs.GetValue("CanvasOpacity", 99999) == 99999)
			{
				RegistryKey rkeyApplicationsAtStartup = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
				rkeyApplicationsAtStartup.SetValue("PixClip", Application.ExecutablePath, RegistryValueKind.String);
				rkeyApplicationsAtStartup.Close();
			}
			rkeyPrefs.Close();
		}

		public void SaveOptions()
		{
		    RegistryKey rkeyPrefs = Registry.CurrentUser.CreateSubKey(@"Software\PixClip");
			// Values are written with the kinds LoadOptions casts them back to: strings for flags
			// and names, DWord for numbers, QWord for the check time.
			rkeyPrefs.SetValue("MonitorClipboard", bMonitorClipboard.ToString(), RegistryValueKind.String);
			rkeyPrefs.SetValue("CapturePointer", bCapturePointer.ToString(), RegistryValueKind.String);
			rkeyPrefs.SetValue("CheckForUpdates", bCheckForUpdates.ToString(), RegistryValueKind.String);
			rkeyPrefs.SetValue("DelayedCaptureTime", iDelayedCaptureTime, RegistryValueKind.DWord);
			rkeyPrefs.SetValue("JpegQuality", iImageQuality, RegistryValueKind.DWord);
			rkeyPrefs.SetValue("TiffCompressionType", sTiffCompressionType, RegistryValueKind.String);
			rkeyPrefs.SetValue("FileNamePrefix", sFileNamePrefix, RegistryValueKind.String);
			rkeyPrefs.SetValue("FileNameProperty", iFileNameProperty, RegistryValueKind.DWord);
			rkeyPrefs.SetValue("FileNameSuffix", sFileNameSuffix, RegistryValueKind.String);
			rkeyPrefs.SetValue("DisableCanvasFade", bDisableCanvasFade.ToString(), RegistryValueKind.String);
			rkeyPrefs.SetValue("DisplaySelectionDimensions", bDisplaySelectionDimensions.ToString(), RegistryValueKind.String);
			rkeyPrefs.SetValue("CanvasOpacity", iCanvasOpacity, RegistryValueKind.DWord);
			//* save keyboard options
			rkeyPrefs.SetValue("UseKeyboardShortcut",
							   bUseShortcutOpenCanvas.ToString(),
							   RegistryValueKind.String);
			rkeyPrefs.SetValue("KeyboardShortcutModifier",
							   kmShortcutOpenCanvasModifier.ToString(),
							   RegistryValueKind.String);
			// The key is saved through its string property, so digit keys are stored as "7" rather
			// than "D7".
			rkeyPrefs.SetValue("KeyboardShortcutKey",
							   sShortcutOpenCanvasKey,
							   RegistryValueKind.String);
			        
			rkeyPrefs.SetValue("UseShortcutRecaptureLast",
							   bUseShortcutRecaptureLast.ToString(),
							   RegistryValueKind.String);
			rkeyPrefs.SetValue("ShortcutRecaptureLastModifier",
							   kmShortcutRecaptureLastModifier.ToString(),
							   RegistryValueKind.String);
			rkeyPrefs.SetValue("ShortcutRecaptureLastKey",
							   sShortcutRecaptureLastKey,
							   RegistryValueKind.String);
	        
			rkeyPrefs.SetValue("UseShortcutDelayedCapture",
							   bUseShortcutDelayedCapture.ToString(),
							   RegistryValueKind.String);
			rkeyPrefs.SetValue("ShortcutDelayedCaptureModifier",
							   kmShortcutDelayedCaptureModifier.ToString(),
							   RegistryValueKind.String);
			rkeyPrefs.SetValue("ShortcutDelayedCaptureKey",
							   sShortcutDelayedCaptureKey,
							   RegistryValueKind.String);
			rkeyPrefs.SetValue("LastUpdateCheck", dtLastUpdateCheck.ToBinary(), RegistryValueKind.QWord);
			rkeyPrefs.SetValue("UpdateAvailable", bUpdateAvailable.ToString(), RegistryValueKind.String);
			// Removes a TiffCompressionMethod value if one is present; nothing in this class reads
			// it.
			if ((int) rkeyPrefs.GetValue("TiffCompressionMethod", 999) != 999)
				rkeyPrefs.DeleteValue("TiffCompressionMethod");
			rkeyPrefs.SetValue("SaveAsType", iSaveAsType, RegistryValueKind.DWord);
			rkeyPrefs.Close();
			// Saving also applies hotkey changes: the old hotkeys are released, then the ones in use
			// are registered. In MainForm_Closing, UnsetKeyboardShortcuts runs after this, so the
			// hotkeys are released on exit.
			UnsetKeyboardShortcuts();
			// Hotkeys are registered again only when at least one is enabled.
			if (bUseShortcutOpenCanvas == true || bUseShortcutRecaptureLast == true || bUseShortcutDelayedCapture == true)
				SetKeyboardShortcuts();
		}
		#endregion
	}
}
