/*
 * xUnit tests that dock a C1FlexViewerPane subclass in a shown form, give it generated documents
 * and check page sizing, rotation, link handling, cursor and text defaults, theming, parameter
 * editors, page settings, printing and XPS export. Host owns the form and pane for one test: it
 * adds the pane, shows the form, then assigns the source. Tests then pump window messages until
 * pages load and read private state by reflection. Parameter tests locate editors by index in the
 * input panel, which holds one header item and then three items for each visible parameter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using C1.Document;
using C1.Win.C1Document;
using C1.Win.C1InputPanel;
using C1.Win.C1Themes.Shared;
using C1.Win.FlexViewer;
using C1.Win.FlexViewer.Localization;
using Xunit;

/// <summary>
/// A pane docked in a shown form, with access to what a host cannot reach.
/// </summary>
class Host : IDisposable
{
    internal readonly Form Form = new Form { Width = 900, Height = 700 };
    internal readonly TestPane Pane = new TestPane { Dock = DockStyle.Fill };

    /// <summary>
    /// The pane is added and the form shown before the source is assigned, and tests read page
    /// items as soon as the constructor returns.
    /// </summary>
    internal Host(C1DocumentSource source)
    {
        Form.Controls.Add(Pane);
        Form.Show();
        Pane.DocumentSource = source;
    }

    /// <summary>
    /// A document of numbered lines on pages of the given size in inches, 4 lines an inch of height less 1.
    /// </summary>
    internal static C1DocumentSource Doc(int lines, double width = 5, double height = 7, string first = "Go to page 2 #2")
    {
        C1DocumentSource source = new C1DocumentSource { DocumentName = "Test", Text = first + "\n" + string.Join("\n", Enumerable.Range(2, lines - 1).Select(i => "Line " + i)) };
        source.PageSettings = new C1.Win.C1Document.C1PageSettings { Width = new Unit(width, UnitTypeEnum.IN), Height = new Unit(height, UnitTypeEnum.IN) };
        return source;
    }

    /// <summary>
    /// Polls for at most 20 seconds and returns quietly on timeout, so a page that never loads
    /// shows up as a failing assert in the caller.
    /// </summary>
    internal static void Pump(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(20);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    internal void LoadFirstPage()
    {
        // Painting is what requests page loads, so the pane is invalidated before waiting for the
        // first page's content.
        Pane.Invalidate();
        Pump(() => Pane.VisiblePages[0].Page != null);
    }

    internal T Field<T>(string name)
    {
        // The name must match a private instance field of C1FlexViewerPane. Otherwise GetField
        // returns null and this throws.
        return (T)typeof(C1FlexViewerPane).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Pane);
    }

    /// <summary>
    /// Single throws unless the pane holds exactly one input panel. The same holds for the scroll
    /// bar below.
    /// </summary>
    internal C1InputPanel Panel { get { return Pane.Controls.OfType<C1InputPanel>().Single(); } }

    internal VScrollBar VScroll { get { return Pane.Controls.OfType<VScrollBar>().Single(); } }

    public void Dispose()
    {
        Form.Dispose();
    }
}

class TestPane : C1FlexViewerPane
{
    /// <summary>
    /// Calls the protected mouse handlers directly, so tests can send events at pane coordinates
    /// without a real pointer.
    /// </summary>
    internal void MoveTo(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0)); }
    internal void ClickAt(int x, int y) { OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
}

public class ViewTests
{
    [Fact]
    public void PagesShowLoadingSizeThenTheirOwnSize()
    {
        using (Host host = new Host(Host.Doc(60)))
        {
            var pages = host.Pane.VisiblePages;
            // Sixty lines on 7 in pages make 3 pages. The first shows 816 DIPs (8.5 in at 96 DIPs
            // an inch) until it loads.
            Assert.Equal(3, pages.Count);
            Assert.Null(pages[0].Page);
            Assert.Equal(816, pages[0].Width);

            host.LoadFirstPage();
            // Once loaded, the page takes its own size: 5 in by 7 in at 96 DIPs is 480 by 672.
            Assert.Equal(480, pages[0].Width);
            Assert.Equal(672, pages[0].Height);
            // The third page is below the view: it takes the first page's width as its placeholder.
            Assert.Null(pages[2].Page);
            Assert.Equal(480, host.Pane.LoadingPageSize.Width);
            Assert.Equal(480, pages[2].Width);
            // Only the width follows the first page. The placeholder height of 1056 is 11 in.
            Assert.Equal(1056, pages[2].Height);
        }
    }

    [Fact]
    public void RotationSwapsSizesMapsHitTestsAndRendersOnce()
    {
        using (Host host = new Host(Host.Doc(60)))
        {
            host.LoadFirstPage();
            PageItem page = host.Pane.VisiblePages[0];
            // The link line spans 0.5 to 0.75 in down the page; (96, 60) DIPs is on it.
            host.Pane.RotateView = FlexViewerRotateView.Rotation90Clockwise;
            // A quarter turn swaps the page's display width and height.
            Assert.Equal(672, page.Display.Width);
            Assert.Equal(480, page.Display.Height);
            // Under a clockwise quarter turn, unrotated point (x, y) shows at (672 - y, x), so
            // (96, 60) becomes (612, 96). The link on that line goes to page index 1.
            Assert.Equal(1, page.HitTest(672 - 60, 96).LinkTarget.PageIndex);
            // Unrotated coordinates no longer land on the link once the page is turned.
            Assert.Null(page.HitTest(96, 60).LinkTarget);

            host.Pane.Refresh();
            Host.Pump(() => page.CreateD2DBitmap(null) != null);
            Assert.NotNull(page.CreateD2DBitmap(null));

            host.Pane.RotateView = FlexViewerRotateView.Rotation180;
            Assert.Equal(480, page.Display.Width);
            // A half turn maps (x, y) to (480 - x, 672 - y).
            Assert.Equal(1, page.HitTest(480 - 96, 672 - 60).LinkTarget.PageIndex);

            host.Pane.RotateView = FlexViewerRotateView.Rotation90CounterClockwise;
            // A counter-clockwise quarter turn maps (x, y) to (y, 480 - x).
            Assert.Equal(1, page.HitTest(60, 480 - 96).LinkTarget.PageIndex);

            // Unrotated pages draw directly, so the bitmap is gone for good.
            host.Pane.RotateView = FlexViewerRotateView.NoRotation;
            host.Pane.Refresh();
            Assert.Null(page.CreateD2DBitmap(null));
        }
    }

    [Fact]
    public void LinkShowsHandAndClickScrollsToItsPage()
    {
        // Pages wider than the view start at the 10 DIP gap, so the link line is at y 58 to 82.
        using (Host host = new Host(Host.Doc(60, 10)))
        {
            host.LoadFirstPage();
            // The page is 960 DIPs wide, wider than the 900-wide form. Point (110, 70) lies inside
            // the link band of 58 to 82, while y 30 lies above it.
            host.Pane.MoveTo(110, 70);
            Assert.Same(host.Pane.CustomCursors.HandHover, host.Pane.Cursor);
            host.Pane.MoveTo(110, 30);
            Assert.Same(Cursors.Default, host.Pane.Cursor);

            host.Pane.ClickAt(110, 70);
            // A link click scrolls so page 2's top, converted from DIPs to pixels by
            // ScreenScale.Factor, becomes the vertical scroll position.
            Assert.Equal((int)(host.Pane.VisiblePages[1].Display.Top * ScreenScale.Factor), host.VScroll.Value);
        }
    }

    [Fact]
    public void CustomCursorsAndTextsResetAndSerialize()
    {
        using (Host host = new Host(null))
        {
            CustomCursors cursors = host.Pane.CustomCursors;
            PropertyDescriptor hover = TypeDescriptor.GetProperties(cursors)["HandHover"];
            Cursor loaded = cursors.HandHover;
            Assert.NotNull(loaded);
            // The default cursor is not serialized. Any other cursor is, and Reset brings back the
            // very instance first loaded.
            Assert.False(hover.ShouldSerializeValue(cursors));
            cursors.HandHover = Cursors.Cross;
            Assert.True(hover.ShouldSerializeValue(cursors));
            cursors.ResetHandHover();
            Assert.Same(loaded, cursors.HandHover);
            Assert.False(hover.ShouldSerializeValue(cursors));

            MiscStrings texts = host.Pane.MiscStrings;
            Assert.Equal(Strings.Misc.PageLoadingFmt, texts.PageLoadingFmt);
            Assert.False(texts.ShouldSerializePageLoadingFmt());
            texts.PageLoadingFmt = null;
            // A null text is stored as an empty string. Because that differs from the default, it
            // counts as a value to serialize.
            Assert.Equal("", texts.PageLoadingFmt);
            Assert.True(texts.ShouldSerializePageLoadingFmt());
            texts.ResetPageLoadingFmt();
            Assert.False(texts.ShouldSerializePageLoadingFmt());
        }
    }

    [Fact]
    public void ThemeSetsNamedColoursAndNullRestoresEveryDefault()
    {
        C1DocumentSource source = Host.Doc(10);
        source.Parameters.Add(new Parameter { Name = "Customer", DataType = ParameterType.String, Value = "A" });
        using (Host host = new Host(source))
        {
            C1Theme theme = new C1Theme("Dark");
            theme.SetColor("PageAreaBackColor", Color.Black);
            theme.SetColor("ParamHeaderBackColor", Color.Navy);
            host.Pane.ThemeChanged(theme);
            Assert.Equal(Color.Black, host.Pane.PageAreaBackColor);
            // Items[0] is the parameter panel's header, so its colour comes from
            // ParamHeaderBackColor.
            Assert.Equal(Color.Navy, host.Panel.Items[0].BackColor);
            // Colours the theme does not name keep their defaults, such as the white page fill
            // here.
            Assert.Equal(Color.White, host.Pane.PageFillColor);

            host.Pane.ThemeChanged(null);
            // A null theme must put back every Color property that declares a
            // DefaultValueAttribute. The header then follows the restored colour.
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(host.Pane))
            {
                DefaultValueAttribute value = (DefaultValueAttribute)property.Attributes[typeof(DefaultValueAttribute)];
                if (property.PropertyType == typeof(Color) && value != null)
                {
                    Assert.Equal(value.Value, property.GetValue(host.Pane));
                }
            }
            Assert.Equal(host.Pane.ParamHeaderBackColor, host.Panel.Items[0].BackColor);
        }
    }
}

public class ParameterTests
{
    static Parameter Add(C1DocumentSource source, string name, ParameterType type, object value, bool multi = false, object[] allowed = null, bool hidden = false)
    {
        // Builds a parameter and adds it to the source; the caller may keep it to read back the
        // values that Apply writes.
        Parameter parameter = new Parameter { Name = name, DataType = type, Value = value, MultiValue = multi, AllowedValues = allowed, Hidden = hidden };
        source.Parameters.Add(parameter);
        return parameter;
    }

    [Fact]
    public void OneCellPerVisibleParameterOfItsKind()
    {
        C1DocumentSource source = Host.Doc(10);
        Add(source, "Hidden", ParameterType.String, "h", hidden: true);
        // One visible parameter of each ParameterType gives one typed cell each. The hidden
        // parameter gets no cell at all.
        foreach (ParameterType type in Enum.GetValues(typeof(ParameterType)))
        {
            Add(source, type.ToString(), type, null);
        }
        // A single value with allowed values becomes a list cell. Multi-value with allowed values
        // becomes a checked list, and multi-value without them becomes a multi-value cell.
        Add(source, "One", ParameterType.String, "a", allowed: new object[] { "a", "b" });
        Add(source, "Some", ParameterType.String, new object[] { "a" }, true, new object[] { "a", "b" });
        Add(source, "Typed", ParameterType.Int, new object[] { 1, 2 }, true);
        using (Host host = new Host(source))
        {
            host.Pane.ParameterStrings.ParametersHeader = "Inputs";
            // The source is assigned again after the header text changes, and the header item then
            // shows the new text.
            host.Pane.DocumentSource = source;
            var cells = host.Field<System.Collections.Generic.List<ParameterCell>>("paramCells");
            Assert.Equal(new[] { typeof(StringParameterCell), typeof(IntParameterCell), typeof(FloatParameterCell), typeof(DateTimeParameterCell), typeof(BoolParameterCell), typeof(DecimalParameterCell), typeof(GuidParameterCell), typeof(ListParameterCell), typeof(CheckedListParameterCell), typeof(MultiValueParameterCell) }, cells.Select(c => c.GetType()));
            Assert.True(cells.Last().isLast);
            Assert.Equal("Inputs", host.Panel.Items[0].Text);
            // The index is 1 header item plus 3 items for each of the first nine cells, plus 1,
            // which gives 29, the tenth cell's editor. It lists the integer values one per line.
            Assert.Equal(new[] { "1", "2" }, ((TextBox)((InputControlHost)host.Panel.Items[1 + 3 * 9 + 1]).Control).Lines);
        }
    }

    /// <summary>
    /// A document with a text and an integer parameter; returns the editors of both.
    /// </summary>
    static Host Open(out Parameter customer, out Parameter year, out TextBox customerBox, out TextBox yearBox)
    {
        C1DocumentSource source = Host.Doc(10, first: "{Customer} {Year}");
        customer = Add(source, "Customer", ParameterType.String, "A");
        year = Add(source, "Year", ParameterType.Int, 2026);
        Host host = new Host(source);
        // Items hold, per parameter, a label, an editor and an error item: 1 to 3 for Customer and
        // 4 to 6 for Year.
        customerBox = (TextBox)((InputControlHost)host.Panel.Items[2]).Control;
        yearBox = (TextBox)((InputControlHost)host.Panel.Items[5]).Control;
        return host;
    }

    static void Apply(Host host)
    {
        // Clicks the panel's only button, which applies the parameters.
        host.Panel.Controls.OfType<Button>().Single().PerformClick();
    }

    [Fact]
    public void BadNumberStopsApplyAndShowsItsError()
    {
        Parameter customer, year;
        TextBox customerBox, yearBox;
        using (Host host = Open(out customer, out year, out customerBox, out yearBox))
        {
            PageItem before = host.Pane.VisiblePages[0];
            yearBox.Text = "abc";
            Apply(host);
            // Text that does not parse as an integer leaves the parameter unchanged. The same page
            // item means nothing was regenerated.
            Assert.Equal(2026, year.Value);
            Assert.Same(before, host.Pane.VisiblePages[0]);
            InputComponent error = host.Panel.Items[6];
            Assert.True(error.Visible);
            Assert.Equal(host.Pane.ParamErrorForeColor, error.ForeColor);
            Assert.False(host.Panel.Items[3].Visible);
            // Only the failing parameter's error item shows. The rejected text stays in its
            // editor.
            Assert.Equal("abc", yearBox.Text);
        }
    }

    /// <summary>
    /// A source whose parameter check fails.
    /// </summary>
    class FailingSource : C1DocumentSource
    {
        public override System.Collections.Generic.IList<ParameterValidationError> ValidateParameters()
        {
            // Throws instead of returning errors, to show that a failing check also stops Apply.
            throw new InvalidOperationException("The check failed.");
        }
    }

    [Fact]
    public void SourceValidationErrorOrFailureStopsApply()
    {
        Parameter customer, year;
        TextBox customerBox, yearBox;
        using (Host host = Open(out customer, out year, out customerBox, out yearBox))
        {
            PageItem before = host.Pane.VisiblePages[0];
            customerBox.Text = "";
            yearBox.Text = "2027";
            Apply(host);
            Assert.Same(before, host.Pane.VisiblePages[0]);
            // An empty required value is reported by the source's check in Customer's error item.
            // Year's valid text raises no error.
            Assert.True(host.Panel.Items[3].Visible);
            Assert.Contains("required", host.Panel.Items[3].Text);
            Assert.False(host.Panel.Items[6].Visible);
        }
        C1DocumentSource failing = new FailingSource { Text = "{Customer}" };
        Add(failing, "Customer", ParameterType.String, "A");
        using (Host host = new Host(failing))
        {
            PageItem before = host.Pane.VisiblePages[0];
            Apply(host);
            Assert.Same(before, host.Pane.VisiblePages[0]);
            // After the check throws, no regeneration takes place and the panel is still enabled
            // for more input.
            Assert.True(host.Panel.Enabled);
        }
    }

    [Fact]
    public void ValidApplyRegeneratesWithTheNewValues()
    {
        Parameter customer, year;
        TextBox customerBox, yearBox;
        using (Host host = Open(out customer, out year, out customerBox, out yearBox))
        {
            PageItem before = host.Pane.VisiblePages[0];
            customerBox.Text = "Contoso";
            yearBox.Text = "2027";
            Apply(host);
            Assert.Equal("Contoso", customer.Value);
            Assert.Equal(2027, year.Value);
            // A valid Apply writes the parsed values into the parameters and regenerates, giving
            // new page items.
            Assert.NotSame(before, host.Pane.VisiblePages[0]);
            Assert.Equal("Contoso", ((InputControlHost)host.Panel.Items[2]).Control.Text);
        }
    }
}

public class PrintTests
{
    [Fact]
    public void PageSettingsTakeThePrinterPaperOrStayConsistent()
    {
        using (Host host = new Host(Host.Doc(10, 8.5, 11)))
        {
            // An 8.5 in by 11 in page matches a known printer paper, Letter.
            Assert.Equal(PaperKind.Letter, host.Pane.PageSettings.PaperSize.Kind);

            // A landscape flag on a tall page that is no printer's paper is turned to portrait.
            C1DocumentSource odd = Host.Doc(10, 5, 13);
            odd.PageSettings.Landscape = true;
            host.Pane.DocumentSource = odd;
            PageSettings settings = host.Pane.PageSettings;
            // A 5 in by 13 in page matches no paper. Because it is taller than wide, its landscape
            // flag is dropped, and the size is kept in hundredths of an inch: 500 by 1300.
            Assert.False(settings.Landscape);
            Assert.Equal(new Size(500, 1300), new Size(settings.PaperSize.Width, settings.PaperSize.Height));
        }
    }

    [Fact]
    public void SettingPageSettingsRegeneratesAtTheNewSize()
    {
        using (Host host = new Host(Host.Doc(60, 8.5, 11)))
        {
            PageSettings settings = host.Pane.PageSettings;
            settings.Landscape = true;
            host.Pane.PageSettings = settings;
            // A landscape Letter setting swaps the source's page size, so the width becomes 11 in
            // and pages load at 1056 by 816 DIPs.
            Assert.Equal(11, host.Pane.DocumentSource.PageSettings.Width.Value);
            host.LoadFirstPage();
            Assert.Equal(1056, host.Pane.VisiblePages[0].Width);
            Assert.Equal(816, host.Pane.VisiblePages[0].Height);
        }
    }

    [Fact]
    public void PrintsTheChosenPageRange()
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        // Files already in the folder are recorded first, so only a file written by this print
        // counts.
        string[] old = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
        using (Host host = new Host(Host.Doc(100)))
        using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 })
        {
            // Confirms the print dialog with pages 2 to 3.
            timer.Tick += (sender, e) =>
            {
                // Print shows a modal dialog and blocks, so this timer looks for that dialog every
                // 500 ms from the message loop.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null)
                {
                    return;
                }
                // The timer stops before acting, so the dialog is filled in only once.
                timer.Stop();
                Control[] all = Descendants(dialog).ToArray();
                all.OfType<RadioButton>().Single(r => r.Text == "Pa&ges").Checked = true;
                TextBox[] range = all.OfType<TextBox>().Where(t => t.Parent.Text == "Print range").ToArray();
                range[0].Text = "2";
                range[1].Text = "3";
                all.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            };
            timer.Start();
            Assert.True(host.Pane.Print());
        }

        string pdf = null;
        // Waits for the first file in the folder that was not there before. It stays null if none
        // appears within 20 seconds.
        Host.Pump(() => (pdf = Directory.Exists(folder) ? Directory.GetFiles(folder).Except(old).FirstOrDefault() : null) != null);
        Thread.Sleep(1000);
        Assert.NotNull(pdf);
        // Counts page objects. The \b keeps "/Pages" out of the count, so a range of 2 to 3 out of
        // 4 pages gives 2.
        Assert.Equal(2, Regex.Matches(File.ReadAllText(pdf), @"/Type\s*/Page\b").Count);
    }

    static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
    {
        // Depth first: each control comes before all of its own descendants.
        return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }

    [Fact]
    public void ExportToXpsNeedsANonSsrsDocument()
    {
        using (Host host = new Host(null))
        {
            // With no document, and with an SSRS source, export reports Unknown.
            Assert.Equal(FlexViewerXpsType.Unknown, host.Pane.ExportToXps(new MemoryStream()));
            host.Pane.DocumentSource = new C1SSRSDocumentSource { Text = "Report" };
            Assert.Equal(FlexViewerXpsType.Unknown, host.Pane.ExportToXps(new MemoryStream()));
        }
    }
}
