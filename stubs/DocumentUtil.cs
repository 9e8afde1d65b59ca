// Stand-in for the document engine's rendering helpers (C1.Win.C1Document.Util): the graphics pages draw through, and screen metrics.
using System;
using System.Drawing;
using C1.Util.DX;
using C1.Util.DX.Direct2D;

namespace C1.Win.C1Document.Util
{
    /// <summary>Wraps the device context that a page draws into between InitContext and CleanUpContext.</summary>
    public class C1DXGraphics
    {
        public DeviceContext Context { get; private set; }
        /// <summary>The page background; transparent draws no background.</summary>
        public ColorF FillColor { get; set; }
        /// <summary>Text is drawn with GDI-compatible (grid-fitted) metrics.</summary>
        public bool GdiCompatibleContext { get; set; }
        public bool Printing { get; set; }
        public void InitContext(DeviceContext context) { Context = context; }
        public void CleanUpContext() { Context = null; }
    }

    public static class ScreenMetrics
    {
        static readonly Lazy<float> dpi = new Lazy<float>(() => { using (Graphics g = Graphics.FromHwnd(IntPtr.Zero)) return g.DpiY; });
        /// <summary>The screen's dots per inch.</summary>
        public static float Dpi { get { return dpi.Value; } }
    }
}
