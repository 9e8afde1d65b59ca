// Stand-in for the document engine (C1.Document): a source that lays out a parameterised text into pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using C1.Win.C1Document.Util;

namespace C1.Document
{
    public interface IC1HighlightingManager { }

    public enum UnitTypeEnum { Dip, IN }
    public enum PageArea { NotInDocument, Content }
    public enum DrawAttrs { Default }
    public enum ParameterType { String, Int, Float, DateTime, Bool, Decimal, Guid }

    public struct Unit
    {
        public double Value;
        public UnitTypeEnum Units;
        public Unit(double value, UnitTypeEnum units) { Value = value; Units = units; }
        public static double Convert(double value, UnitTypeEnum from, UnitTypeEnum to) { return value / PerInch(from) * PerInch(to); }
        static double PerInch(UnitTypeEnum u) { return u == UnitTypeEnum.IN ? 1 : 96; }
    }

    public class Parameter
    {
        public string Name { get; set; }
        public string Prompt { get; set; }
        public ParameterType DataType { get; set; }
        /// <summary>The value; an object[] when MultiValue.</summary>
        public object Value { get; set; }
        public bool MultiValue { get; set; }
        /// <summary>The values allowed; null allows any value.</summary>
        public IList<object> AllowedValues { get; set; }
        public bool Hidden { get; set; }
    }

    public class ParameterValidationError
    {
        public ParameterValidationError(Parameter parameter, string errorMessage) { Parameter = parameter; ErrorMessage = errorMessage; }
        public Parameter Parameter { get; }
        public string ErrorMessage { get; }
    }

    /// <summary>Pages FromPage to ToPage, 1-based and inclusive.</summary>
    public class OutputRange
    {
        public OutputRange(int fromPage, int toPage) { FromPage = fromPage; ToPage = toPage; }
        public int FromPage { get; }
        public int ToPage { get; }
    }

    public class C1LinkTargetBase
    {
        /// <summary>The 0-based page the link goes to.</summary>
        public int PageIndex { get; set; }
    }

    public class C1DocumentSourceContext { }

    public class HitTestInfo
    {
        public PageArea PageArea { get; set; }
        public C1LinkTargetBase LinkTarget { get; set; }
    }

    /// <summary>The page size as shown, in inches.</summary>
    public class C1PageSettings
    {
        public Unit Width { get; set; }
        public Unit Height { get; set; }
        public bool Landscape { get; set; }
    }

    public class C1DocumentSource
    {
        internal const double Margin = 0.5, LineHeight = 0.25;
        readonly object sync = new object();
        List<C1Page> pages = new List<C1Page>();

        public string DocumentName { get; set; }
        public string Text { get; set; }
        public List<Parameter> Parameters { get; } = new List<Parameter>();
        public bool Paginated { get; set; } = true;
        public C1PageSettings PageSettings { get; set; } = new C1.Win.C1Document.C1PageSettings();
        public C1.Win.C1Document.C1PrintOptions DefaultPrintOptions { get; set; } = new C1.Win.C1Document.C1PrintOptions();
        public UnitTypeEnum MeasurementUnits { get; set; } = UnitTypeEnum.IN;
        public bool IsBusy { get; private set; }
        public int PageCount { get { return pages.Count; } }

        /// <summary>Raised on a thread-pool thread when GetPageAsync has loaded a page.</summary>
        public event EventHandler<int> PageLoaded;

        public void Generate()
        {
            IsBusy = true;
            try
            {
                string text = Text ?? "";
                foreach (Parameter p in Parameters)
                {
                    object[] a = p.MultiValue ? p.Value as object[] : null;
                    text = text.Replace("{" + p.Name + "}", a != null ? string.Join(", ", a.Select(Str)) : Str(p.Value));
                }
                var lines = new List<C1Page.Line>();
                foreach (string s in text.Split('\n'))
                {
                    var line = new C1Page.Line { Text = s.EndsWith("\r") ? s.Substring(0, s.Length - 1) : s };
                    Match m = Regex.Match(line.Text, @"#(\d+)\s*$");
                    if (m.Success)
                    {
                        line.Link = new C1LinkTargetBase { PageIndex = int.Parse(m.Groups[1].Value) - 1 };
                        line.Text = line.Text.Substring(0, m.Index).TrimEnd();
                    }
                    lines.Add(line);
                }
                double w = PageSettings.Width.Value, h = PageSettings.Height.Value;
                int perPage = Paginated ? Math.Max(1, (int)((h - 1) / LineHeight)) : lines.Count;
                var result = new List<C1Page>();
                for (int i = 0; i < lines.Count; i += perPage)
                    result.Add(new C1Page(this, w, Paginated ? h : Math.Max(h, 1 + lines.Count * LineHeight), lines.Skip(i).Take(perPage).ToList()));
                lock (sync)
                    pages = result;
            }
            finally
            {
                IsBusy = false;
            }
        }

        static string Str(object value) { return Convert.ToString(value, CultureInfo.CurrentCulture); }

        public C1Page GetPage(int index) { lock (sync) return pages[index].Load(); }

        public C1Page GetLoadedPage(int index) { lock (sync) return pages[index].Loaded ? pages[index] : null; }

        public void GetPageAsync(int index)
        {
            C1Page page;
            lock (sync)
            {
                page = pages[index];
                if (page.Loaded || page.Pending)
                    return;
                page.Pending = true;
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                lock (sync)
                    page.Load();
                EventHandler<int> handler = PageLoaded;
                if (handler != null)
                    handler(this, index);
            });
        }

        public virtual IList<ParameterValidationError> ValidateParameters()
        {
            var errors = new List<ParameterValidationError>();
            foreach (Parameter p in Parameters)
            {
                string name = p.Prompt ?? p.Name;
                object[] values = p.MultiValue ? p.Value as object[] ?? new object[0] : new[] { p.Value };
                int bad = p.AllowedValues == null ? -1 : Array.FindIndex(values, v => !p.AllowedValues.Any(a => Equals(a, v)));
                if (p.Value == null || "".Equals(p.Value) || values.Length == 0)
                    errors.Add(new ParameterValidationError(p, "A value is required for '" + name + "'."));
                else if (bad >= 0)
                    errors.Add(new ParameterValidationError(p, "'" + Str(values[bad]) + "' is not an allowed value for '" + name + "'."));
            }
            return errors;
        }
    }

    public class C1Page
    {
        internal class Line { public string Text; public C1LinkTargetBase Link; }

        readonly List<Line> lines;
        internal bool Loaded, Pending;

        internal C1Page(C1DocumentSource document, double width, double height, List<Line> lines) { Document = document; FullWidth = width; FullHeight = height; this.lines = lines; }

        public C1DocumentSource Document { get; }
        public double FullWidth { get; }
        public double FullHeight { get; }
        /// <summary>Always 0: no page is wider than the others.</summary>
        public double X { get { return 0; } }

        internal C1Page Load() { Loaded = true; Pending = false; return this; }

        /// <summary>Draws the page at offset, clipped to clip; both in DIPs.</summary>
        public void Draw(C1DXGraphics graphics, C1.Interop.Point offset, C1.Interop.Rect? clip, IC1HighlightingManager highlightingManager, DrawAttrs attrs)
        {
            Graphics g = graphics.Context.Graphics;
            var state = g.Save();
            try
            {
                float x = (float)offset.X, y = (float)offset.Y, m = (float)(C1DocumentSource.Margin * 96);
                if (clip.HasValue)
                    g.IntersectClip(new RectangleF((float)clip.Value.X, (float)clip.Value.Y, (float)clip.Value.Width, (float)clip.Value.Height));
                if (graphics.GdiCompatibleContext)
                    g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                if (graphics.FillColor.A != 0)
                    using (SolidBrush brush = new SolidBrush(graphics.FillColor.ToColor()))
                        g.FillRectangle(brush, x, y, (float)(FullWidth * 96), (float)(FullHeight * 96));
                using (Font font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Regular, GraphicsUnit.World))
                using (Font linkFont = new Font(font, FontStyle.Underline))
                    for (int i = 0; i < lines.Count; i++)
                        g.DrawString(lines[i].Text, lines[i].Link != null ? linkFont : font, lines[i].Link != null ? Brushes.Blue : Brushes.Black,
                            x + m, y + m + (float)(i * C1DocumentSource.LineHeight * 96));
            }
            finally
            {
                g.Restore(state);
            }
        }

        /// <summary>What is at point, in inches on the page.</summary>
        public HitTestInfo HitTest(C1DXGraphics graphics, C1.Interop.Point point)
        {
            var info = new HitTestInfo();
            double x = point.X, y = point.Y, m = C1DocumentSource.Margin;
            if (x < 0 || y < 0 || x > FullWidth || y > FullHeight)
                return info;
            info.PageArea = PageArea.Content;
            int i = (int)Math.Floor((y - m) / C1DocumentSource.LineHeight);
            if (x >= m && x <= FullWidth - m && y >= m && i < lines.Count)
                info.LinkTarget = lines[i].Link;
            return info;
        }
    }
}
