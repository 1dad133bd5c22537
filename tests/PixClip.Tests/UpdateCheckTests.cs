using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PixClip.Tests
{
	/// <summary>
	/// The website stand-in (stubs/website.py) on 127.0.0.1, reached as the http_proxy that App sets.
	/// </summary>
	public sealed class Website : IDisposable
	{
		public const string sProxy = "http://127.0.0.1:8765";
		private readonly Process process;

		public Website(string sNewest)
		{
			string sDirectory = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up the parent directories from the test binaries until the server script is
			// found.
			while (!File.Exists(Path.Combine(sDirectory, "stubs/website.py")))
				sDirectory = Path.GetDirectoryName(sDirectory.TrimEnd('/'));
			process = Process.Start(new ProcessStartInfo("python3", Path.Combine(sDirectory, "stubs/website.py") + " 8765 " + sNewest) { UseShellExecute = false });
			App.WaitFor(() =>
			{
				try { new TcpClient("127.0.0.1", 8765).Close(); return true; }
				catch (SocketException) { return false; }
			});
		}

		public void Dispose()
		{
			process.Kill();
			process.WaitForExit();
		}
	}

	public class UpdateCheckTests
	{
		private static bool Checked()
		{
			// App deletes the options key at start, so this value exists only once a check has
			// run.
			return Registry.CurrentUser.OpenSubKey(@"Software\PixClip").GetValue("LastUpdateCheck") != null;
		}

		/// <summary>
		/// Serving 0.05b sets the flag, and serving 0.04a leaves it clear; the third row sets the
		/// flag beforehand and expects it to stay set when 0.04 is served.
		/// </summary>
		[Theory]
		[InlineData("0.05b", false, true)]
		[InlineData("0.04a", false, false)]
		[InlineData("0.04", true, true)]
		public void FirstTickComparesTheNewestVersionOnline(string sServed, bool bAvailableBefore, bool bAvailableAfter)
		{
			using (new Website(sServed))
			using (App app = new App())
			{
				app.On(() => app.Form.bUpdateAvailable = bAvailableBefore);
				App.WaitFor(Checked);
				Assert.Equal(bAvailableAfter, app.On(() => app.Form.bUpdateAvailable));
				Assert.Equal(bAvailableAfter, app.On(() => app.Item("mnitUpdateAvailable").Available));
				// The check time is stored as a DateTime.ToBinary value.
				DateTime dtChecked = DateTime.FromBinary((long) Registry.CurrentUser.OpenSubKey(@"Software\PixClip").GetValue("LastUpdateCheck"));
				Assert.True(DateTime.Now - dtChecked < TimeSpan.FromMinutes(1));
			}
		}

		[Fact]
		public void UntickingCheckForUpdatesStopsTheCheckAndHidesTheAlert()
		{
			using (new Website("0.05b"))
			using (App app = new App())
			{
				App.WaitFor(() => app.On(() => app.Item("mnitUpdateAvailable").Available));
				app.Click("mnitShowOptions");
				Form frmOptions = app.Get<Form>("frmOptions");
				app.On(() => App.Field<CheckBox>(frmOptions, "cbCheckForUpdates").Checked = false);
				// Unticking the option at once hides the alert item, stops the check timer and
				// clears the flag.
				Assert.False(app.On(() => app.Item("mnitUpdateAvailable").Available));
				Assert.False(app.On(() => app.Get<Timer>("tmrUpdateCheck").Enabled));
				Assert.False(app.Form.bCheckForUpdates);
			}
		}
	}
}
