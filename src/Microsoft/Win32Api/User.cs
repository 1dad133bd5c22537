/*
 * Declares user32 entry points and message numbers for joining the clipboard viewer chain and for
 * system-wide hotkeys. SetClipboardViewer and ChangeClipboardChain add and remove a window in that
 * chain, whose notices arrive as WM_DRAWCLIPBOARD and WM_CHANGECBCHAIN, while RegisterHotKey and
 * UnregisterHotKey pair by window and id.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

namespace Microsoft.Win32Api
{
	[System.Security.SuppressUnmanagedCodeSecurity()]
	[ComVisible(false)]
	internal sealed class User
	{
		// clipboard messages
		public const int WM_DRAWCLIPBOARD = 0x0308;
		public const int WM_CHANGECBCHAIN = 0x030D;

		public const int WM_ALERT = 0x7FFF;

		// hotkey messages
		public const int WM_HOTKEY = 0x0312;

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int FindWindow(string className, string windowName);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(int hwnd, int wMsg, int wParam, int lParam);

		[DllImport("user32.dll", EntryPoint="SetClipboardViewer")]
		public static extern int SetClipboardViewer(int hWndNewViewer);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

		/// <summary>
		/// Modifiers marshal as the KeyModifiers integer, so its flag values must equal the Win32
		/// modifier bits.
		/// </summary>
		[DllImport("user32.dll", SetLastError=true)]
		public static extern bool RegisterHotKey(IntPtr hWnd, int id, 
				PixClip.KeyModifiers fsModifiers, Keys vk);

		[DllImport("user32.dll", SetLastError=true)]
		public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
	}
}
