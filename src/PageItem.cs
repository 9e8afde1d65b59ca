/*
 * Each PageItem stands for one page slot of a C1FlexViewerPane. It starts with the pane's
 * LoadingPageSize as a placeholder size and tries to load its page at once. Once a page is loaded,
 * LoadPage converts the page's full size to DIPs and passes it to the PageDisplay through
 * ApplyPageSize, which swaps width and height for 90-degree rotations. HitTest undoes the rotation
 * and units to map view points back onto the page. DrawPage and DrawPageInto draw the page, fall
 * back to a red cross when drawing throws, and show loading text while the page is missing. A
 * cached C1Bitmap is guarded by one static lock.
 */
using C1.Util.DX;
using System;
using System.Collections.Generic;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using System.Globalization;
using C1.Win.Bitmap;
using C1.Win.C1Document.Util;
using C1.Win.FlexViewer;

#region class PageItem

internal class PageItem : IDisposable
{
    /// <summary>
    /// Static, so one lock is shared by every PageItem: bitmap set, convert and dispose calls on
    /// any page are serialized against each other.
    /// </summary>
    static private object syncRoot = new object();

    #region ** fields

    private int pageIndex;
    private C1FlexViewerPane viewer;
    private PageDisplay display;
    private C1.Document.C1Page page;
    private C1Bitmap bitmap;
    /// <summary>
    /// Unrotated size in DIPs once the page is loaded; before that it holds the pane's integer
    /// placeholder size.
    /// </summary>
    private float height;
    private float width;

    #endregion ** fields

    #region ** ctor

    internal PageItem(C1FlexViewerPane pane, int position)
    {
        viewer = pane;
        pageIndex = position;
        // Placeholder size used for layout and loading text until LoadPage obtains a real page.
        height = viewer.LoadingPageSize.Height;
        width = viewer.LoadingPageSize.Width;

        // Returns false when the page is not loaded yet; DrawPageInto later requests it
        // asynchronously and LoadPage can be called again.
        LoadPage();
    }

    #endregion ** ctor

    #region ** object model

    public void Dispose()
    {
        DisposeBitmap();
    }

    /// <summary>
    /// Gets the page.
    /// </summary>
    internal C1.Document.C1Page Page
    {
        get { return page; }
    }

    /// <summary>
    /// Gets the page index.
    /// </summary>
    internal int PageIndex
    {
        get { return pageIndex; }
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    internal float Width
    {
        get { return width; }
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    internal float Height
    {
        get { return height; }
    }

    /// <summary>
    /// Gets the page descriptor.
    /// </summary>
    internal PageDisplay Display
    {
        get
        {
            return display;
        }
        set { display = value; }
    }

    /// <summary>
    /// Gets the pane.
    /// </summary>
    internal C1FlexViewerPane Viewer
    {
        get
        {
            return viewer;
        }
    }

    /// <summary>
    /// Only swaps the reference under the lock; releasing a bitmap is done by DisposeBitmap.
    /// </summary>
    internal void SetBitmap(C1Bitmap rendering)
    {
        lock (syncRoot)
        {
            bitmap = rendering;
        }
    }

    /// <summary>
    /// Conversion happens inside the lock, so DisposeBitmap cannot release the bitmap halfway
    /// through; returns null when nothing is cached.
    /// </summary>
    internal Bitmap1 CreateD2DBitmap(DeviceContext context)
    {
        Bitmap1 image = null;
        lock (syncRoot)
        {
            if (bitmap != null)
            {
                image = bitmap.ToD2DBitmap1(context);
            }
        }

        return image;
    }

    /// <summary>
    /// Dispose releases only this cached bitmap; the page and its display are left as they are.
    /// </summary>
    internal void DisposeBitmap()
    {
        lock (syncRoot)
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }
        }
    }

    internal bool LoadPage() // returns true if the page is loaded
    {
        // Loading is done once: after the first success, later calls return true without touching
        // sizes again.
        if (page != null) return true;

        // A null result leaves the item in its placeholder state and the method returns false.
        page = viewer.DocumentSource.GetLoadedPage(pageIndex);
        if (page != null)
        {
            // Wide pages: those that are wider than others
            if (page.X > 0 && viewer.Paginated)
                viewer.HasWidePages = true;

            // Obtain size in the document measurement units first
            C1.Document.UnitTypeEnum units = page.Document.MeasurementUnits;
            // Converts the full size to DIPs, which are 1/96 inch: a page 8.5 inches wide gets a
            // width of 816.
            this.height = (float)C1.Document.Unit.Convert(page.FullHeight, units, C1.Document.UnitTypeEnum.Dip);
            this.width = (float)C1.Document.Unit.Convert(page.FullWidth, units, C1.Document.UnitTypeEnum.Dip);

            // Update pane's LoadingPageSize and decorated page's dimensions
            if (!viewer.PageWidthInitialized && viewer.Paginated)
            {
                // The flag is set first, so only the first page loaded in paginated mode redefines
                // the placeholder width; LoadingPageSize keeps its height.
                viewer.PageWidthInitialized = true;
                System.Drawing.Size sz = viewer.LoadingPageSize;
                sz.Width = (int)Math.Round(this.width);
                viewer.LoadingPageSize = sz;
                List<PageItem> pages = viewer.VisiblePages;
                for (int i = 0; i < pages.Count; i++)
                {
                    PageItem p = pages[i];
                    // Only visible pages that are still unloaded take the new placeholder width;
                    // loaded pages keep their own measured size.
                    if (p.page == null)
                    {
                        p.width = sz.Width;
                        p.ApplyPageSize();
                    }
                }
            }

            // Pushes this page's real size to its display, then resizes the thumbnails if the
            // thumbnail view is active.
            this.ApplyPageSize();
            if (viewer.ThumbViewActive)
                viewer.ThumbView.UpdateSize();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Paginated mode goes through rotation; otherwise the size is copied unrotated, and only when
    /// a display exists.
    /// </summary>
    internal void ApplyPageSize()
    {
        if (viewer.Paginated)
        {
            ApplyRotatedSize();
        }
        else if (display != null)
        {
            display.Height = height;
            display.Width = width;
        }
    }

    internal void ApplyRotatedSize()
    {
        // With no display this does nothing. For 90-degree rotations the sides swap, so an
        // 816×1056 page shows as 1056×816. Any other value copies the size unrotated, and
        // OnSizeChanged is always raised.
        PageDisplay descriptor = display;

        if (descriptor != null)
        {
            FlexViewerRotateView rv = viewer.RotateView;
            switch (rv)
            {
                case FlexViewerRotateView.NoRotation:
                case FlexViewerRotateView.Rotation180:
                    descriptor.Height = height;
                    descriptor.Width = width;
                    break;
                case FlexViewerRotateView.Rotation90Clockwise:
                case FlexViewerRotateView.Rotation90CounterClockwise:
                    descriptor.Height = width;
                    descriptor.Width = height;
                    break;
            }
            descriptor.OnSizeChanged();
        }
    }

    /// <summary>
    /// Performs a hit test for the page at the specified location.
    /// </summary>
    /// <param name="x">The X-offset of the point to hit test.</param>
    /// <param name="y">The Y-offset of the point to hit test.</param>
    /// <returns></returns>
    internal C1.Document.HitTestInfo HitTest(double x, double y)
    {
        // Starts empty, so a failed page.HitTest still returns an object whose PageArea is filled
        // below.
        C1.Document.HitTestInfo htInfo = new C1.Document.HitTestInfo();
        bool hitted = false;

        if (page != null)
        {
            switch (viewer.RotateView)
            {
                // Maps view coordinates back to page coordinates: with height 1056, the view point
                // (100, 50) becomes page point (50, 956).
                case FlexViewerRotateView.Rotation90Clockwise:
                    {
                        double tmp = y;
                        y = this.height - x;
                        x = tmp;
                        break;
                    }
                case FlexViewerRotateView.Rotation90CounterClockwise:
                    {
                        // The inverse for counterclockwise rotation: x comes from the distance to
                        // the right edge, width − y, and y takes the old x.
                        double tmp = this.width - y;
                        y = x;
                        x = tmp;
                        break;
                    }
                case FlexViewerRotateView.Rotation180:
                    {
                        x = this.width - x;
                        y = this.height - y;
                        break;
                    }
            }

            //convert the x and y coordiantes from FlexViewers measurements units to the document measurements
            C1.Document.UnitTypeEnum docMeasurement = page.Document.MeasurementUnits;
            // No conversion is needed when the document already measures in DIPs.
            if (docMeasurement != C1.Document.UnitTypeEnum.Dip)
            {
                x = C1.Document.Unit.Convert(x, C1.Document.UnitTypeEnum.Dip, docMeasurement);
                y = C1.Document.Unit.Convert(y, C1.Document.UnitTypeEnum.Dip, docMeasurement);
            }

            try
            {
                htInfo = page.HitTest(viewer.TextMeasuringGraphics, new C1.Interop.Point(x, y));
                hitted = true;
            }
            catch (Exception ex)
            {
                // Hit-test failures are reported through OnOperationError as Unexpected instead of
                // being thrown; the bounds fallback below then applies.
                viewer.OnOperationError(new OperationErrorEventArgs(viewer, ex, FlexViewerErrorOperation.Unexpected));
            }
        }

        if (!hitted) // no page or an exception
        {
            // Without a page, x and y are the untouched inputs compared against the placeholder
            // size; the bounds are inclusive, so points on an edge count as Content.
            if (x >= 0 && x <= this.width && y >= 0 && y <= this.height)
                htInfo.PageArea = C1.Document.PageArea.Content;
            else
                htInfo.PageArea = C1.Document.PageArea.NotInDocument;
        }

        return htInfo;
    }

    internal void DrawPage(DeviceContext context)
    {
        C1DXGraphics graphics = viewer.RenderingGraphics;

        // The fill color is set before InitContext and only in SSRS paginated mode.
        if (viewer.SsrsMode && viewer.Paginated) // Fill with the color specified in Page.FillColor to render the page fully
        {
            graphics.FillColor = new ColorF(viewer.PageFillColor);
        }

        graphics.InitContext(context);
        try
        {
            // Draws at the origin with no clip. If page is still null this throws and ends in the
            // red-cross branch.
            page.Draw(graphics, new C1.Interop.Point(0, 0), null, viewer, C1.Document.DrawAttrs.Default);
        }
        catch
        {
            // Any drawing failure clears the context to white and crosses the page area from
            // corner to corner.
            context.Clear(ColorF.White);

            // Draw a big red cross on the renderer context
            using (SolidColorBrush lineBrush = context.CreateSolidColorBrush(ColorF.Red))
            {
                Point2F pt0 = new Point2F(0, 0), pt1 = new Point2F(width, height);
                context.DrawLine(pt0, pt1, lineBrush);

                pt0 = new Point2F(width, 0);
                pt1 = new Point2F(0, height);
                context.DrawLine(pt0, pt1, lineBrush);
            }
        }
        // Runs after both the success and the failure branch, so the shared graphics object is
        // released from the context.
        graphics.CleanUpContext();
    }

    /// <summary>
    /// Draws at offset (x, y), clipped to clipRect. When rendering is true, the GDI-compatible mode
    /// of the shared TextMeasuringGraphics is switched on for this call and restored at the end.
    /// </summary>
    internal void DrawPageInto(bool rendering, DeviceContext g, RenderResources resources, ref RectF clipRect, float x, float y)
    {
        if (page != null)
        {
            C1DXGraphics graphics = viewer.TextMeasuringGraphics;

            // Saved so that the shared graphics object gets back its previous mode after the call.
            bool prev_gdiCompat = graphics.GdiCompatibleContext;
            if (rendering)
            {
                // Printing here
                graphics.GdiCompatibleContext = true;
            }
            else if (viewer.SsrsMode && viewer.Paginated)
            {
                // Fill with the color specified in Page.FillColor to render the page fully
                graphics.FillColor = new ColorF(viewer.PageFillColor);
            }

            graphics.InitContext(g);
            try
            {
                page.Draw(graphics, new C1.Interop.Point(x, y), new C1.Interop.Rect(clipRect.X, clipRect.Y, clipRect.Width, clipRect.Height), viewer, C1.Document.DrawAttrs.Default);
            }
            catch (Exception e)
            {
                // Exception occured while rendering the page, display Exception text.
                SolidColorBrush br = resources.SharedBrush;
                // Error path: the clip area is filled white, a red cross spans the page at its
                // offset, and the exception text is drawn in black over it.
                br.SetColor(ColorF.White);
                g.FillRectangle(clipRect, br);
                br.SetColor(ColorF.Red);
                Point2F pt0 = new Point2F(x, y), pt1 = new Point2F(x + width, y + height);
                g.DrawLine(pt0, pt1, br);
                pt0 = new Point2F(x + width, y);
                pt1 = new Point2F(x, y + height);
                g.DrawLine(pt0, pt1, br);
                br.SetColor(ColorF.Black);

                TextLayout1 textLayout = this.DrawError(e);
                // The layout is 90% of the width and starts 5% in, which centres it: with width
                // 800 it starts at x + 40 and is 720 wide.
                g.DrawTextLayout(new Point2F(width * .05f + x, y), textLayout, br);
                textLayout.Dispose();
            }
            graphics.CleanUpContext();

            graphics.GdiCompatibleContext = prev_gdiCompat;
        }
        else
        {
            // Schedule page load (if required)
            viewer.DocumentSource.GetPageAsync(pageIndex);

            // Texts - Loading...
            if (viewer.LoadingPageForeColor.A != 0)
            {
                TextLayout1 textLayout = this.CreateLoadingLayout();
                // Uses display, so an item drawn while unloaded must already have its PageDisplay
                // assigned.
                textLayout.SetReadingDirection(!display.IsRightToLeft ? ReadingDirection.LeftToRight : ReadingDirection.RightToLeft);
                SolidColorBrush eb = resources.SharedBrush;
                eb.SetColor(new ColorF(viewer.LoadingPageForeColor));
                g.DrawTextLayout(new Point2F(width * .05f + x, y), textLayout, eb);
                textLayout.Dispose();
            }
        }
    }

    private TextLayout1 DrawError(Exception exception)
    {
        // Font size goes from points to pixels as SizeInPoints × Dpi / 72: 9 points at 96 DPI
        // gives 12.
        System.Drawing.Font mcaptionFont = viewer.GetCaptionTextFont();

        var directWriteFontFactory = viewer.DirectWriteFactory;
        var cultureInfo = CultureInfo.CurrentUICulture;
        TextFormat messageFormat = directWriteFontFactory.CreateTextFormat(mcaptionFont.FontFamily.Name, null,
        mcaptionFont.Bold ? FontWeight.Bold : FontWeight.Regular,
        mcaptionFont.Italic ? FontStyle.Italic : FontStyle.Normal,
        FontStretch.Normal, mcaptionFont.SizeInPoints * ScreenMetrics.Dpi / 72, cultureInfo.Name);

        // The full exception text goes into a box 90% of the page width and the full page height,
        // centred on both axes.
        TextLayout1 textLayout = TextLayout1.Create(directWriteFontFactory, exception.ToString(), messageFormat, width * 0.9f, height);

        messageFormat.Dispose();

        textLayout.SetTextAlignment(TextAlignment.Center);
        textLayout.SetParagraphAlignment(ParagraphAlignment.Center);
        textLayout.SetReadingDirection(display.IsRightToLeft ? ReadingDirection.RightToLeft : ReadingDirection.LeftToRight);

        return textLayout;
    }

    private TextLayout1 CreateLoadingLayout()
    {
        System.Drawing.Font mcaptionFont = viewer.GetCaptionTextFont();

        var directWriteFontFactory = viewer.DirectWriteFactory;
        var cultureInfo = CultureInfo.CurrentUICulture;
        TextFormat messageFormat = directWriteFontFactory.CreateTextFormat(mcaptionFont.FontFamily.Name, null,
        mcaptionFont.Bold ? FontWeight.Bold : FontWeight.Regular,
        mcaptionFont.Italic ? FontStyle.Italic : FontStyle.Normal,
        FontStretch.Normal, mcaptionFont.SizeInPoints * ScreenMetrics.Dpi / 72, cultureInfo.Name);

        // The page number passed to the format is 1-based, so pageIndex 0 is shown as page 1.
        string pageLoadingString = string.Format(cultureInfo, viewer.MiscStrings.PageLoadingFmt, this.pageIndex + 1);
        TextLayout1 textLayout = TextLayout1.Create(directWriteFontFactory, pageLoadingString, messageFormat, width * 0.9f, height);
        messageFormat.Dispose();

        textLayout.SetTextAlignment(TextAlignment.Center);
        textLayout.SetParagraphAlignment(ParagraphAlignment.Center);

        return textLayout;
    }
    #endregion ** object model
}

#endregion class PageItem
