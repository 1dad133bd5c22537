/*
 * Stand-in for gdi32.dll under Mono on X11: the three functions that PixClip's
 * Microsoft.Win32Api.Gdi calls (CreateDC, BitBlt, DeleteDC), and only for copying the
 * X screen into a bitmap. Windows' GDI is not rebuilt here.
 *
 * A DC made by CreateDC is the X screen. BitBlt copies from it into the destination
 * HDC, which under Mono is the libgdiplus GpGraphics that Graphics.GetHdc returned.
 * Needs a 24-bit TrueColor display (32 bits per pixel in an XImage).
 * Built by stubs/prepare: gcc -shared -fPIC gdi32.c -lX11 -lgdiplus
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <stdlib.h>

typedef struct
{
	Display *display;
	Window root;
} ScreenDC;

/* From libgdiplus, which Mono's System.Drawing has already loaded. */
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, void **bitmap);
extern int GdipDrawImageRectI(void *graphics, void *image, int x, int y, int width, int height);
extern int GdipDisposeImage(void *image);
extern int GdipGetDC(void *graphics, void **hdc);
extern int GdipReleaseDC(void *graphics, void *hdc);

#define PixelFormat32bppARGB 0x0026200A

/* Any driver or device name gives the X screen of $DISPLAY; NULL when it can't be opened. */
void *CreateDC(const char *driver, const char *device, const char *output, void *initData)
{
	ScreenDC *dc;
	Display *display = XOpenDisplay(NULL);
	if (display == NULL)
		return NULL;
	dc = malloc(sizeof(ScreenDC));
	dc->display = display;
	dc->root = DefaultRootWindow(display);
	return dc;
}

int DeleteDC(void *hdc)
{
	ScreenDC *dc = hdc;
	if (dc == NULL)
		return 0;
	XCloseDisplay(dc->display);
	free(dc);
	return 1;
}

/*
 * Copies width x height of the screen from (xSrc, ySrc) to (x, y) of the destination.
 * Only the part on the screen is copied (asking X for more fails with BadMatch); the
 * rest of the destination is left as it was. The raster operation is always SRCCOPY.
 */
int BitBlt(void *hdcDest, int x, int y, int width, int height, void *hdcSrc, int xSrc, int ySrc, int rop)
{
	ScreenDC *dc = hdcSrc;
	XWindowAttributes attributes;
	XImage *image;
	void *bitmap;
	int left, top, right, bottom, row, column, status;

	if (dc == NULL || hdcDest == NULL)
		return 0;
	XGetWindowAttributes(dc->display, dc->root, &attributes);
	left = xSrc > 0 ? xSrc : 0;
	top = ySrc > 0 ? ySrc : 0;
	right = xSrc + width < attributes.width ? xSrc + width : attributes.width;
	bottom = ySrc + height < attributes.height ? ySrc + height : attributes.height;
	if (left >= right || top >= bottom)
		return 0;

	image = XGetImage(dc->display, dc->root, left, top, right - left, bottom - top, AllPlanes, ZPixmap);
	if (image == NULL)
		return 0;
	if (image->bits_per_pixel != 32)
	{
		XDestroyImage(image);
		return 0;
	}

	/* X leaves the fourth byte of a pixel unset; GDI+ reads it as alpha. */
	for (row = 0; row < image->height; row++)
		for (column = 0; column < image->width; column++)
			image->data[row * image->bytes_per_line + column * 4 + 3] = (char) 0xFF;
	status = GdipCreateBitmapFromScan0(image->width, image->height, image->bytes_per_line,
									   PixelFormat32bppARGB, (unsigned char *) image->data, &bitmap);
	if (status == 0)
	{
		/* GetHdc marked the Graphics busy; release it to draw, then mark it busy again so
		   that the caller's ReleaseHdc still succeeds. */
		GdipReleaseDC(hdcDest, hdcDest);
		status = GdipDrawImageRectI(hdcDest, bitmap, x + left - xSrc, y + top - ySrc, right - left, bottom - top);
		GdipGetDC(hdcDest, &hdcDest);
		GdipDisposeImage(bitmap);
	}
	XDestroyImage(image);
	return status == 0;
}
