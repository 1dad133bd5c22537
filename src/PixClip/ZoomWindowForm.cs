/*******************************************************************************
* 
* ZoomWindowForm 
* -----------------------------------------------------------------------------
* Zoom window class, generates the zoomed in image of the current cursor position
*
/******************************************************************************/
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using PixClip.Properties;
using Microsoft.Win32Api;



namespace PixClip
{
	/// <summary>
	/// Borderless, topmost, 70% opaque magnifier. On each paint it copies a (Width / 4 + 1)-pixel
	/// square around the pointer and stretches it to fill the window at 4x. For 200 by 200, a 51 by
	/// 51 capture is drawn at (1,1) into 199 by 199. The owner's rectSelection is drawn into the
	/// capture before scaling. It is shifted by the pointer and by half the capture (25) so that it
	/// lines up with the screen content. The cross lines sit at 200 / 2 - 2 - 2 - 1 = 95.
	/// </summary>
	public sealed class ZoomWindowForm : System.Windows.Forms.Form
	{
        #region Members

        /// <summary>
        /// Read on every paint (rectSelection) and on Escape (HideApplication), so it must not be
        /// null.
        /// </summary>
        private MainForm frmOwner;

        /// <summary>
        /// True only between MouseDown and MouseUp; MouseMove moves the window only while it is
        /// set.
        /// </summary>
        private bool bDragging = false;

        /// <summary>
        /// Pointer position in client coordinates at mouse down. While dragging, the window's
        /// top-left is set to the pointer minus this offset, so the grabbed point stays under the
        /// pointer. Grabbed at (30,40) with the pointer at (500,600), the window goes to (470,560).
        /// With no border, client and window origins coincide.
        /// </summary>
        private System.Drawing.Point ptClientOffset;

        private System.Windows.Forms.Timer tmrRefresh;

        private System.ComponentModel.Container components;

        private int iTimerSpeed = 20;

        #endregion

        #region Initialization

        /// <summary>
        /// Initialize form
        /// </summary>
        /// <param name="frmOwner"></param>
        public ZoomWindowForm(MainForm frmOwner)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
            this.frmOwner = frmOwner;
                      
            // set styles to sync painting to the monitor refresh
            this.SetStyle(ControlStyles.UserPaint, true);
            // With all painting in WM_PAINT and double buffering, the black clear and the
            // magnified image reach the screen in one step, which avoids flicker at this repaint
            // rate.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            // start timer to trigger constant form refreshing
            tmrRefresh              = new Timer();
            // 20 ms gives about 50 repaints a second, each doing a screen capture, so a smaller
            // value raises CPU load.
            tmrRefresh.Interval     = iTimerSpeed;
            tmrRefresh.Tick += new EventHandler(tmrRefresh_Tick);
            tmrRefresh.Start();

            // enable keypress
            this.KeyDown += new KeyEventHandler(ZoomWindowForm_KeyDown);
        }

        #endregion

        #region Paint Form

        /// <summary>
        /// OnPaint, draws zoomed in image
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
		{
            // set zoom factor
            int iZoom = 4;

			// get cursor position
			Point ptCursor = Control.MousePosition;

            // capture current selection area, in screen coordinates like the pointer
            Rectangle rectBounds = frmOwner.RectangleToScreen(frmOwner.rectSelection);

            // set interpolation mode to prevent image smoothing
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;


            // get current pointer region and zoom in
            Bitmap bmpZoomedOut = ScreenHandler.SnapshotPointerRegion(ptCursor, Width / iZoom + 1, Height / iZoom + 1);

            // create empty graphics object from zoomed out image object
            Graphics grpZoomedOut = Graphics.FromImage(bmpZoomedOut);

            // set pen drawing properties
            Pen pSelectionFrame = new Pen(Color.FromArgb(200, Color.Red), 1);

            //  draw selection rectangle in zoomed out image using the pens properties defined above
            grpZoomedOut.DrawRectangle(pSelectionFrame, -ptCursor.X - 1 + rectBounds.X + Width / iZoom / 2, 
                                                        -ptCursor.Y - 1 + rectBounds.Y + Height / iZoom / 2, 
                                                        rectBounds.Width, 
                                                        rectBounds.Height);

            // dispose pen object
            pSelectionFrame.Dispose();

            // dispose empty graphics object
            grpZoomedOut.Dispose();






            // visualize bitmap
            e.Graphics.DrawImage(bmpZoomedOut, 1, 1, this.Width - 1, this.Height - 1);

            // dispose zoomed in bitmap
            bmpZoomedOut.Dispose();



            // create pen object
            Pen pCross = new Pen(System.Drawing.Brushes.DarkGray, 2);

            // draw vertical cross line
            e.Graphics.DrawLine(pCross, this.Width / 2 - this.Width / 100 - iZoom / 2 - 1, 20, 
                                        this.Width / 2 - this.Width / 100 - iZoom / 2 - 1, this.Height - 20);

            // draw horizontal cross line
            e.Graphics.DrawLine(pCross, 20, this.Height / 2 - this.Height / 100 - iZoom / 2 - 1,
                                        this.Width - 20, this.Height / 2 - this.Height / 100 - iZoom / 2 - 1);

            // dispose pen object
            pCross.Dispose();

            // clean up
            System.GC.Collect();

            // call base method
            base.OnPaint(e);
		}


        /// <summary>
        /// OnPaintBackground, draws black background color
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // fill background with black color
            pevent.Graphics.Clear(Color.Black);
        }

        #endregion
        
        #region Keypress Handler

        /// <summary>
        /// Keypress handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomWindowForm_KeyDown(object sender, KeyEventArgs e)
        {
            // key handler
            if (e.KeyData == Keys.Escape)
            {
                // hide zoom window
                frmOwner.HideApplication();
            }
        }

        #endregion

        #region Refresh Timer

        /// <summary>
        /// Timer routine, triggers constant form refreshing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            // This only queues a repaint; the capture happens in OnPaint. Windows Forms timers
            // tick on the UI thread, so no marshalling is needed.
            this.Invalidate();
        }

        #endregion
        
        #region Drag Form

        /// <summary>
        /// Win32 auto named mouse down handler (called if window is clicked on)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomWindowForm_MouseDown(object sender, MouseEventArgs e)
        {
            // set flag so form is draggable
            bDragging = true;

            // calculate client offset
            ptClientOffset = PointToClient(Control.MousePosition);
        }


        /// <summary>
        /// Win32 auto named mouse up handler (called if window has been released)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomWindowForm_MouseUp(object sender, MouseEventArgs e)
        {
            // disable form draggging
            bDragging = false;
        }


        /// <summary>
        /// Win32 auto named mouse move handler (called if mouse position changes)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomWindowForm_MouseMove(object sender, MouseEventArgs e)
        {
            // if form is pressed down..
            if (bDragging)
            {
                // .. move it
                this.SetDesktopLocation(Control.MousePosition.X - ptClientOffset.X, 
                                        Control.MousePosition.Y - ptClientOffset.Y);
            }
        }

        #endregion


        #region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Null unless the designer has added components.
				if (components != null) 
				{
					components.Dispose();
				}
				tmrRefresh.Dispose();
			}
			base.Dispose( disposing );
        }


		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// ZoomWindowForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(200, 200);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ZoomWindowForm";
			this.Opacity = 0.7;
			this.ShowInTaskbar = false;
			this.Text = "PixClip";
			this.TopMost = true;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(ZoomWindowForm_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(ZoomWindowForm_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(ZoomWindowForm_MouseMove);
		}
        #endregion

        #endregion
    }
}
