// Stand-in for the Direct2D wrapper (C1.Util.DX.Direct2D): a device context that draws through System.Drawing.Graphics.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.WIC;

namespace C1.Util.DX.Direct2D
{
    public enum DeviceContextOptions { None }
    public enum PrintFontSubsetMode { Default }
    public enum ColorSpace { Srgb }

    /// <summary>The rendering device; here a token that device contexts are created from.</summary>
    public class Device : IDisposable
    {
        public void Dispose() { }
    }

    public class SolidColorBrush : IDisposable
    {
        internal readonly SolidBrush Brush;
        internal SolidColorBrush(ColorF color) { Brush = new SolidBrush(color.ToColor()); }
        public void SetColor(ColorF color) { Brush.Color = color.ToColor(); }
        public void Dispose() { Brush.Dispose(); }
    }

    /// <summary>A drawing target backed by a GDI+ bitmap.</summary>
    public class Image : IDisposable
    {
        internal System.Drawing.Bitmap Bitmap;
        internal Image(System.Drawing.Bitmap bitmap) { Bitmap = bitmap; }
        public void Dispose() { if (Bitmap != null) Bitmap.Dispose(); Bitmap = null; }
    }

    public class Bitmap1 : Image
    {
        internal Bitmap1(System.Drawing.Bitmap bitmap) : base(bitmap) { }
    }

    /// <summary>A page recorded for the print control; here a bitmap of the page at 96 DPI (Letter until set).</summary>
    public class CommandList : Image
    {
        CommandList() : base(new System.Drawing.Bitmap(816, 1056)) { }
        public static CommandList Create(DeviceContext context) { return new CommandList(); }
        public void Close() { }
    }

    public class DeviceContext : IDisposable
    {
        Graphics graphics;
        bool ownsGraphics;
        Matrix3x2 transform = Matrix3x2.Identity;

        /// <summary>A context drawing on an existing GDI+ surface, such as a control's paint graphics.</summary>
        public DeviceContext(Graphics g) { graphics = g; }

        /// <summary>A context drawing into a GDI+ image.</summary>
        public DeviceContext(System.Drawing.Image target) { SetTarget(target); }

        public static DeviceContext Create(Device device, DeviceContextOptions options) { return new DeviceContext((Graphics)null); }

        internal Graphics Graphics { get { return graphics; } }

        public void SetTarget(Image image) { SetTarget(image.Bitmap); }

        void SetTarget(System.Drawing.Image target)
        {
            if (ownsGraphics) graphics.Dispose();
            graphics = Graphics.FromImage(target);
            ownsGraphics = true;
            Transform = transform;
        }

        public Matrix3x2 Transform
        {
            get { return transform; }
            set
            {
                transform = value;
                graphics.Transform = new Matrix(value.M11, value.M12, value.M21, value.M22, value.M31, value.M32);
            }
        }

        public void BeginDraw()
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
        }

        /// <summary>Flushes the drawing; true when it succeeded.</summary>
        public bool EndDraw(bool throwOnError)
        {
            graphics.Flush();
            return true;
        }

        public void Clear(ColorF color) { graphics.Clear(color.ToColor()); }

        public SolidColorBrush CreateSolidColorBrush(ColorF color) { return new SolidColorBrush(color); }

        public void DrawLine(Point2F p0, Point2F p1, SolidColorBrush brush, float strokeWidth = 1f)
        {
            using (Pen pen = new Pen(brush.Brush.Color, strokeWidth))
            {
                graphics.DrawLine(pen, p0.X, p0.Y, p1.X, p1.Y);
            }
        }

        public void FillRectangle(RectF rect, SolidColorBrush brush) { graphics.FillRectangle(brush.Brush, rect.X, rect.Y, rect.Width, rect.Height); }

        public void DrawTextLayout(Point2F origin, TextLayout1 layout, SolidColorBrush brush)
        {
            graphics.DrawString(layout.Text, layout.Font, brush.Brush, new RectangleF(origin.X, origin.Y, layout.MaxWidth, layout.MaxHeight), layout.StringFormat);
        }

        public void DrawBitmap(Bitmap1 bitmap, RectF dest)
        {
            graphics.DrawImage(bitmap.Bitmap, dest.X, dest.Y, dest.Width, dest.Height);
        }

        public void Dispose()
        {
            if (ownsGraphics) graphics.Dispose();
            graphics = null;
        }
    }

    public class PrintControlProperties
    {
        public PrintFontSubsetMode FontSubset { get; set; }
        public int RasterDPI { get; set; }
        public ColorSpace ColorSpace { get; set; }
    }

    /// <summary>Sends the pages of a print job to a document package target; plain: counts the pages it is given.</summary>
    public class PrintControl : IDisposable
    {
        public int PageCount { get; private set; }

        public static PrintControl Create(Device device, ImagingFactory factory, IntPtr documentTarget, PrintControlProperties properties) { return new PrintControl(); }

        public void AddPage(CommandList commandList, Size2F pageSize) { PageCount++; }

        public void Close() { }

        public void Dispose() { }
    }
}
