/*
 * Drives the app from outside, through the X display and window messages: global hotkeys pressed
 * with xdotool, the WM_ALERT message sent through User.SendMessage, and clipboard text written
 * with xclip. Each check polls the form's state on the form's own thread.
 */
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32Api;
using Xunit;

namespace PixClip.Tests
{
	public class MessagesTests
	{
		/// <summary>Runs a program of the test display, such as xdotool or xclip, to its end.</summary>
		private static void Run(string sCommand)
		{
			// The command goes inside double quotes for sh -c, so it must not contain double
			// quotes itself.
			Process.Start(new ProcessStartInfo("sh", "-c \"" + sCommand + "\"") { UseShellExecute = false }).WaitForExit();
		}

		[Fact]
		public void HotkeysOpenTheCanvasAndRecaptureUntilReleased()
		{
			using (App app = new App())
			{
				app.On(() =>
				{
					app.Form.bUseShortcutOpenCanvas = true;
					app.Form.bUseShortcutRecaptureLast = true;
					app.Form.SetKeyboardShortcuts();
				});
				// After a first run, the canvas hotkey is expected to be Alt+Z and the recapture
				// hotkey Alt+X.
				Run("xdotool key alt+z");
				App.WaitFor(() => app.On(() => app.Form.Visible));
				app.On(() => app.Form.HideApplication());
				App.WaitFor(() => !app.On(() => app.Form.Visible));

				Run("xdotool key alt+x");
				App.WaitFor(() => app.Get<Bitmap>("bmpClip") != null);

				// Turned off in the options, which saves them, the recapture hotkey is released.
				app.On(() =>
				{
					app.Form.bUseShortcutRecaptureLast = false;
					app.Form.SaveOptions();
				});
				Bitmap bmpClip = app.Get<Bitmap>("bmpClip");
				Run("xdotool key alt+x");
				Thread.Sleep(1000);
				// The same Bitmap instance remains after a second's wait, so the released hotkey
				// caused no recapture.
				Assert.Same(bmpClip, app.Get<Bitmap>("bmpClip"));

				app.On(() => app.Form.UnsetKeyboardShortcuts());
				Run("xdotool key alt+z");
				Thread.Sleep(1000);
				Assert.False(app.On(() => app.Form.Visible));
			}
		}

		[Fact]
		public void RestartMessageFromOutsideAnswersOrStops()
		{
			using (App app = new App())
			{
				// The form is found by its caption, and its handle must match the one FindWindow
				// returns.
				int iHandle = User.FindWindow(null, MainForm.sCaption);
				Assert.Equal(app.On(() => (int) app.Form.Handle), iHandle);

				// 999, as a second start sends it, shows the "here" balloon and keeps running.
				app.On(() => typeof(MainForm).GetField("bInitialized", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app.Form, true));
				User.SendMessage(iHandle, User.WM_ALERT, 999, 0);
				App.WaitFor(() => !app.Get<bool>("bInitialized"));
				Assert.False(app.Closed);

				User.SendMessage(iHandle, User.WM_ALERT, 998, 0);
				App.WaitFor(() => app.Closed);
				Assert.True(app.Form.bShuttingDown);
			}
			// Once the app has stopped, no window with its caption remains.
			Assert.Equal(0, User.FindWindow(null, MainForm.sCaption));
		}

		[Fact]
		public void TextCopiedByAnotherProgramDisablesSave()
		{
			using (App app = new App())
			{
				app.On(() => app.Item("mnitSaveImage").Enabled = true);
				Run("printf text | xclip -selection clipboard");
				App.WaitFor(() => !app.On(() => app.Item("mnitSaveImage").Enabled));
			}
		}
	}
}
