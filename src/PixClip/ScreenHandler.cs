/*******************************************************************************
* 
* ScreenHandler 
* -----------------------------------------------------------------------------
* Screen handler class, generates screenshots either of the entire
* screen or of a region
*
/******************************************************************************/
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32Api;






namespace PixClip
{
    /// <summary>
    /// Screen capture through GDI BitBlt. Every returned bitmap belongs to the caller, who must
    /// dispose it. SnapshotPointerRegion centres the area on the pointer: a pointer at (500,300)
    /// with 51 by 51 gives a rectangle starting at (476,276).
    /// </summary>
    public sealed class ScreenHandler
    {
        #region Snapshot of Entire Screen

        /// <summary>
        /// Snapshot entire screen, returns bmp image
        /// </summary>
        /// <returns></returns>
        public static Bitmap SnapshotScreen()
        {
            // create empty rectangle object 
            Rectangle rAllScreen = Rectangle.Empty;
            
            // query all screens
            Screen[] Screens = Screen.AllScreens;

            // fill empty rectangle object with dimensions of all monitors
            foreach (Screen scrTmp in Screens)
                rAllScreen = Rectangle.Union(rAllScreen, scrTmp.Bounds);

            // create resulting bitmap with the dimensions of the rectangle fitting all monitors
            Bitmap bmpDesktop = new Bitmap(rAllScreen.Width, rAllScreen.Height);
            Graphics grpDesktopCanvas = Graphics.FromImage(bmpDesktop);

            // set interpolation properties
            grpDesktopCanvas.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

            // fill background, in bitmap coordinates
            grpDesktopCanvas.FillRectangle(System.Drawing.SystemBrushes.Desktop, new Rectangle(Point.Empty, rAllScreen.Size));


            // create graphics handle based on the newly created bitmap object
            HandleRef hdcDesktopCanvas = new HandleRef(null, grpDesktopCanvas.GetHdc());

            // loop array of monitors
            foreach (Screen scrTmp in Screens)
            {
                // create graphics handle for each monitor
                HandleRef hdcScreen = new HandleRef(null, Gdi.CreateDC("", scrTmp.DeviceName, "", new HandleRef(null, IntPtr.Zero)));

                // calculate current monitor offset
                int iX = scrTmp.Bounds.X - rAllScreen.X;
                // Offsets are relative to the union's top-left, which is bitmap pixel (0,0).
                // Example: primary at (0,0,1920,1080) and a second monitor at (-1280,0,1280,1024)
                // give a union of (-1280,0,3200,1080). The primary then lands at (1280,0) and the
                // second at (0,0).
                int iY = scrTmp.Bounds.Y - rAllScreen.Y;

                // trim screenshot and paste into the newly created bitmap object
                bool bSuccess = Gdi.BitBlt(hdcDesktopCanvas, iX, iY, scrTmp.Bounds.Width, scrTmp.Bounds.Height, hdcScreen, 0, 0, (int)Gdi.TernaryRasterOperations.SRCCOPY);

                // output errors in the trace window
                if (!bSuccess)
                {
                    // A failed copy is only traced. That monitor's area keeps what was drawn
                    // before, and the loop continues with the next monitor.
                    Trace.WriteLine(new Win32Exception());
                }

                // clean up
                Gdi.DeleteDC(hdcScreen);
                GC.Collect();
            }

            // clean up
            grpDesktopCanvas.ReleaseHdc(hdcDesktopCanvas.Handle);
            // The HDC must be released before the Graphics is disposed; until then the Graphics
            // cannot be used for GDI+ drawing.
            grpDesktopCanvas.Dispose();
            GC.Collect();

            return bmpDesktop;
        }

        #endregion

        #region Snapshot of Pointer Related Screen Region

        /// <summary>
        /// Snapshot pointer related screen region, returns bmp image
        /// </summary>
        /// <param name="pPosition"></param>
        /// <param name="iWidth"></param>
        /// <param name="iHeight"></param>
        /// <returns></returns>
        public static Bitmap SnapshotPointerRegion(Point pPosition, int iWidth, int iHeight)
        {
            // create rectangle with the dimenions of the scaled image
            Rectangle rTrimmed = new Rectangle(pPosition.X - iWidth / 2 + 1,
                                                pPosition.Y - iHeight / 2 + 1, // +1 so the cursor is in the middle
                                                iWidth,
                                                iHeight); 

            // create empty bitmap object
            Bitmap bmpTrimmed = new Bitmap(rTrimmed.Width, rTrimmed.Height);

			// create graphics object holding our bitmap
			Graphics grpTrimmed = Graphics.FromImage(bmpTrimmed);


            // set smoothing and interpolation properties
            grpTrimmed.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            grpTrimmed.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            grpTrimmed.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            grpTrimmed.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            
            // create graphic object handles based on the graphics object
            HandleRef hdcTrimmed = new HandleRef(null, grpTrimmed.GetHdc());
            // The source coordinates are rTrimmed's screen coordinates, copied at 1:1 into the
            // bitmap's origin.
            HandleRef hdcScreen = new HandleRef(null, Gdi.CreateDC("DISPLAY", "", "", new HandleRef(null, IntPtr.Zero)));
            
            // copy screen region using BitBlt
            Gdi.BitBlt(hdcTrimmed, 0, 0, rTrimmed.Width, rTrimmed.Height, hdcScreen, rTrimmed.X, rTrimmed.Y, (int)Gdi.TernaryRasterOperations.SRCCOPY);
            
            // clean up
            Gdi.DeleteDC(hdcScreen);
            // Release the HDC before disposing, so that the Graphics is freed in a usable state
            // and the copied pixels are in bmpTrimmed.
            grpTrimmed.ReleaseHdc(hdcTrimmed.Handle);
            grpTrimmed.Dispose();
            GC.Collect();

   
            return bmpTrimmed;
        }

        #endregion
    }
}
