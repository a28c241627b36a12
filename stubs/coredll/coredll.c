/* A plain stand-in for the phone's system DLL (coredll.dll), so that the game runs on the
 * desktop under Mono. Only the entry points that the game calls are here:
 * waveOutGetVolume/waveOutSetVolume keep the volume, PlaySound takes the clip and reports
 * success (there is no sound device), and BitBlt copies pixels of the X display into the
 * graphics behind hdcDest. Under Mono an HDC from Graphics.GetHdc() is the libgdiplus
 * GpGraphics itself. */
#include <X11/Xlib.h>
#include <X11/Xutil.h>

/* libgdiplus, declared here since no header is installed. */
typedef int GpStatus;
GpStatus GdipReleaseDC(void *graphics, void *hdc);
GpStatus GdipCreateBitmapFromScan0(int width, int height, int stride, int format,
                                   unsigned char *scan0, void **bitmap);
GpStatus GdipDrawImageRectI(void *graphics, void *image, int x, int y, int width, int height);
GpStatus GdipDisposeImage(void *image);
#define PixelFormat32bppARGB 0x0026200A

static unsigned int volume = 0xFFFFFFFF;

int waveOutGetVolume(void *device, unsigned int *v) { *v = volume; return 0; }
int waveOutSetVolume(void *device, unsigned int v) { volume = v; return 0; }

int PlaySound(const void *sound, void *module, int flags) { return 1; }

/* Copies the screen rectangle (xs, ys, w, h), clipped to the screen, to (x, y) in hdcDest.
 * Both HDCs are released, so their Graphics can be disposed afterwards. */
int BitBlt(void *hdcDest, int x, int y, int w, int h, void *hdcSrc, int xs, int ys,
           unsigned int rop)
{
    GdipReleaseDC(hdcSrc, hdcSrc);
    GdipReleaseDC(hdcDest, hdcDest);
    Display *dpy = XOpenDisplay(NULL);
    if (!dpy) return 0;
    int sw = DisplayWidth(dpy, DefaultScreen(dpy)), sh = DisplayHeight(dpy, DefaultScreen(dpy));
    int x0 = xs < 0 ? 0 : xs, y0 = ys < 0 ? 0 : ys;
    int x1 = xs + w > sw ? sw : xs + w, y1 = ys + h > sh ? sh : ys + h;
    int ok = 1;
    if (x1 > x0 && y1 > y0) {
        XImage *img = XGetImage(dpy, DefaultRootWindow(dpy), x0, y0, x1 - x0, y1 - y0,
                                AllPlanes, ZPixmap);
        void *bmp = 0;
        ok = img && img->bits_per_pixel == 32;
        for (int r = 0; ok && r < img->height; r++)     /* X leaves the top byte 0: make it opaque */
            for (int c = 0; c < img->width; c++)
                ((unsigned int *)(img->data + r * img->bytes_per_line))[c] |= 0xFF000000;
        ok = ok &&
             GdipCreateBitmapFromScan0(img->width, img->height, img->bytes_per_line,
                                       PixelFormat32bppARGB, (unsigned char *)img->data, &bmp) == 0 &&
             GdipDrawImageRectI(hdcDest, bmp, x + x0 - xs, y + y0 - ys, img->width, img->height) == 0;
        if (bmp) GdipDisposeImage(bmp);
        if (img) XDestroyImage(img);
    }
    XCloseDisplay(dpy);
    return ok;
}
