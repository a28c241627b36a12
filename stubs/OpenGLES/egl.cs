// A small replacement binding for the phone's EGL library: each call is handed on to Mesa's
// libEGL.so.1, which draws into the X window that Mono gives a Form as its Handle.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace OpenGLES
{
    public struct EGLDisplay { public IntPtr Handle; }
    public struct EGLSurface { public IntPtr Handle; }
    public struct EGLConfig { public IntPtr Handle; }
    public struct EGLContext
    {
        public IntPtr Handle;
        public static readonly EGLContext None = new EGLContext();
    }

    /// <summary>On X11 the native display is EGL_DEFAULT_DISPLAY: Mesa opens the same DISPLAY.</summary>
    public struct EGLNativeDisplayType
    {
        public IntPtr Handle;
        public EGLNativeDisplayType(Control control) { Handle = IntPtr.Zero; }
    }

    public static class egl
    {
        const string Lib = "libEGL.so.1";

        [DllImport(Lib)] static extern EGLDisplay eglGetDisplay(EGLNativeDisplayType display);

        public static EGLDisplay GetDisplay(EGLNativeDisplayType display)
        {
            EGLDisplay d = eglGetDisplay(display);
            if (d.Handle == IntPtr.Zero)
                throw new InvalidOperationException("EGL gave no display.");
            return d;
        }

        [DllImport(Lib, EntryPoint = "eglInitialize")]
        public static extern bool Initialize(EGLDisplay display, ref int major, ref int minor);
        [DllImport(Lib, EntryPoint = "eglChooseConfig")]
        public static extern bool ChooseConfig(EGLDisplay display, int[] attributes, [Out] EGLConfig[] configs, int size, ref int count);
        [DllImport(Lib, EntryPoint = "eglCreateWindowSurface")]
        public static extern EGLSurface CreateWindowSurface(EGLDisplay display, EGLConfig config, IntPtr window, int[] attributes);
        [DllImport(Lib, EntryPoint = "eglCreateContext")]
        public static extern EGLContext CreateContext(EGLDisplay display, EGLConfig config, EGLContext share, int[] attributes);
        [DllImport(Lib, EntryPoint = "eglMakeCurrent")]
        public static extern bool MakeCurrent(EGLDisplay display, EGLSurface draw, EGLSurface read, EGLContext context);
        [DllImport(Lib, EntryPoint = "eglSwapBuffers")]
        public static extern bool SwapBuffers(EGLDisplay display, EGLSurface surface);
    }
}
