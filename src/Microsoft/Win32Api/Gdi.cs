using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Microsoft.Win32Api
{
	/// <summary>
	/// Skips the runtime's stack walk for unmanaged-code permission on each call, so that check
	/// rests on the callers in this assembly.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity()]
	[ComVisible(false)]
	internal sealed class Gdi
	{
		[DllImport("gdi32.dll", CharSet=CharSet.Auto, SetLastError=false, ExactSpelling=true)]
		public static extern bool BitBlt(
			HandleRef hDC,
			int x,
			int y,
			int nWidth,
			int nHeight,
			HandleRef hSrcDC,
			int xSrc,
			int ySrc,
			int dwRop
			);

		/// <summary>
		/// Returns IntPtr.Zero on failure. Every DC created here must be released with DeleteDC.
		/// </summary>
		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr CreateDC(
			string lpszDriverName,
			string lpszDeviceName,
			string lpszOutput,
			HandleRef lpInitData
			);

		[DllImport("gdi32.dll", CharSet=CharSet.Auto, SetLastError=false, ExactSpelling=true)]
		public static extern bool DeleteDC(HandleRef hDC);

		/// <summary>
		/// Raster-operation codes for BitBlt's dwRop, passed cast to int. The shown callers use
		/// only SRCCOPY.
		/// </summary>
		public enum TernaryRasterOperations : int
		{
			SRCCOPY			= 0x00CC0020, /* dest = source                   */
			SRCPAINT		= 0x00EE0086, /* dest = source OR dest           */
			SRCAND			= 0x008800C6, /* dest = source AND dest          */
			SRCINVERT		= 0x00660046, /* dest = source XOR dest          */
			SRCERASE		= 0x00440328, /* dest = source AND (NOT dest )   */
			NOTSRCCOPY		= 0x00330008, /* dest = (NOT source)             */
			NOTSRCERASE		= 0x001100A6, /* dest = (NOT src) AND (NOT dest) */
			MERGECOPY		= 0x00C000CA, /* dest = (source AND pattern)     */
			MERGEPAINT		= 0x00BB0226, /* dest = (NOT source) OR dest     */
			PATCOPY			= 0x00F00021, /* dest = pattern                  */
			PATPAINT		= 0x00FB0A09, /* dest = DPSnoo                   */
			PATINVERT		= 0x005A0049, /* dest = pattern XOR dest         */
			DSTINVERT		= 0x00550009, /* dest = (NOT dest)               */
			BLACKNESS		= 0x00000042, /* dest = BLACK                    */
			WHITENESS		= 0x00FF0062, /* dest = WHITE                    */
		}


	}
}
