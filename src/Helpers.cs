using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1Document.Util;
using C1.Win.C1Themes.Shared;

/// <summary>
/// Screen metrics.
/// </summary>
internal static class ScreenScale
{
    /// <summary>
    /// The scale from DIPs to screen pixels: the screen's DPI over 96.
    /// </summary>
    internal static readonly float Factor = ScreenMetrics.Dpi / 96f;
}

/// <summary>
/// Reads named colours from a theme object.
/// </summary>
internal class ThemeColors
{
    readonly C1Theme theme;

    internal ThemeColors(object theme)
    {
        this.theme = theme as C1Theme;
    }

    /// <summary>
    /// Gets the colour that the theme gives under the name; false when it gives none.
    /// </summary>
    internal bool TryGetColor(string name, out Color color)
    {
        color = Color.Empty;
        return theme != null && theme.TryGetColor(name, out color);
    }
}

/// <summary>
/// Printing dialog helpers.
/// </summary>
internal static class PrintDialogs
{
    /// <summary>
    /// A print document with the page and printer settings, for a page setup dialog.
    /// </summary>
    internal static PrintDocument CreatePrintDocument(PageSettings pageSettings, PrinterSettings printerSettings)
    {
        PrintDocument pd = new PrintDocument();
        pd.PrinterSettings = printerSettings;
        pd.DefaultPageSettings = pageSettings;
        return pd;
    }

    /// <summary>
    /// Shows a dialog owned by the form, or by the active window when there is no form.
    /// </summary>
    internal static DialogResult ShowDialog(CommonDialog dialog, Form owner)
    {
        return owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
    }
}

/// <summary>
/// Keeps the scroll-bar colours that a theme gives. The pane shows the system's scroll bars, so
/// the colours are kept for a themed scroll bar and not drawn.
/// </summary>
internal class ScrollBarTheme
{
    internal Color BackColor;
    internal Color ThumbColor;

    /// <summary>
    /// Takes the theme's scroll-bar colours; a colour the theme does not give is empty.
    /// </summary>
    internal void Apply(ThemeColors theme)
    {
        theme.TryGetColor("ScrollBar.BackColor", out BackColor);
        theme.TryGetColor("ScrollBar.ThumbColor", out ThumbColor);
    }

    /// <summary>
    /// Drops the theme's colours.
    /// </summary>
    internal void Clear()
    {
        BackColor = ThumbColor = Color.Empty;
    }
}

/// <summary>
/// Brackets a run of property changes so the control is repainted once, at the end of the
/// outermost run.
/// </summary>
internal class PaintLock
{
    readonly Control control;
    int depth;

    internal PaintLock(Control control)
    {
        this.control = control;
    }

    internal bool Locked { get { return depth > 0; } }

    internal void Begin()
    {
        depth++;
    }

    internal void End()
    {
        if (--depth == 0)
        {
            control.Invalidate(true);
        }
    }
}
