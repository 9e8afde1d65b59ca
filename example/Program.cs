using System;
using System.Linq;
using System.Windows.Forms;
using C1.Document;
using C1.Win.FlexViewer;

/// <summary>
/// The host of a <see cref="C1FlexViewerPane"/>: a window showing a stand-in document with
/// parameters and a link.
/// </summary>
static class Program
{
    [STAThread]
    static void Main()
    {
        C1DocumentSource source = new C1DocumentSource
        {
            DocumentName = "Sales report",
            Text = "{Title} for {Customer}\nRegion: {Region}, year {Year}\nProducts: {Products}\nThe summary is on page 3 #3\n"
                + string.Join("\n", Enumerable.Range(1, 96).Select(i => "Sales line " + i + " for {Customer} in {Region}"))
                + "\nSummary: {Year}, {Region}, {Products}",
        };
        source.Parameters.Add(new Parameter { Name = "Title", DataType = ParameterType.String, Value = "Sales report", Hidden = true });
        source.Parameters.Add(new Parameter { Name = "Customer", Prompt = "Customer", DataType = ParameterType.String, Value = "Northwind" });
        source.Parameters.Add(new Parameter { Name = "Region", Prompt = "Region", DataType = ParameterType.String, Value = "North", AllowedValues = new object[] { "North", "South", "East", "West" } });
        source.Parameters.Add(new Parameter { Name = "Year", Prompt = "Year", DataType = ParameterType.Int, Value = 2026 });
        source.Parameters.Add(new Parameter { Name = "Products", Prompt = "Products (one a line)", DataType = ParameterType.String, MultiValue = true, Value = new object[] { "Tea", "Coffee" } });

        Form form = new Form { Text = "Viewer", Width = 1100, Height = 800 };
        form.Controls.Add(new C1FlexViewerPane { Dock = DockStyle.Fill, DocumentSource = source });
        Application.Run(form);
    }
}
