using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Document;
using C1.Win.C1InputPanel;
using C1.Win.FlexViewer;

#region class ParameterCell

/// <summary>
/// One parameter's input in the parameters panel: a caption, an editor and an error text. The
/// base edits one value as text, converted by the parameter's data type; the subclasses are the
/// kinds that <c>InitializeParams</c> picks.
/// </summary>
internal abstract class ParameterCell
{
    /// <summary>The parameter.</summary>
    internal Parameter parameter;
    /// <summary>The pane.</summary>
    internal C1FlexViewerPane pane;
    /// <summary>The index of this cell in the pane's list.</summary>
    internal int index;
    /// <summary>This is the last cell.</summary>
    internal bool isLast;
    /// <summary>The input does not convert to the parameter's type.</summary>
    internal bool bindError;

    string error;
    InputLabel caption;
    InputControlHost host;
    InputLabel errorText;

    protected Control Editor { get { return host.Control; } }

    /// <summary>
    /// Creates the editor.
    /// </summary>
    protected virtual Control CreateEditor()
    {
        return new TextBox();
    }

    /// <summary>
    /// Shows a value in the editor.
    /// </summary>
    protected virtual void ShowInEditor(object value)
    {
        Editor.Text = FormatValue(value);
    }

    /// <summary>
    /// Reads the editor's value; throws FormatException or OverflowException when it does not
    /// convert.
    /// </summary>
    protected virtual object ReadEditor()
    {
        return ParseValue(Editor.Text);
    }

    /// <summary>
    /// Adds the caption, the editor and the error text.
    /// </summary>
    internal void AddTo(InputComponentCollection items)
    {
        caption = new InputLabel { Text = parameter.Prompt ?? parameter.Name };
        host = new InputControlHost(CreateEditor());
        errorText = new InputLabel { Visible = false };
        items.Add(caption);
        items.Add(host);
        items.Add(errorText);
    }

    /// <summary>
    /// Shows the parameter's value, unless the input does not convert, and the error text.
    /// </summary>
    internal void ShowValue()
    {
        if (!bindError)
        {
            ShowInEditor(parameter.Value);
        }
        errorText.Text = error;
        errorText.ForeColor = pane.ParamErrorForeColor;
        errorText.Visible = !string.IsNullOrEmpty(error);
    }

    /// <summary>
    /// Converts the input into the parameter's value and shows the result. False, with
    /// <see cref="bindError"/> set and the conversion's message shown as the error, when it does not
    /// convert.
    /// </summary>
    internal bool ApplyInput()
    {
        error = null;
        try
        {
            parameter.Value = ReadEditor();
            bindError = false;
        }
        catch (Exception ex) when (ex is FormatException || ex is OverflowException)
        {
            bindError = true;
            error = ex.Message;
        }
        ShowValue();
        return !bindError;
    }

    internal void Focus()
    {
        host.Focus();
    }

    /// <summary>
    /// Sets the error text, shown by the next <see cref="ShowValue"/>.
    /// </summary>
    internal void SetError(string message)
    {
        error = message;
    }

    internal void SetWidth(int width)
    {
        caption.Width = width;
        host.Width = width;
        errorText.Width = width;
    }

    /// <summary>
    /// Converts a text to the parameter's data type in the current culture; an empty text is no
    /// value.
    /// </summary>
    protected object ParseValue(string text)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        if (text.Length == 0)
        {
            return null;
        }
        switch (parameter.DataType)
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

    protected static string FormatValue(object value)
    {
        return Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// The values of a multi-value parameter.
    /// </summary>
    protected static object[] GetValues(object value)
    {
        return value as object[] ?? new object[0];
    }
}

#endregion class ParameterCell

/// <summary>One value chosen from the allowed values.</summary>
internal class ListParameterCell : ParameterCell
{
    protected override Control CreateEditor()
    {
        ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        combo.Items.AddRange(parameter.AllowedValues.ToArray());
        return combo;
    }

    protected override void ShowInEditor(object value)
    {
        ((ComboBox)Editor).SelectedItem = value;
    }

    protected override object ReadEditor()
    {
        return ((ComboBox)Editor).SelectedItem;
    }
}

/// <summary>Several values checked among the allowed values.</summary>
internal class CheckedListParameterCell : ParameterCell
{
    protected override Control CreateEditor()
    {
        CheckedListBox list = new CheckedListBox { CheckOnClick = true, Height = 80 };
        list.Items.AddRange(parameter.AllowedValues.ToArray());
        return list;
    }

    protected override void ShowInEditor(object value)
    {
        CheckedListBox list = (CheckedListBox)Editor;
        object[] values = GetValues(value);
        for (int i = 0; i < list.Items.Count; i++)
        {
            list.SetItemChecked(i, values.Contains(list.Items[i]));
        }
    }

    protected override object ReadEditor()
    {
        return ((CheckedListBox)Editor).CheckedItems.Cast<object>().ToArray();
    }
}

/// <summary>Several values typed one a line.</summary>
internal class MultiValueParameterCell : ParameterCell
{
    protected override Control CreateEditor()
    {
        return new TextBox { Multiline = true, Height = 60, ScrollBars = ScrollBars.Vertical };
    }

    protected override void ShowInEditor(object value)
    {
        Editor.Text = string.Join(Environment.NewLine, GetValues(value).Select(FormatValue));
    }

    protected override object ReadEditor()
    {
        return Editor.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(ParseValue).ToArray();
    }
}

/// <summary>A string.</summary>
internal class StringParameterCell : ParameterCell
{
}

/// <summary>An integer.</summary>
internal class IntParameterCell : ParameterCell
{
}

/// <summary>A floating-point number.</summary>
internal class FloatParameterCell : ParameterCell
{
}

/// <summary>A date and time.</summary>
internal class DateTimeParameterCell : ParameterCell
{
}

/// <summary>A yes/no value.</summary>
internal class BoolParameterCell : ParameterCell
{
    protected override Control CreateEditor()
    {
        return new CheckBox();
    }

    protected override void ShowInEditor(object value)
    {
        ((CheckBox)Editor).Checked = value is bool && (bool)value;
    }

    protected override object ReadEditor()
    {
        return ((CheckBox)Editor).Checked;
    }
}

/// <summary>A decimal number.</summary>
internal class DecimalParameterCell : ParameterCell
{
}

/// <summary>A GUID.</summary>
internal class GuidParameterCell : ParameterCell
{
}
