// Stand-in for the DirectX wrapper's common types (C1.Util.DX): colours, geometry, transforms, HRESULTs.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Util.DX
{
    public struct ColorF
    {
        public float R, G, B, A;
        public ColorF(float r, float g, float b, float a = 1f) { R = r; G = g; B = b; A = a; }
        public ColorF(Color c) : this(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f) { }
        public static readonly ColorF White = new ColorF(1f, 1f, 1f), Black = new ColorF(0f, 0f, 0f), Red = new ColorF(1f, 0f, 0f);
        internal Color ToColor() { return Color.FromArgb((int)(A * 255 + .5f), (int)(R * 255 + .5f), (int)(G * 255 + .5f), (int)(B * 255 + .5f)); }
    }

    public struct Point2F
    {
        public float X, Y;
        public Point2F(float x, float y) { X = x; Y = y; }
    }

    public struct Size2F
    {
        public float Width, Height;
        public Size2F(float width, float height) { Width = width; Height = height; }
    }

    public struct RectF
    {
        public float X, Y, Width, Height;
        public RectF(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }
        public float Left { get { return X; } }
        public float Top { get { return Y; } }
        public float Right { get { return X + Width; } }
        public float Bottom { get { return Y + Height; } }
        public bool HasSpace { get { return Width > 0 && Height > 0; } }
    }

    /// <summary>A 2D affine transform applied to row vectors, as in Direct2D and GDI+.</summary>
    public struct Matrix3x2
    {
        public float M11, M12, M21, M22, M31, M32;
        public Matrix3x2(float m11, float m12, float m21, float m22, float m31, float m32) { M11 = m11; M12 = m12; M21 = m21; M22 = m22; M31 = m31; M32 = m32; }
        public static readonly Matrix3x2 Identity = new Matrix3x2(1, 0, 0, 1, 0, 0);
        public static Matrix3x2 Scale(float scale) { return new Matrix3x2(scale, 0, 0, scale, 0, 0); }
        public static Matrix3x2 Translation(float x, float y) { return new Matrix3x2(1, 0, 0, 1, x, y); }
        /// <summary>Rotation by a multiple of 90 degrees, clockwise on screen.</summary>
        public static Matrix3x2 Rotation(int degrees)
        {
            // Only multiples of 90 degrees turn exactly here: integer division maps 135 to 90 and
            // 45 to no turn at all, whereas a Direct2D rotation matrix turns by any angle.
            int c = new[] { 1, 0, -1, 0 }[(degrees / 90 % 4 + 4) % 4], s = new[] { 0, 1, 0, -1 }[(degrees / 90 % 4 + 4) % 4];
            return new Matrix3x2(c, s, -s, c, 0, 0);
        }
        public static Matrix3x2 operator *(Matrix3x2 a, Matrix3x2 b)
        {
            return new Matrix3x2(a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
                a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
                a.M31 * b.M11 + a.M32 * b.M21 + b.M31, a.M31 * b.M12 + a.M32 * b.M22 + b.M32);
        }
    }

    public struct HResult
    {
        public int Code;
        public static explicit operator HResult(int code) { return new HResult { Code = code }; }
        public void CheckError() { if (Code < 0) Marshal.ThrowExceptionForHR(Code); }
    }

    public static class DXUtil
    {
        public static void Dispose<T>(ref T obj) where T : class, IDisposable
        {
            if (obj != null) obj.Dispose();
            obj = null;
        }
    }
}
