/*
 * Holds the viewer's default English texts as get-only properties that return constants, grouped
 * by nested class. ParameterStrings resets its texts to the Parameters group and serializes only
 * the texts that differ from it.
 */
namespace C1.Win.FlexViewer.Localization
{
    /// <summary>
    /// The default texts of the viewer, in English.
    /// </summary>
    internal static class Strings
    {
        internal static class Misc
        {
            internal static string Export { get { return "Export"; } }
            /// <summary>
            /// Each text whose name ends in Fmt holds one composite-format placeholder, {0}, for a
            /// single argument.
            /// </summary>
            internal static string ExportingFmt { get { return "Exporting {0}..."; } }
            internal static string ExportedFmt { get { return "The document was saved to {0}."; } }
            internal static string ErrorFmt { get { return "Error: {0}"; } }
            internal static string ErrorMessageTitle { get { return "Error"; } }
            internal static string NoMatchesFound { get { return "No matches were found."; } }
            internal static string PageLoadingFmt { get { return "Loading page {0}..."; } }
            /// <summary>
            /// Here the format is the argument alone, so the result is just the argument's text.
            /// </summary>
            internal static string PrintJobNameFmt { get { return "{0}"; } }
            internal static string PrintingRequiresDirect2D11 { get { return "Printing requires Direct2D 1.1."; } }
            internal static string ReadyStatus { get { return "Ready"; } }
            internal static string RequiresWindows7PlatformUpdate { get { return "Direct2D 1.1 is not available. Install the Platform Update for Windows 7."; } }
            internal static string Searching { get { return "Searching..."; } }
            internal static string XpsExportRequiresDirect2D11 { get { return "Export to XPS requires Direct2D 1.1."; } }
        }

        internal static class Parameters
        {
            /// <summary>
            /// Changing this text also changes which ParametersHeader values count as default and
            /// are left unserialized.
            /// </summary>
            internal static string ParametersHeader { get { return "Parameters"; } }
            internal static string ApplyParameters { get { return "Apply"; } }
        }
    }
}
