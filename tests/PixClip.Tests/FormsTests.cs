/*
 * Tests the About and Options forms through their private controls and through the registry. It
 * checks the About box's text and Close button, checks that options saved under
 * HKCU\Software\PixClip load into a freshly started app, and checks that the Run-on-startup box
 * adds and removes the PixClip value under the per-user Run key. Controls are found by field name
 * with App.Field and changed on the form's thread, and each form is closed through its own button
 * or menu item.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PixClip.Tests
{
	public class FormsTests
	{
		/// <summary>
		/// The per-user key whose values Windows starts at logon.
		/// </summary>
		private const string sRunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

		[Fact]
		public void AboutShowsVersionAndAuthorAndCloses()
		{
			using (App app = new App())
			{
				app.Click("mnitShowAbout");
				Form frmAbout = app.Get<Form>("frmAbout");
				Assert.True(app.On(() => frmAbout.Visible));
				Assert.Equal("Version: v0.04a", app.On(() => App.Field<Label>(frmAbout, "lblVersion").Text));
				Assert.Equal("John Sample", app.On(() => App.Field<Label>(frmAbout, "lblAuthor").Text));
				// While the About box is up, the tray menu is detached from the icon.
				Assert.False(app.TrayMenuBack);

				app.On(() => App.Field<Button>(frmAbout, "btClose").PerformClick());
				Assert.False(app.Form.bAboutFormVisible);
				// The tray menu returns as soon as Close is clicked, but the form is disposed only
				// after its fade-out ends, hence the wait that follows.
				Assert.True(app.TrayMenuBack);
				App.WaitFor(() => app.On(() => frmAbout.IsDisposed));
			}
		}

		[Fact]
		public void OptionsAreSavedAndLoadedBack()
		{
			using (App app = new App())
			{
				app.Click("mnitShowOptions");
				Form frmOptions = app.Get<Form>("frmOptions");
				app.On(() =>
				{
					HScrollBar trkOpacity = App.Field<HScrollBar>(frmOptions, "trkOpacity");
					trkOpacity.Value = 40;
					// Setting Value in code raises no Scroll event, so the handler is called by
					// hand with an EndScroll event to make the form take the new value.
					App.Method(frmOptions, "trkOpacity_Scroll", trkOpacity, new ScrollEventArgs(ScrollEventType.EndScroll, 40));
					HScrollBar trkImageQuality = App.Field<HScrollBar>(frmOptions, "trkImageQuality");
					trkImageQuality.Value = 60;
					App.Method(frmOptions, "trkImageQuality_Scroll", trkImageQuality, new ScrollEventArgs(ScrollEventType.EndScroll, 60));
					App.Field<ComboBox>(frmOptions, "cmbTiffCompressionMethod").SelectedItem = "CCITT4";
					App.Field<NumericUpDown>(frmOptions, "nudDelayedCaptureTime").Value = 9;
					App.Field<TextBox>(frmOptions, "tbFileNamePrefix").Text = "shot";
					// The expected example name below shows that property index 4 puts the
					// sample's dimensions between the prefix and the suffix.
					App.Field<ComboBox>(frmOptions, "cmbFileNameProperty").SelectedIndex = 4;
					App.Field<TextBox>(frmOptions, "tbFileNameSuffix").Text = "_b";
					App.Field<CheckBox>(frmOptions, "cbUseShortcutOpenCanvas").Checked = true;
					App.Field<ComboBox>(frmOptions, "cmbShortcutOpenCanvasModifier").SelectedItem = "Control";
					App.Field<TextBox>(frmOptions, "tbShortcutOpenCanvasKey").Text = "Q";
					// Clearing the key box keeps the key.
					App.Field<TextBox>(frmOptions, "tbShortcutOpenCanvasKey").Text = "";
					// A digit typed as "7" is stored as Keys.D7, as the reload at the end checks.
					App.Field<TextBox>(frmOptions, "tbShortcutRecaptureLastKey").Text = "7";
				});
				Assert.Equal("shot320x240_b.jpg", app.On(() => App.Field<Label>(frmOptions, "lblFileNameExample").Text));
				Assert.Equal(Keys.Q, app.Form.kShortcutOpenCanvasKey);

				// A click in the key box selects its key, ready to be typed over.
				Assert.Equal(1, app.On(() =>
				{
					TextBox tbKey = App.Field<TextBox>(frmOptions, "tbShortcutOpenCanvasKey");
					tbKey.Text = "Q";
					tbKey.Select(0, 0);
					// OnClick is protected, so it is invoked through reflection to fire the click
					// as the control itself would.
					App.Method(tbKey, "OnClick", System.EventArgs.Empty);
					return tbKey.SelectionLength;
				}));

				// Closing the options form writes the options to the registry, which is read back
				// right after.
				app.On(() => App.Field<Button>(frmOptions, "btClose").PerformClick());
				Assert.True(app.TrayMenuBack);
				App.WaitFor(() => app.On(() => frmOptions.IsDisposed));
				RegistryKey rkeyPrefs = Registry.CurrentUser.OpenSubKey(@"Software\PixClip");
				Assert.Equal(40, rkeyPrefs.GetValue("CanvasOpacity"));
				Assert.Equal("Q", rkeyPrefs.GetValue("KeyboardShortcutKey"));
				Assert.Equal("7", rkeyPrefs.GetValue("ShortcutRecaptureLastKey"));
			}
			// keepOptions leaves the saved key in place, so the new MainForm loads the values
			// written above.
			using (App app = new App(keepOptions: true))
			{
				MainForm frm = app.Form;
				Assert.Equal(new object[] { 40, 60, "CCITT4", 9, "shot", 4, "_b", true, KeyModifiers.Control, Keys.Q, Keys.D7 },
					new object[] { frm.iCanvasOpacity, frm.iImageQuality, frm.sTiffCompressionType, frm.iDelayedCaptureTime,
						frm.sFileNamePrefix, frm.iFileNameProperty, frm.sFileNameSuffix, frm.bUseShortcutOpenCanvas,
						frm.kmShortcutOpenCanvasModifier, frm.kShortcutOpenCanvasKey, frm.kShortcutRecaptureLastKey });
			}
		}

		[Fact]
		public void RunOnStartupWritesAndRemovesTheRunValue()
		{
			using (App app = new App())
			{
				app.Click("mnitShowOptions");
				Form frmOptions = app.Get<Form>("frmOptions");
				CheckBox cbRunOnStartup = app.On(() => App.Field<CheckBox>(frmOptions, "cbRunOnStartup"));
				// After a first run the Run value exists, so the box starts checked.
				Assert.True(app.On(() => cbRunOnStartup.Checked));

				app.On(() => cbRunOnStartup.Checked = false);
				// Unchecking removes the Run value at once, without waiting for the form to close.
				Assert.Null(Registry.CurrentUser.OpenSubKey(sRunKey).GetValue("PixClip"));

				// Opened again without the Run value, the box shows it unchecked.
				app.Click("mnitShowOptions");
				app.Click("mnitShowOptions");
				frmOptions = app.Get<Form>("frmOptions");
				cbRunOnStartup = app.On(() => App.Field<CheckBox>(frmOptions, "cbRunOnStartup"));
				Assert.False(app.On(() => cbRunOnStartup.Checked));
				app.On(() => cbRunOnStartup.Checked = true);
				Assert.Equal(Application.ExecutablePath, Registry.CurrentUser.OpenSubKey(sRunKey).GetValue("PixClip"));
			}
		}
	}
}
