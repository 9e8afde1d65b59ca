using System;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Util.DX.Direct2D;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// A page as laid out in the pane: its size as shown (rotated) and its place, in DIPs.
    /// </summary>
    internal class PageDisplay
    {
        readonly C1FlexViewerPane pane;

        internal PageDisplay(C1FlexViewerPane pane)
        {
            this.pane = pane;
        }

        internal float Width;
        internal float Height;
        /// <summary>
        /// The distance from the top of the pages to this page, set by the pane's layout.
        /// </summary>
        internal float Top;

        internal bool IsRightToLeft { get { return pane.RightToLeft == RightToLeft.Yes; } }

        internal void OnSizeChanged()
        {
            pane.OnPageSizeChanged();
        }
    }

    /// <summary>
    /// A thumbnail view of the pages.
    /// </summary>
    internal interface IThumbView
    {
        void UpdateSize();
    }

    /// <summary>
    /// Drawing resources shared by the pages during one paint.
    /// </summary>
    internal class RenderResources : IDisposable
    {
        internal RenderResources(DeviceContext dc)
        {
            SharedBrush = dc.CreateSolidColorBrush(ColorF.Black);
        }

        internal SolidColorBrush SharedBrush { get; private set; }

        public void Dispose()
        {
            SharedBrush.Dispose();
        }
    }
}
