// A small replacement binding for the phone's OpenGL ES library: each call is handed on to
// Mesa's OpenGL ES 1.1 (libGLESv1_CM.so.1). Only the calls and constants the game uses.
using System;
using System.Runtime.InteropServices;

namespace OpenGLES
{
    public static unsafe class gl
    {
        const string Lib = "libGLESv1_CM.so.1";

        public const uint POINTS = 0x0000, GL_POINTS = POINTS;
        public const uint LINE_LOOP = 0x0002;
        public const uint TRIANGLE_STRIP = 0x0005;
        public const uint BLEND = 0x0BE2;
        public const uint LIGHTING = 0x0B50, GL_LIGHTING = LIGHTING;
        public const uint LIGHT0 = 0x4000, GL_LIGHT0 = LIGHT0;
        public const uint AMBIENT = 0x1200;
        public const uint TEXTURE_2D = 0x0DE1, GL_TEXTURE_2D = TEXTURE_2D;
        public const uint TEXTURE_COORD_ARRAY = 0x8078, GL_TEXTURE_COORD_ARRAY = TEXTURE_COORD_ARRAY;
        public const uint GL_COLOR_ARRAY = 0x8076;
        public const uint GL_TEXTURE0 = 0x84C0;
        public const uint FLOAT = 0x1406, GL_FLOAT = FLOAT;
        public const uint MODELVIEW = 0x1700;
        public const uint PROJECTION = 0x1701;
        public const uint RGBA = 0x1908;
        public const uint UNSIGNED_BYTE = 0x1401;
        public const uint TEXTURE_MAG_FILTER = 0x2800;
        public const uint TEXTURE_MIN_FILTER = 0x2801;
        public const int LINEAR = 0x2601;

        [DllImport(Lib, EntryPoint = "glActiveTexture")] public static extern void ActiveTexture(uint texture);
        [DllImport(Lib, EntryPoint = "glBindTexture")] public static extern void BindTexture(uint target, uint texture);
        [DllImport(Lib, EntryPoint = "glBlendFunc")] public static extern void BlendFunc(uint sfactor, uint dfactor);
        [DllImport(Lib, EntryPoint = "glClear")] public static extern void Clear(uint mask);
        [DllImport(Lib, EntryPoint = "glClearColor")] public static extern void ClearColor(float r, float g, float b, float a);
        [DllImport(Lib, EntryPoint = "glClearDepthf")] public static extern void ClearDepthf(float depth);
        [DllImport(Lib, EntryPoint = "glClientActiveTexture")] public static extern void ClientActiveTexture(uint texture);
        [DllImport(Lib, EntryPoint = "glColor4f")] public static extern void Color4f(float r, float g, float b, float a);
        [DllImport(Lib, EntryPoint = "glColorPointer")] public static extern void ColorPointer(int size, uint type, int stride, IntPtr pointer);
        [DllImport(Lib, EntryPoint = "glDepthFunc")] public static extern void DepthFunc(uint func);
        [DllImport(Lib, EntryPoint = "glDisable")] public static extern void Disable(uint cap);
        [DllImport(Lib, EntryPoint = "glDisableClientState")] public static extern void DisableClientState(uint array);
        [DllImport(Lib, EntryPoint = "glDrawArrays")] public static extern void DrawArrays(uint mode, int first, int count);
        [DllImport(Lib, EntryPoint = "glEnable")] public static extern void Enable(uint cap);
        [DllImport(Lib, EntryPoint = "glEnableClientState")] public static extern void EnableClientState(uint array);
        [DllImport(Lib, EntryPoint = "glFrustumf")] public static extern void Frustumf(float left, float right, float bottom, float top, float zNear, float zFar);
        [DllImport(Lib, EntryPoint = "glGenTextures")] public static extern void GenTextures(int n, uint[] textures);
        [DllImport(Lib, EntryPoint = "glHint")] public static extern void Hint(uint target, uint mode);
        [DllImport(Lib, EntryPoint = "glLightfv")] public static extern void Lightfv(uint light, uint pname, float* parameters);
        [DllImport(Lib, EntryPoint = "glLoadIdentity")] public static extern void LoadIdentity();
        [DllImport(Lib, EntryPoint = "glMatrixMode")] public static extern void MatrixMode(uint mode);
        [DllImport(Lib, EntryPoint = "glOrthof")] public static extern void Orthof(float left, float right, float bottom, float top, float zNear, float zFar);
        [DllImport(Lib, EntryPoint = "glPointSize")] public static extern void PointSize(float size);
        [DllImport(Lib, EntryPoint = "glRotatef")] public static extern void Rotatef(float angle, float x, float y, float z);
        [DllImport(Lib, EntryPoint = "glScalef")] public static extern void Scalef(float x, float y, float z);
        [DllImport(Lib, EntryPoint = "glShadeModel")] public static extern void ShadeModel(uint mode);
        [DllImport(Lib, EntryPoint = "glTexCoordPointer")] public static extern void TexCoordPointer(int size, uint type, int stride, IntPtr pointer);
        [DllImport(Lib, EntryPoint = "glTexImage2D")] public static extern void TexImage2D(uint target, int level, int internalformat, int width, int height, int border, uint format, uint type, byte[] pixels);
        [DllImport(Lib, EntryPoint = "glTexParameteri")] public static extern void TexParameteri(uint target, uint pname, int param);
        [DllImport(Lib, EntryPoint = "glTranslatef")] public static extern void Translatef(float x, float y, float z);
        [DllImport(Lib, EntryPoint = "glVertexPointer")] public static extern void VertexPointer(int size, uint type, int stride, IntPtr pointer);
        [DllImport(Lib, EntryPoint = "glViewport")] public static extern void Viewport(int x, int y, int width, int height);
    }

    /// <summary>A 2D point of floats.</summary>
    public struct Vector2f
    {
        public float X, Y;
    }
}
