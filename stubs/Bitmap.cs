// Stand-in for the imaging library's bitmap (C1.Win.Bitmap): a GDI+ bitmap that converts to a Direct2D bitmap.
using System;
using C1.Util.DX.Direct2D;

namespace C1.Win.Bitmap
{
    public class C1Bitmap : IDisposable
    {
        System.Drawing.Bitmap bitmap;
        public C1Bitmap(System.Drawing.Bitmap image) { bitmap = image; }
        /// <summary>Returns a copy, so this bitmap can be disposed while the copy is drawn.</summary>
        public Bitmap1 ToD2DBitmap1(DeviceContext context) { return new Bitmap1(new System.Drawing.Bitmap(bitmap)); }
        public void Dispose() { bitmap.Dispose(); }
    }
}
