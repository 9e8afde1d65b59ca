using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1Document.Util;
using C1.Win.C1Themes.Shared;

/// <summary>
/// Screen metrics.
/// </summary>
internal static class j
{
    /// <summary>
    /// The scale from DIPs to screen pixels: the screen's DPI over 96.
    /// </summary>
    internal static readonly float pz = ScreenMetrics.Dpi / 96f;
}

/// <summary>
/// Reads named colours from a theme object.
/// </summary>
internal class by
{
    readonly C1Theme theme;

    internal by(object theme)
    {
        this.theme = theme as C1Theme;
    }

    /// <summary>
    /// Gets the colour that the theme gives under the name; false when it gives none.
    /// </summary>
    internal bool a(string name, out Color color)
    {
        color = Color.Empty;
        return theme != null && theme.TryGetColor(name, out color);
    }
}

/// <summary>
/// Printing dialog helpers.
/// </summary>
internal static class bm
{
    /// <summary>
    /// A print document with the page and printer settings, for a page setup dialog.
    /// </summary>
    internal static PrintDocument d(PageSettings pageSettings, PrinterSettings printerSettings)
    {
        PrintDocument pd = new PrintDocument();
        pd.PrinterSettings = printerSettings;
        pd.DefaultPageSettings = pageSettings;
        return pd;
    }

    /// <summary>
    /// Shows a dialog owned by the form, or by the active window when there is no form.
    /// </summary>
    internal static DialogResult e(CommonDialog dialog, Form owner)
    {
        return owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
    }
}

namespace au
{
    /// <summary>
    /// Keeps the scroll-bar colours that a theme gives. The pane shows the system's scroll bars,
    /// so the colours are kept for a themed scroll bar and not drawn.
    /// </summary>
    internal class of
    {
        internal Color BackColor;
        internal Color ThumbColor;

        /// <summary>
        /// Takes the theme's scroll-bar colours; a colour the theme does not give is empty.
        /// </summary>
        internal void d(by theme)
        {
            theme.a("ScrollBar.BackColor", out BackColor);
            theme.a("ScrollBar.ThumbColor", out ThumbColor);
        }

        /// <summary>
        /// Drops the theme's colours.
        /// </summary>
        internal void c()
        {
            BackColor = ThumbColor = Color.Empty;
        }
    }
}

/// <summary>
/// Brackets a run of property changes (<c>a</c> begins, <c>b</c> ends) so the control is
/// repainted once, at the end of the outermost run.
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

    internal void a()
    {
        depth++;
    }

    internal void b()
    {
        if (--depth == 0)
        {
            control.Invalidate(true);
        }
    }
}
