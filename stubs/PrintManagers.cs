// Stand-in for the document engine's printing (C1.Win.C1Document): page settings, print options, print managers over GDI+.
using System;
using System.Drawing.Printing;
using C1.Document;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.C1Document.Util;

namespace C1.Win.C1Document
{
    public class C1PageSettings : C1.Document.C1PageSettings
    {
        public C1PageSettings() { Width = new Unit(8.5, UnitTypeEnum.IN); Height = new Unit(11, UnitTypeEnum.IN); }

        /// <summary>A custom paper, portrait-shaped when Landscape, with 0.5 in margins.</summary>
        public PageSettings ToPageSettings(PrinterSettings printerSettings)
        {
            double w = Landscape ? Height.Value : Width.Value, h = Landscape ? Width.Value : Height.Value;
            return new PageSettings(printerSettings)
            {
                PaperSize = new PaperSize("Custom", (int)Math.Round(w * 100), (int)Math.Round(h * 100)),
                Landscape = Landscape,
                Margins = new Margins(50, 50, 50, 50)
            };
        }

        public void AssignFrom(PageSettings pageSettings)
        {
            Landscape = pageSettings.Landscape;
            double w = pageSettings.PaperSize.Width / 100.0, h = pageSettings.PaperSize.Height / 100.0;
            Width = new Unit(Landscape ? h : w, UnitTypeEnum.IN);
            Height = new Unit(Landscape ? w : h, UnitTypeEnum.IN);
        }
    }

    public enum PageScaling { ActualSize, FitToPrintableArea }

    public class C1PrintOptions
    {
        public OutputRange OutputRange { get; set; }
        public string PrintJobName { get; set; }
        public bool IsTurnOver { get; set; }
        public PageScaling PageScaling { get; set; }
        public bool OmitPrintDialog { get; set; }
        public double ImagesScaleFactor { get; set; } = 1;
        public PrinterSettings PrinterSettings { get; set; }
        public C1.Document.C1PageSettings PageSettings { get; set; }
    }

    public class C1PrintManager
    {
        public C1DocumentSource DocumentSource { get; set; }
        public C1PrintOptions Options { get; set; }

        public void Print()
        {
            PrinterSettings printerSettings = Options.PrinterSettings ?? new PrinterSettings();
            OutputRange range = Options.OutputRange;
            int from = range == null ? 1 : Math.Max(1, range.FromPage), to = Math.Min(DocumentSource.PageCount, range == null ? int.MaxValue : range.ToPage);
            if (from > to)
                return;
            using (PrintDocument document = new PrintDocument { PrinterSettings = printerSettings, DocumentName = Options.PrintJobName })
            {
                C1PageSettings settings = (Options.PageSettings ?? DocumentSource.PageSettings) as C1PageSettings;
                if (settings != null)
                    document.DefaultPageSettings = settings.ToPageSettings(printerSettings);
                int index = from - 1;
                document.PrintPage += (sender, e) =>
                {
                    using (DeviceContext context = new DeviceContext(e.Graphics) { Transform = Matrix3x2.Scale(100f / 96f) })
                    {
                        var graphics = new C1DXGraphics { Printing = true };
                        graphics.InitContext(context);
                        DocumentSource.GetPage(index).Draw(graphics, new C1.Interop.Point(0, 0), null, null, DrawAttrs.Default);
                        graphics.CleanUpContext();
                    }
                    e.HasMorePages = ++index < to;
                };
                document.Print();
            }
        }
    }

    /// <summary>Prints pages through Direct2D; here through GDI+ printing.</summary>
    public class C1DXPrintManager : C1PrintManager { }

    /// <summary>Prints pages through metafiles; here through GDI+ printing.</summary>
    public class C1MetafilePrintManager : C1PrintManager { }

    /// <summary>The same source; its type marks the viewer's SSRS mode.</summary>
    public class C1SSRSDocumentSource : C1DocumentSource { }
}
