/*
 * Tests screen capture end to end on an X display: ScreenHandler snapshots of the whole screen and
 * of a region around the pointer, the canvas's dragged clip and its recapture, Escape closing the
 * canvas, the whole-screen menu capture, and the delayed capture. Tests that need known pixels
 * place a one-colour ColourWindow at rectWindow and compare colours by ARGB value. Drag replays a
 * left-button press, move and release through the form's private handlers while also moving the
 * real pointer, and it first waits for the canvas fade-in to finish.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PixClip.Tests
{
	public class CaptureTests
	{
		/// <summary>
		/// Covers pixels 100 to 299 across and 100 to 249 down, so (299,249) is its last pixel and
		/// (99,99) lies just outside it.
		/// </summary>
		private static readonly Rectangle rectWindow = new Rectangle(100, 100, 200, 150);

		private static void SameColour(Color expected, Color actual)
		{
			// ARGB integers are compared because Color equality also compares names, and a named
			// Color.Red never equals an unnamed colour read back from a bitmap.
			Assert.Equal(expected.ToArgb(), actual.ToArgb());
		}

		/// <summary>Drags over the shown canvas from (120,120) to (180,160), through the form's own handlers.</summary>
		private static void Drag(App app)
		{
			App.WaitFor(() => app.On(() => app.Form.Visible) && !app.Get<bool>("bOpening"));
			Cursor.Position = new Point(120, 120);
			app.Call("MainForm_MouseDown", app.Form, new MouseEventArgs(MouseButtons.Left, 1, 120, 120, 0));
			Cursor.Position = new Point(180, 160);
			app.Call("MainForm_MouseMove", app.Form, new MouseEventArgs(MouseButtons.Left, 0, 180, 160, 0));
			app.Call("MainForm_MouseUp", app.Form, new MouseEventArgs(MouseButtons.Left, 1, 180, 160, 0));
		}

		[Fact]
		public void SnapshotsCopyTheScreen()
		{
			using (new ColourWindow(rectWindow, Color.Red))
			{
				Bitmap bmpScreen = ScreenHandler.SnapshotScreen();
				Assert.Equal(Screen.PrimaryScreen.Bounds.Size, bmpScreen.Size);
				SameColour(Color.Red, bmpScreen.GetPixel(100, 100));
				SameColour(Color.Red, bmpScreen.GetPixel(299, 249));
				Assert.NotEqual(Color.Red.ToArgb(), bmpScreen.GetPixel(99, 99).ToArgb());

				// Centred on the pointer: at the window's corner, the centre is its first pixel.
				Bitmap bmpRegion = ScreenHandler.SnapshotPointerRegion(new Point(100, 100), 51, 51);
				// The pointer's pixel lands at index 24 of the region, so index 24 is the window's
				// corner and index 23 is the screen one pixel up and to the left.
				SameColour(Color.Red, bmpRegion.GetPixel(24, 24));
				Assert.NotEqual(Color.Red.ToArgb(), bmpRegion.GetPixel(23, 23).ToArgb());

				// In the screen's corner, the part off the screen is left empty.
				bmpRegion = ScreenHandler.SnapshotPointerRegion(Point.Empty, 51, 51);
				// At the screen's top-left, index 24 is screen pixel (0,0) and index 23 would be
				// at (-1,-1), so only index 24 is opaque.
				Assert.Equal(255, bmpRegion.GetPixel(24, 24).A);
				Assert.Equal(0, bmpRegion.GetPixel(23, 23).A);
				Point ptCorner = new Point(Screen.PrimaryScreen.Bounds.Right - 1, Screen.PrimaryScreen.Bounds.Bottom - 1);
				bmpRegion = ScreenHandler.SnapshotPointerRegion(ptCorner, 51, 51);
				Assert.Equal(255, bmpRegion.GetPixel(24, 24).A);
				Assert.Equal(0, bmpRegion.GetPixel(25, 25).A);
			}
		}

		[Fact]
		public void CanvasClipsTheDraggedRegionAndRecapturesIt()
		{
			using (ColourWindow window = new ColourWindow(rectWindow, Color.Red))
			using (App app = new App())
			{
				app.Click("mnitShowCanvas");
				Drag(app);
				Bitmap bmpClip = app.Get<Bitmap>("bmpClip");
				// The drag runs from (120,120) to (180,160), a difference of 60 by 40, and the
				// clip is 61 by 41 because both end pixels are kept.
				Assert.Equal(new Size(61, 41), bmpClip.Size);
				SameColour(Color.Red, bmpClip.GetPixel(0, 0));
				SameColour(Color.Red, bmpClip.GetPixel(60, 40));
				Assert.False(app.On(() => app.Form.Visible || App.Field<Form>(app.Form, "frmZoomWindow").Visible));

				// The Colour setter waits 300 ms after repainting, so the recapture sees blue; it
				// reuses the last rectangle, so the size stays the same.
				window.Colour = Color.Blue;
				app.Click("mnitRecaptureLast");
				bmpClip = app.Get<Bitmap>("bmpClip");
				Assert.Equal(new Size(61, 41), bmpClip.Size);
				SameColour(Color.Blue, bmpClip.GetPixel(30, 20));
			}
		}

		[Fact]
		public void EscapeHidesTheCanvas()
		{
			using (App app = new App())
			{
				app.On(() => app.Form.ShowApplication());
				App.WaitFor(() => !app.Get<bool>("bOpening"));
				Assert.True(app.On(() => App.Field<Form>(app.Form, "frmZoomWindow").Visible));
				app.Call("MainForm_KeyDown", app.Form, new KeyEventArgs(Keys.Escape));
				App.WaitFor(() => !app.On(() => app.Form.Visible || App.Field<Form>(app.Form, "frmZoomWindow").Visible));
			}
		}

		[Fact]
		public void CaptureEntireScreenEnablesSaveOfTheScreen()
		{
			using (App app = new App())
			{
				Assert.True(app.On(() =>
				{
					// The click and the Enabled read share one Invoke, so the state is checked
					// right after the handler returns.
					App.Field<ToolStripMenuItem>(app.Form, "mnitCaptureScreen").PerformClick();
					return App.Field<ToolStripMenuItem>(app.Form, "mnitSaveImage").Enabled;
				}));
				// The screen is the clip that "Save image..." saves.
				Assert.Equal(Screen.PrimaryScreen.Bounds.Size, app.Get<Bitmap>("bmpClip")?.Size);
			}
		}

		[Fact]
		public void DelayedCaptureCountsDownThenClips()
		{
			using (new ColourWindow(rectWindow, Color.Red))
			using (App app = new App())
			{
				// With a one-second delay, the counter's first tick, at half a second, counts down
				// to zero and closes it.
				app.On(() => app.Form.iDelayedCaptureTime = 1);
				// The clip sets the tray menu's items on the UI thread, not on the thread that waits.
				bool bMenuSetOffUiThread = false;
				app.On(() => app.Item("mnitSaveImage").EnabledChanged += (s, e) => bMenuSetOffUiThread |= app.Form.InvokeRequired);
				app.Click("mnitDelayedCapture");
				Assert.False(app.TrayMenuBack);
				Drag(app);
				Form frmCounter = app.Get<Form>("frmDelayCounter");
				Assert.True(app.On(() => frmCounter.Visible));
				App.WaitFor(() => app.On(() => frmCounter.IsDisposed));
				// When the counter is gone the clip has not been taken yet; it follows later, and
				// it ends by giving back the tray menu.
				Assert.Null(app.Get<Bitmap>("bmpClip"));
				// The clip's last step gives the tray menu back.
				App.WaitFor(() => app.TrayMenuBack);
				SameColour(Color.Red, app.Get<Bitmap>("bmpClip").GetPixel(30, 20));
				Assert.False(bMenuSetOffUiThread);
			}
		}
	}
}
