using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Document;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DXGI;
using C1.Util.DX.Storage;
using C1.Win.C1Document;
using C1.Win.C1Document.Util;
using C1.Win.C1InputPanel;

namespace C1.Win.FlexViewer
{
    public partial class C1FlexViewerPane
    {
        #region fields

        /// <summary>
        /// The gap around the pages, in DIPs.
        /// </summary>
        const float PageGap = 10f;

        C1InputPanel.C1InputPanel paramsPanel;
        List<ParameterCell> paramCells = new List<ParameterCell>();
        InputGroupHeader paramsHeader;
        InputButton applyButton;
        int paramInputWidth;
        C1DocumentSource documentSource;
        bool documentGenerated;
        bool busy;
        bool direct2D11Available;
        bool printing;
        PrinterSettings printerSettings = new PrinterSettings();
        int pageCount;
        int currentPageIndex;
        int defaultRasterDpi = 600;
        string printJobName;
        float paperWidth, paperHeight;
        C1DXGraphics renderingGraphics;
        ComStreamProxy outputStreamProxy;
        ComStream printTicketStream;
        PrintDocumentPackageTarget packageTarget;
        PrintControl printControl;
        FlexViewerXpsType xpsType;
        /// <summary>
        /// The OpenXPS document package target type.
        /// </summary>
        static readonly Guid openXpsTargetType = new Guid("0056bb72-8c9c-4612-bd0f-93012a87099d");
        /// <summary>
        /// The Microsoft XPS document package target type.
        /// </summary>
        static readonly Guid xpsTargetType = new Guid("9cae40a8-ded1-41c9-a9fd-d735ef33aeda");
        PaintLock paintLock;

        C1DXGraphics textMeasuringGraphics;
        C1.Util.DX.DirectWrite.Factory directWriteFactory;
        readonly List<PageItem> visiblePages = new List<PageItem>();
        Size loadingPageSize = new Size(816, 1056);
        FlexViewerRotateView rotateView;
        bool initializing;
        float contentWidth, contentHeight;
        VScrollBar vScroll;
        HScrollBar hScroll;
        PageNavigationTarget lastTarget;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Font loadingPageFont, thumbPageNumFont, outlineFont;

        #endregion fields

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlexViewerPane"/> class.
        /// </summary>
        public C1FlexViewerPane()
        {
            paintLock = new PaintLock(this);
            MiscStrings = new MiscStrings();
            ParameterStrings = new ParameterStrings();
            CustomCursors = new CustomCursors();

            // Docking runs from the last added control: the parameters panel takes the right
            // edge, the horizontal bar the bottom of the rest, the vertical bar its right.
            vScroll = new VScrollBar { Dock = DockStyle.Right };
            hScroll = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };
            paramsPanel = new C1InputPanel.C1InputPanel { Dock = DockStyle.Right, Width = 240, Visible = false };
            foreach (ScrollBar bar in new ScrollBar[] { vScroll, hScroll })
            {
                bar.SmallChange = 40;
                bar.Scroll += (sender, e) => lastTarget = null;
                bar.ValueChanged += (sender, e) => OnScrolled();
            }
            paramsPanel.Resize += UpdateParamInputWidth;
            Controls.Add(vScroll);
            Controls.Add(hScroll);
            Controls.Add(paramsPanel);

            direct2D11Available = ((IDxControl)this).Device != null;
            CreateDeviceResources();
            ResetTheme();
        }

        #endregion ctor

        #region events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Occurs when an operation such as printing or drawing a page fails.
        /// </summary>
        public event EventHandler<OperationErrorEventArgs> OperationError;

        internal void OnOperationError(OperationErrorEventArgs e)
        {
            EventHandler<OperationErrorEventArgs> handler = OperationError;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Signals the start of initialization: the document is generated at <see cref="EndInit"/>.
        /// </summary>
        public void BeginInit()
        {
            initializing = true;
        }

        /// <summary>
        /// Signals the end of initialization and generates the document.
        /// </summary>
        public void EndInit()
        {
            initializing = false;
            GenerateDocument();
        }

        #endregion events

        #region document

        /// <summary>
        /// Gets or sets the document source shown by the pane. Setting it generates the document.
        /// </summary>
        [DefaultValue(null)]
        public C1DocumentSource DocumentSource
        {
            get
            {
                return documentSource;
            }
            set
            {
                if (documentSource != null)
                {
                    documentSource.PageLoaded -= OnPageLoaded;
                }
                documentSource = value;
                if (documentSource != null)
                {
                    documentSource.PageLoaded += OnPageLoaded;
                }
                GenerateDocument();
                OnPropertyChanged("DocumentSource");
            }
        }

        /// <summary>
        /// Generates the document and rebuilds the pages and the parameters panel.
        /// </summary>
        void GenerateDocument()
        {
            if (initializing)
            {
                return;
            }

            busy = true;
            try
            {
                foreach (PageItem item in visiblePages)
                {
                    item.Dispose();
                }
                visiblePages.Clear();
                documentGenerated = false;
                pageCount = currentPageIndex = 0;
                lastTarget = null;
                PageWidthInitialized = false;
                HasWidePages = false;

                if (documentSource != null)
                {
                    documentSource.Generate();
                    pageCount = documentSource.PageCount;
                    for (int i = 0; i < pageCount; i++)
                    {
                        PageItem item = new PageItem(this, i);
                        item.Display = new PageDisplay(this);
                        visiblePages.Add(item);
                        item.ApplyPageSize();
                    }
                    documentGenerated = true;
                }

                if (documentSource != null && documentSource.Parameters.Exists(p => !p.Hidden))
                {
                    InitializeParams();
                    paramsPanel.Visible = true;
                    UpdateParamInputWidth(paramsPanel, EventArgs.Empty);
                }
                else
                {
                    // Hidden first, so no resize reaches the panel without its inputs.
                    paramsPanel.Visible = false;
                    RemoveInputs();
                }
            }
            finally
            {
                busy = false;
            }
            vScroll.Value = hScroll.Value = 0;
            UpdatePageLayout();
        }

        /// <summary>
        /// Raised by the source on a worker thread; the page is taken at the next paint.
        /// </summary>
        void OnPageLoaded(object sender, int pageIndex)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(Invalidate));
            }
        }

        internal bool HasPages { get { return pageCount > 0; } }

        internal bool Paginated { get { return documentSource != null && documentSource.Paginated; } }

        internal bool SsrsMode { get { return documentSource is C1SSRSDocumentSource; } }

        /// <summary>
        /// Some page is wider than others.
        /// </summary>
        internal bool HasWidePages { get; set; }

        /// <summary>
        /// The placeholder width has been taken from the first loaded page.
        /// </summary>
        internal bool PageWidthInitialized { get; set; }

        /// <summary>
        /// The size, in DIPs, of a page that is not loaded yet.
        /// </summary>
        internal Size LoadingPageSize
        {
            get { return loadingPageSize; }
            set { loadingPageSize = value; }
        }

        internal List<PageItem> VisiblePages { get { return visiblePages; } }

        /// <summary>
        /// There is no thumbnail panel in this pane, so no thumbnail view is ever active.
        /// </summary>
        internal IThumbView ThumbView { get { return null; } }

        internal bool ThumbViewActive { get { return ThumbView != null; } }

        /// <summary>
        /// Gets or sets the rotation of the pages in the view.
        /// </summary>
        [DefaultValue(FlexViewerRotateView.NoRotation)]
        public FlexViewerRotateView RotateView
        {
            get
            {
                return rotateView;
            }
            set
            {
                if (rotateView != value)
                {
                    rotateView = value;
                    foreach (PageItem item in visiblePages)
                    {
                        item.DisposeBitmap();
                        item.ApplyPageSize();
                    }
                    UpdatePageLayout();
                    OnPropertyChanged("RotateView");
                }
            }
        }

        /// <summary>
        /// Gets the set of cursors used by the pane.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CustomCursors CustomCursors { get; private set; }

        /// <summary>
        /// Gets the miscellaneous texts used by the pane.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MiscStrings MiscStrings { get; private set; }

        /// <summary>
        /// Gets the texts of the document parameters panel.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ParameterStrings ParameterStrings { get; private set; }

        #endregion document

        #region rendering

        internal C1DXGraphics RenderingGraphics { get { return renderingGraphics; } }

        internal C1DXGraphics TextMeasuringGraphics { get { return textMeasuringGraphics; } }

        internal C1.Util.DX.DirectWrite.Factory DirectWriteFactory { get { return directWriteFactory; } }

        internal Font GetCaptionTextFont()
        {
            return LoadingPageFont;
        }

        void CreateDeviceResources()
        {
            renderingGraphics = new C1DXGraphics();
            textMeasuringGraphics = new C1DXGraphics();
            directWriteFactory = new C1.Util.DX.DirectWrite.Factory();
            ((IDxControl)this).DeviceLost = false;
        }

        void DiscardDeviceResources()
        {
            foreach (PageItem item in visiblePages)
            {
                item.DisposeBitmap();
            }
            renderingGraphics = null;
            textMeasuringGraphics = null;
            DXUtil.Dispose(ref directWriteFactory);
        }

        /// <summary>
        /// Draws the page area and the visible pages; a rotated page is drawn from a bitmap
        /// rendered once.
        /// </summary>
        protected override void OnRender(DeviceContext dc)
        {
            if (((IDxControl)this).DeviceLost)
            {
                DiscardDeviceResources();
            }
            if (renderingGraphics == null)
            {
                CreateDeviceResources();
            }

            float scale = ScreenScale.Factor;
            RectF area = new RectF(0, 0, vScroll.Left / scale, PageAreaHeight / scale);
            dc.Clear(new ColorF(PageAreaBackColor));
            using (RenderResources resources = new RenderResources(dc))
            {
                foreach (PageItem item in visiblePages)
                {
                    PageDisplay display = item.Display;
                    float x = PageLeft(display) - hScroll.Value / scale;
                    float y = display.Top - vScroll.Value / scale;
                    if (y > area.Bottom || y + display.Height < 0)
                    {
                        continue;
                    }

                    // A page loaded since the last paint takes its real size here.
                    item.LoadPage();
                    dc.Transform = Matrix3x2.Scale(scale);
                    resources.SharedBrush.SetColor(new ColorF(PageFillColor));
                    dc.FillRectangle(new RectF(x, y, display.Width, display.Height), resources.SharedBrush);
                    if (rotateView == FlexViewerRotateView.NoRotation || item.Page == null)
                    {
                        float left = Math.Max(x, 0), top = Math.Max(y, 0);
                        RectF clip = new RectF(left, top, Math.Min(x + display.Width, area.Right) - left, Math.Min(y + display.Height, area.Bottom) - top);
                        item.DrawPageInto(false, dc, resources, ref clip, x, y);
                    }
                    else
                    {
                        DrawRotatedPage(dc, item, x, y, scale);
                    }
                }
            }
            dc.Transform = Matrix3x2.Identity;
        }

        void DrawRotatedPage(DeviceContext dc, PageItem item, float x, float y, float scale)
        {
            Bitmap1 bitmap = item.CreateD2DBitmap(dc);
            if (bitmap == null)
            {
                System.Drawing.Bitmap image = new System.Drawing.Bitmap(Math.Max(1, (int)(item.Width * scale)), Math.Max(1, (int)(item.Height * scale)));
                using (DeviceContext context = new DeviceContext(image))
                {
                    context.BeginDraw();
                    context.Transform = Matrix3x2.Scale(scale);
                    item.DrawPage(context);
                    context.EndDraw(false);
                }
                item.SetBitmap(new C1.Win.Bitmap.C1Bitmap(image));
                bitmap = item.CreateD2DBitmap(dc);
            }

            // The page's origin goes to the corner that the rotation turns it to.
            PageDisplay display = item.Display;
            Matrix3x2 turn;
            switch (rotateView)
            {
                case FlexViewerRotateView.Rotation90Clockwise:
                    turn = Matrix3x2.Rotation(90) * Matrix3x2.Translation(x + display.Width, y);
                    break;
                case FlexViewerRotateView.Rotation180:
                    turn = Matrix3x2.Rotation(180) * Matrix3x2.Translation(x + display.Width, y + display.Height);
                    break;
                default:
                    turn = Matrix3x2.Rotation(270) * Matrix3x2.Translation(x, y + display.Height);
                    break;
            }
            dc.Transform = turn * Matrix3x2.Scale(scale);
            dc.DrawBitmap(bitmap, new RectF(0, 0, item.Width, item.Height));
            bitmap.Dispose();
        }

        #endregion rendering

        #region layout and navigation

        int PageAreaHeight { get { return hScroll.Visible ? hScroll.Top : ClientSize.Height; } }

        /// <summary>
        /// The left edge of a page in DIPs: centred in the page area, or at the gap when wider.
        /// </summary>
        float PageLeft(PageDisplay display)
        {
            return Math.Max(PageGap, (contentWidth - display.Width) / 2);
        }

        internal void OnPageSizeChanged()
        {
            if (!busy)
            {
                UpdatePageLayout();
            }
        }

        /// <summary>
        /// Stacks the pages top to bottom and sets the scroll bars to their extent.
        /// </summary>
        void UpdatePageLayout()
        {
            float scale = ScreenScale.Factor;
            float y = PageGap, width = 0;
            foreach (PageItem item in visiblePages)
            {
                item.Display.Top = y;
                y += item.Display.Height + PageGap;
                width = Math.Max(width, item.Display.Width);
            }
            contentHeight = y;
            contentWidth = Math.Max(width + 2 * PageGap, vScroll.Left / scale);
            hScroll.Visible = contentWidth * scale > vScroll.Left;
            SetScrollRange(hScroll, contentWidth * scale, vScroll.Left);
            SetScrollRange(vScroll, contentHeight * scale, PageAreaHeight);
            OnScrolled();
        }

        static void SetScrollRange(ScrollBar bar, float extent, int page)
        {
            bar.Maximum = Math.Max(0, (int)Math.Ceiling(extent) - 1);
            bar.LargeChange = Math.Max(1, page);
            ScrollTo(bar, bar.Value);
        }

        /// <summary>
        /// Sets a scroll bar's value, kept within what the bar can reach.
        /// </summary>
        static void ScrollTo(ScrollBar bar, int value)
        {
            bar.Value = Math.Max(0, Math.Min(value, bar.Maximum - bar.LargeChange + 1));
        }

        /// <summary>
        /// The current page is the topmost page that shows in the view.
        /// </summary>
        void OnScrolled()
        {
            float top = vScroll.Value / ScreenScale.Factor;
            currentPageIndex = 0;
            while (currentPageIndex < visiblePages.Count - 1 && visiblePages[currentPageIndex].Display.Top + visiblePages[currentPageIndex].Display.Height < top)
            {
                currentPageIndex++;
            }
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            UpdatePageLayout();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            lastTarget = null;
            ScrollTo(vScroll, vScroll.Value - e.Delta);
        }

        /// <summary>
        /// Finds the page under a point of the control and hit-tests it; null over no page.
        /// </summary>
        HitTestInfo HitTestPage(System.Drawing.Point location)
        {
            float x = (location.X + hScroll.Value) / ScreenScale.Factor;
            float y = (location.Y + vScroll.Value) / ScreenScale.Factor;
            foreach (PageItem item in visiblePages)
            {
                PageDisplay display = item.Display;
                float left = PageLeft(display);
                if (x >= left && x <= left + display.Width && y >= display.Top && y <= display.Top + display.Height)
                {
                    return item.HitTest(x - left, y - display.Top);
                }
            }
            return null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            HitTestInfo info = HitTestPage(e.Location);
            Cursor = CustomCursors[info != null && info.LinkTarget != null ? FlexViewerCursor.HandHover : FlexViewerCursor.Default];
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            HitTestInfo info = HitTestPage(e.Location);
            if (e.Button == MouseButtons.Left && info != null && info.LinkTarget != null)
            {
                NavigateTo(new PageNavigationTarget(info.LinkTarget));
            }
        }

        /// <summary>
        /// Scrolls the target's page into view, at the target's position on it. A link target is
        /// resolved to its page first; a target where the view already is does nothing.
        /// </summary>
        void NavigateTo(PageNavigationTarget target)
        {
            if (target.linkTarget != null)
            {
                target.pageNumber = target.linkTarget.PageIndex;
                target.hasPosition = true;
            }
            if (lastTarget != null && target.SameLocation(lastTarget))
            {
                return;
            }

            float top = visiblePages[target.pageNumber].Display.Top + target.top;
            ScrollTo(vScroll, (int)(top * ScreenScale.Factor));
            lastTarget = target.Clone();
        }

        #endregion layout and navigation
    }
}
