/*
 * Checks what starting and closing the app leave in the registry, and that the browser menu items
 * fail only where they start a process.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PixClip.Tests
{
	public class StartTests
	{
		private const string sRunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

		[Fact]
		public void FirstStartRegistersToRunAndClosingSavesOptions()
		{
			// Removing the Run value first makes the app start as if it had never registered
			// itself.
			Registry.CurrentUser.OpenSubKey(sRunKey, true).DeleteValue("PixClip", false);
			using (App app = new App())
			{
				Assert.Equal("PixClip v0.04a", app.On(() => App.Field<NotifyIcon>(app.Form, "nicTray").Text));
				Assert.Equal(Application.ExecutablePath, Registry.CurrentUser.OpenSubKey(sRunKey).GetValue("PixClip"));
				// Options are written only on close: the value is absent while the app runs and
				// reads 25 after Dispose.
				Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\PixClip").GetValue("CanvasOpacity"));
			}
			Assert.Equal(25, Registry.CurrentUser.OpenSubKey(@"Software\PixClip").GetValue("CanvasOpacity"));
		}

		[Fact]
		public void ExitClosesAndSavesOptions()
		{
			using (App app = new App())
			{
				app.On(() => app.Form.iDelayedCaptureTime = 7);
				app.Click("mnitExit");
				App.WaitFor(() => app.Closed);
			}
			Assert.Equal(7, Registry.CurrentUser.OpenSubKey(@"Software\PixClip").GetValue("DelayedCaptureTime"));
		}

		[Fact]
		public void BrowserItemsStopOnlyAtMonosProcessStart()
		{
			using (App app = new App())
			{
				foreach (string sItem in new string[] { "mnitOnlineHelp", "mnitUpdateAvailable" })
					Assert.IsType<Win32Exception>(Record.Exception(() => app.Click(sItem)).GetBaseException());
				Assert.False(app.Closed);
			}
		}
	}
}
