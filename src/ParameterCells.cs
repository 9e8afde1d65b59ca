using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Document;
using C1.Win.C1InputPanel;
using C1.Win.FlexViewer;

#region class ay

/// <summary>
/// One parameter's input in the parameters panel: a caption, an editor and an error text. The
/// base edits one value as text, converted by the parameter's data type; the subclasses are the
/// kinds that <c>InitializeParams</c> picks.
/// </summary>
internal abstract class ay
{
    /// <summary>The parameter.</summary>
    internal Parameter q_;
    /// <summary>The pane.</summary>
    internal C1FlexViewerPane o;
    /// <summary>The index of this cell in the pane's list.</summary>
    internal int r;
    /// <summary>This is the last cell.</summary>
    internal bool s;
    /// <summary>The input does not convert to the parameter's type.</summary>
    internal bool q;

    string error;
    InputLabel caption;
    InputControlHost host;
    InputLabel errorText;

    protected Control Editor { get { return host.Control; } }

    /// <summary>
    /// Creates the editor.
    /// </summary>
    protected virtual Control k()
    {
        return new TextBox();
    }

    /// <summary>
    /// Shows a value in the editor.
    /// </summary>
    protected virtual void t(object value)
    {
        Editor.Text = x(value);
    }

    /// <summary>
    /// Reads the editor's value; throws FormatException or OverflowException when it does not
    /// convert.
    /// </summary>
    protected virtual object u()
    {
        return w(Editor.Text);
    }

    /// <summary>
    /// Adds the caption, the editor and the error text.
    /// </summary>
    internal void a(InputComponentCollection items)
    {
        caption = new InputLabel { Text = q_.Prompt ?? q_.Name };
        host = new InputControlHost(k());
        errorText = new InputLabel { Visible = false };
        items.Add(caption);
        items.Add(host);
        items.Add(errorText);
    }

    /// <summary>
    /// Shows the parameter's value, unless the input does not convert, and the error text.
    /// </summary>
    internal void d()
    {
        if (!q)
        {
            t(q_.Value);
        }
        errorText.Text = error;
        errorText.ForeColor = o.ParamErrorForeColor;
        errorText.Visible = !string.IsNullOrEmpty(error);
    }

    /// <summary>
    /// Converts the input into the parameter's value and shows the result. False, with
    /// <see cref="q"/> set and the conversion's message shown as the error, when it does not
    /// convert.
    /// </summary>
    internal bool l()
    {
        error = null;
        try
        {
            q_.Value = u();
            q = false;
        }
        catch (Exception ex) when (ex is FormatException || ex is OverflowException)
        {
            q = true;
            error = ex.Message;
        }
        d();
        return !q;
    }

    internal void f()
    {
        host.Focus();
    }

    /// <summary>
    /// Sets the error text, shown by the next <see cref="d"/>.
    /// </summary>
    internal void h(string message)
    {
        error = message;
    }

    internal void n(int width)
    {
        caption.Width = width;
        host.Width = width;
        errorText.Width = width;
    }

    /// <summary>
    /// Converts a text to the parameter's data type in the current culture; an empty text is no
    /// value.
    /// </summary>
    protected object w(string text)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        if (text.Length == 0)
        {
            return null;
        }
        switch (q_.DataType)
        {
            case ParameterType.Int:
                return int.Parse(text, culture);
            case ParameterType.Float:
                return double.Parse(text, culture);
            case ParameterType.Decimal:
                return decimal.Parse(text, culture);
            case ParameterType.DateTime:
                return DateTime.Parse(text, culture);
            case ParameterType.Bool:
                return bool.Parse(text);
            case ParameterType.Guid:
                return Guid.Parse(text);
            default:
                return text;
        }
    }

    protected static string x(object value)
    {
        return Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// The values of a multi-value parameter.
    /// </summary>
    protected static object[] y(object value)
    {
        return value as object[] ?? new object[0];
    }
}

#endregion class ay

/// <summary>One value chosen from the allowed values.</summary>
internal class az : ay
{
    protected override Control k()
    {
        ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        combo.Items.AddRange(q_.AllowedValues.ToArray());
        return combo;
    }

    protected override void t(object value)
    {
        ((ComboBox)Editor).SelectedItem = value;
    }

    protected override object u()
    {
        return ((ComboBox)Editor).SelectedItem;
    }
}

/// <summary>Several values checked among the allowed values.</summary>
internal class ba : ay
{
    protected override Control k()
    {
        CheckedListBox list = new CheckedListBox { CheckOnClick = true, Height = 80 };
        list.Items.AddRange(q_.AllowedValues.ToArray());
        return list;
    }

    protected override void t(object value)
    {
        CheckedListBox list = (CheckedListBox)Editor;
        object[] values = y(value);
        for (int i = 0; i < list.Items.Count; i++)
        {
            list.SetItemChecked(i, values.Contains(list.Items[i]));
        }
    }

    protected override object u()
    {
        return ((CheckedListBox)Editor).CheckedItems.Cast<object>().ToArray();
    }
}

/// <summary>Several values typed one a line.</summary>
internal class bb : ay
{
    protected override Control k()
    {
        return new TextBox { Multiline = true, Height = 60, ScrollBars = ScrollBars.Vertical };
    }

    protected override void t(object value)
    {
        Editor.Text = string.Join(Environment.NewLine, y(value).Select(x));
    }

    protected override object u()
    {
        return Editor.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(w).ToArray();
    }
}

/// <summary>A string.</summary>
internal class bc : ay
{
}

/// <summary>An integer.</summary>
internal class bd : ay
{
}

/// <summary>A floating-point number.</summary>
internal class be : ay
{
}

/// <summary>A date and time.</summary>
internal class bf : ay
{
}

/// <summary>A yes/no value.</summary>
internal class bg : ay
{
    protected override Control k()
    {
        return new CheckBox();
    }

    protected override void t(object value)
    {
        ((CheckBox)Editor).Checked = value is bool && (bool)value;
    }

    protected override object u()
    {
        return ((CheckBox)Editor).Checked;
    }
}

/// <summary>A decimal number.</summary>
internal class bh : ay
{
}

/// <summary>A GUID.</summary>
internal class bi : ay
{
}
