using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The tests show forms and share the display, the registry and the clipboard.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PixClip.Tests
{
	/// <summary>
	/// PixClip as Main starts it: a MainForm in Application.Run on its own STA thread.
	/// </summary>
	public sealed class App : IDisposable
	{
		public readonly MainForm Form;
		private readonly Thread thread;

		static App()
		{
			// As the start command does, before any update check reads it.
			Environment.SetEnvironmentVariable("http_proxy", Website.sProxy);
		}

		/// <summary>
		/// Starts with no options stored (a first run) unless keepOptions is set.
		/// </summary>
		public App(bool keepOptions = false)
		{
			if (!keepOptions)
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\PixClip", false);
			MainForm form = null;
			Exception failure = null;
			ManualResetEvent loaded = new ManualResetEvent(false);
			thread = new Thread(() =>
			{
				try
				{
					form = new MainForm("");
					form.Load += (s, e) => loaded.Set();
					Application.Run(form);
				}
				catch (Exception e)
				{
					failure = e;
					loaded.Set();
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			Assert.True(loaded.WaitOne(30000), "MainForm did not load");
			Assert.Null(failure);
			Form = form;
			// Once shown, the form hides itself on its first focus and its first tick.
			WaitFor(() => On(() => !Form.Visible) && !Get<bool>("bClosing"));
		}

		public T On<T>(Func<T> function)
		{
			return (T) Form.Invoke(function);
		}

		public void On(Action action)
		{
			Form.Invoke(action);
		}

		/// <summary>Reads a private field of the form, on its thread.</summary>
		public T Get<T>(string field)
		{
			return On(() => Field<T>(Form, field));
		}

		public ToolStripMenuItem Item(string name)
		{
			return Get<ToolStripMenuItem>(name);
		}

		/// <summary>Clicks a tray menu item as a user would.</summary>
		public void Click(string item)
		{
			On(() => Field<ToolStripMenuItem>(Form, item).PerformClick());
		}

		/// <summary>Calls one of the form's own private handlers, on its thread.</summary>
		public void Call(string method, params object[] arguments)
		{
			On(() => { Method(Form, method, arguments); });
		}

		/// <summary>True while the tray menu is attached to the icon.</summary>
		public bool TrayMenuBack
		{
			get { return On(() => Field<NotifyIcon>(Form, "nicTray").ContextMenuStrip == Field<ContextMenuStrip>(Form, "ctxMenu")); }
		}

		public bool Closed
		{
			get { return !thread.IsAlive; }
		}

		public static T Field<T>(object owner, string field)
		{
			return (T) owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>Calls a non-public method, such as a control's own handler.</summary>
		public static void Method(object owner, string method, params object[] arguments)
		{
			owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, arguments);
		}

		public static void WaitFor(Func<bool> condition, int milliseconds = 15000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Thread.Sleep(50);
			}
		}

		public void Dispose()
		{
			if (thread.IsAlive)
			{
				On(() => Form.Close());
				thread.Join(15000);
			}
		}
	}

	/// <summary>
	/// A borderless window of one colour at a known place, on its own thread, to capture.
	/// Its X background has that colour too: with no compositor, the X server itself repaints
	/// it at once when the canvas above it hides, as Windows shows what lies under a layered window.
	/// </summary>
	public sealed class ColourWindow : IDisposable
	{
		[DllImport("libX11.so.6")]
		private static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")]
		private static extern int XSetWindowBackground(IntPtr display, IntPtr window, UIntPtr pixel);
		[DllImport("libX11.so.6")]
		private static extern int XClearWindow(IntPtr display, IntPtr window);
		[DllImport("libX11.so.6")]
		private static extern int XCloseDisplay(IntPtr display);

		private readonly Form form;
		private readonly Thread thread;

		public ColourWindow(Rectangle bounds, Color colour)
		{
			ManualResetEvent shown = new ManualResetEvent(false);
			form = new Form();
			form.FormBorderStyle = FormBorderStyle.None;
			form.StartPosition = FormStartPosition.Manual;
			form.ShowInTaskbar = false;
			form.Bounds = bounds;
			form.Shown += (s, e) => shown.Set();
			thread = new Thread(() => Application.Run(form));
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			shown.WaitOne(10000);
			Colour = colour;
		}

		public Color Colour
		{
			set
			{
				form.Invoke((Action) (() =>
				{
					form.BackColor = value;
					IntPtr display = XOpenDisplay(IntPtr.Zero);
					XSetWindowBackground(display, form.Handle, (UIntPtr) (uint) (value.ToArgb() & 0xFFFFFF));
					XClearWindow(display, form.Handle);
					XCloseDisplay(display);
					form.Refresh();
				}));
				Thread.Sleep(300);
			}
		}

		public void Dispose()
		{
			form.Invoke((Action) form.Close);
			thread.Join(10000);
		}
	}
}
