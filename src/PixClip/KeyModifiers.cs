/*
 * Flags combine with bitwise OR, matching Win32 hotkey modifier bits.
 */
using System;

namespace PixClip
{
	[Flags]
	public enum KeyModifiers
	{
		None = 0,
		Alt = 1,
		Control = 2,
		Shift = 4,
		Windows = 8
	}
}
