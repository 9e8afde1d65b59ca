using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.FlexViewer.Localization;

namespace C1.Win.FlexViewer
{
    #region class CustomCursors

    /// <summary>
    /// Represents a set of cursors for use in the C1FlexViewer control.
    /// </summary>
    /// <remarks>
    /// <para>The CustomCursors class is used by the <see cref="C1FlexViewer.CustomCursors"/> property of the <see cref="C1FlexViewer"/> Windows Forms
    /// control. It is not intended for use outside this context. Most applications will have no need to use objects of
    /// this class directly. Note that the collection is filled with default cursors by default (<see cref="FlexViewerCursor"/>).</para>
    /// </remarks>
    [TypeConverter(typeof(UnsortedExpandableConverter))]
    public class CustomCursors
    {
        #region static members/ctor

        /// <summary>
        /// Loaded once per process from embedded resources and shared by every instance. These
        /// exact instances are the defaults that the ShouldSerialize methods look for.
        /// </summary>
        private static readonly Cursor s_HandHover;
        private static readonly Cursor s_HandGrab;
        private static readonly int cursorsCount;

        /// <summary>
        /// If a resource fails to load, the type initializer fails, and every later use of
        /// CustomCursors throws TypeInitializationException.
        /// </summary>
        static CustomCursors()
        {
            s_HandHover = new Cursor(ResourceLoader.LoadStream("Cursors.hand-hover.cur"));
            s_HandGrab = new Cursor(ResourceLoader.LoadStream("Cursors.hand-grab.cur"));

            // The count of enum names sizes the array. The indexer uses the enum's numeric value,
            // so FlexViewerCursor values must run from 0 with no gaps. A member with a larger
            // explicit value would index past the end.
            cursorsCount = Enum.GetNames(typeof(FlexViewerCursor)).Length;
        }

        #endregion  static members/ctor

        /// <summary>
        /// One slot per FlexViewerCursor value, indexed by that value.
        /// </summary>
        private Cursor[] cursors;

        internal CustomCursors()
        {
            // Any FlexViewerCursor member not assigned below stays null.
            cursors = new Cursor[cursorsCount];
            this[FlexViewerCursor.Default] = Cursors.Default;
            this[FlexViewerCursor.Hand] = Cursors.Hand;
            this[FlexViewerCursor.HandHover] = s_HandHover;
            this[FlexViewerCursor.HandGrab] = s_HandGrab;
            this[FlexViewerCursor.IBeam] = Cursors.IBeam;
            // A horizontal splitter is dragged up and down, so HSplit takes the north-south sizing
            // cursor and VSplit the west-east one.
            this[FlexViewerCursor.HSplit] = Cursors.SizeNS;
            this[FlexViewerCursor.VSplit] = Cursors.SizeWE;
        }

        /// <summary>
        /// No range check: an undefined enum value throws IndexOutOfRangeException. A null cursor
        /// is stored as given.
        /// </summary>
        internal Cursor this[FlexViewerCursor cursor]
        {
            get
            {
                return cursors[(int)cursor];
            }
            set
            {
                cursors[(int)cursor] = value;
            }
        }

        /// <summary>
        /// Gets or sets the hand hovering cursor.
        /// </summary>        
        [C1Description("CustomCursors.HandHover", "Gets or sets the hand hovering cursor.")]
        public Cursor HandHover
        {
            get
            {
                return this[FlexViewerCursor.HandHover];
            }
            set
            {
                this[FlexViewerCursor.HandHover] = value;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="CustomCursors.HandHover"/> property should be serialized.
        /// </summary>
        protected bool ShouldSerializeHandHover()
        {
            // Compared by reference, so a cursor loaded again from the same file still counts as
            // changed and is serialized. Only the shared instance counts as the default.
            return !ReferenceEquals(HandHover, s_HandHover);
        }
        /// <summary>
        /// Sets the <see cref="CustomCursors.HandHover"/> property to its default value.
        /// </summary>
        public void ResetHandHover()
        {
            // Restoring the shared instance makes ShouldSerializeHandHover return false again.
            HandHover = s_HandHover;
        }

        /// <summary>
        /// Gets or sets the hand grabbing cursor.
        /// </summary>        
        [C1Description("CustomCursors.HandGrab", "Gets or sets the hand grabbing cursor.")]
        public Cursor HandGrab
        {
            get
            {
                return this[FlexViewerCursor.HandGrab];
            }
            set
            {
                this[FlexViewerCursor.HandGrab] = value;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="CustomCursors.HandGrab"/> property should be serialized.
        /// </summary>
        protected bool ShouldSerializeHandGrab()
        {
            // The same reference rule as HandHover: only the shared s_HandGrab instance counts as
            // unchanged.
            return !ReferenceEquals(HandGrab, s_HandGrab);
        }
        /// <summary>
        /// Sets the <see cref="CustomCursors.HandGrab"/> property to its default value.
        /// </summary>
        public void ResetHandGrab()
        {
            // Restoring the shared instance makes ShouldSerializeHandGrab return false again.
            HandGrab = s_HandGrab;
        }
    }

    #endregion class CustomCursors

    #region class MiscStrings

    /// <summary>
    /// Contains various miscellaneous strings as sub-properties for <see cref="C1FlexViewer.MiscStrings"/> property.
    /// </summary>
    public class MiscStrings
    {
        /// <summary>
        /// Every field is set in the constructor, and setters map null to an empty string, so these
        /// are never null.
        /// </summary>
        string export;
        string exporting;
        string exported;
        string error;
        string errorCaption;
        string nomatch;
        string pageLoadingFmt;
        string printJobNameFmt;
        string d2d11;
        string readyStatus;
        string windows7;
        string searching;

        /// <summary>
        /// Every text starts as its Strings.Misc default, so a new instance has nothing to
        /// serialize. The defaults are copied here; later changes to Strings.Misc do not update the
        /// stored values.
        /// </summary>
        internal MiscStrings()
        {
            ResetExport();
            ResetExportingFmt();
            ResetExportedFmt();
            ResetErrorFmt();
            ResetErrorMessageTitle();
            ResetNoMatchesFound();
            ResetPageLoadingFmt();
            ResetPrintJobNameFmt();
            ResetPrintingRequiresDirect2D11();
            ResetReadyStatus();
            ResetRequiresWindows7PlatformUpdate();
            ResetSearching();
        }

        /// <summary>
        /// Gets or sets the text displayed in the "Export" window caption.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value representing the text displayed in the "Export" window caption.
        /// </value>
        [C1Description("MiscStrings.Export", "Gets or sets the text displayed in the Export window caption.")]
        public string Export
        {
            get
            {
                return export;
            }
            set
            {
                // Assigning null stores an empty string, so getters never return null. To restore
                // the default, call the Reset method rather than assigning null.
                export = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.Export"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializeExport()
        {
            // Strings compare by value, so text equal to the default counts as unchanged. The
            // comparison uses the current Strings.Misc value, so a stored copy of an older default
            // is serialized. The same rule holds for every text in this class.
            return (Export != Strings.Misc.Export);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.Export"/> property to its default value.
        /// </summary>  
        protected internal void ResetExport()
        {
            // Resets go through the property setter, so the null mapping applies here as well.
            Export = Strings.Misc.Export;
        }

        /// <summary>
        /// Gets or sets the format string used for a notification about exporting the document.
        /// </summary>
        /// <remarks>
        /// An argument of the string format is the name of the currently exported file.
        /// </remarks>
        /// <value>
        /// A <see cref="string"/> value representing the format string used for a notification about exporting the document.
        /// </value>
        [C1Description("MiscStrings.ExportingFmt", "Gets or sets the format string used for a notification about exporting the document.")]
        public string ExportingFmt
        {
            get
            {
                return exporting;
            }
            set
            {
                exporting = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.ExportingFmt"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializeExportingFmt()
        {
            return (ExportingFmt != Strings.Misc.ExportingFmt);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.ExportingFmt"/> property to its default value.
        /// </summary>  
        protected internal void ResetExportingFmt()
        {
            ExportingFmt = Strings.Misc.ExportingFmt;
        }

        /// <summary>
        /// Gets or sets the format string used for a notification about the document saved to a file.
        /// </summary>
        /// <remarks>
        /// An argument of the string format is the name of the newly created file.
        /// </remarks>
        /// <value>
        /// A <see cref="string"/> value representing the format string used for a notification about the document saved to a file.
        /// </value>
        [C1Description("MiscStrings.ExportedFmt", "The format string used for a notification about the document saved to a file.")]
        public string ExportedFmt
        {
            get
            {
                return exported;
            }
            set
            {
                exported = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.ExportedFmt"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializeExportedFmt()
        {
            return (ExportedFmt != Strings.Misc.ExportedFmt);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.ExportedFmt"/> property to its default value.
        /// </summary>  
        protected internal void ResetExportedFmt()
        {
            ExportedFmt = Strings.Misc.ExportedFmt;
        }

        /// <summary>
        /// Gets or sets the format string for showing errors in the StatusBar.
        /// </summary>
        /// <remarks>
        /// An input parameter for formatting is the exception's Message.
        /// </remarks>
        /// <value>
        /// A <see cref="string"/> value representing the format string for showing errors in the StatusBar.
        /// </value>
        [C1Description("MiscStrings.ErrorFmt", "Gets or sets the format string for showing errors in the StatusBar.")]
        public string ErrorFmt
        {
            get
            {
                return error;
            }
            set
            {
                error = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.ErrorFmt"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializeErrorFmt()
        {
            return (ErrorFmt != Strings.Misc.ErrorFmt);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.ErrorFmt"/> property to its default value.
        /// </summary>  
        protected internal void ResetErrorFmt()
        {
            ErrorFmt = Strings.Misc.ErrorFmt;
        }

        /// <summary>
        /// Gets or sets the caption of the "Error" message box.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> representing the caption of the Error message box.
        /// </value>
        [C1Description("MiscStrings.ErrorMessageTitle", "Gets or sets the caption of the Error message box.")]
        public string ErrorMessageTitle
        {
            get
            {
                return errorCaption;
            }
            set
            {
                errorCaption = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.ErrorMessageTitle"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializeErrorMessageTitle()
        {
            return (ErrorMessageTitle != Strings.Misc.ErrorMessageTitle);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.ErrorMessageTitle"/> property to its default value.
        /// </summary>  
        protected internal void ResetErrorMessageTitle()
        {
            ErrorMessageTitle = Strings.Misc.ErrorMessageTitle;
        }

        /// <summary>
        /// Gets or sets the text displayed when no matches are found during the text search.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> representing the text displayed when no matches are found during the text search.
        /// </value>
        [C1Description("MiscStrings.NoMatchesFound", "Gets or sets the text displayed when no matches are found during the text search.")]
        public string NoMatchesFound
        {
            get
            {
                return nomatch;
            }
            set
            {
                nomatch = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.NoMatchesFound"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializeNoMatchesFound()
        {
            return (NoMatchesFound != Strings.Misc.NoMatchesFound);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.NoMatchesFound"/> property to its default value.
        /// </summary>  
        protected internal void ResetNoMatchesFound()
        {
            NoMatchesFound = Strings.Misc.NoMatchesFound;
        }

        /// <summary>
        /// Gets or sets the format string for a text message showing on the page being loaded.
        /// </summary>
        /// <remarks>The message is an argument of the string format.</remarks>
        /// <value>
        /// A <see cref="string"/> representing the format for a text message showing on the page being loaded.
        /// </value>
        [C1Description("MiscStrings.PageLoadingFmt", "Gets or sets the format string for a text message showing on the page being loaded.")]
        public string PageLoadingFmt
        {
            get
            {
                return pageLoadingFmt;
            }
            set
            {
                // PageItem formats this with one argument, the 1-based page number, in the current
                // UI culture. A placeholder such as {1} makes string.Format throw FormatException
                // each time a loading page is drawn.
                pageLoadingFmt = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.PageLoadingFmt"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializePageLoadingFmt()
        {
            return (PageLoadingFmt != Strings.Misc.PageLoadingFmt);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.PageLoadingFmt"/> property to its default value.
        /// </summary>  
        protected internal void ResetPageLoadingFmt()
        {
            PageLoadingFmt = Strings.Misc.PageLoadingFmt;
        }

        /// <summary>
        /// Gets or sets the format string for the default print job name.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> representing the format for the default print job name.
        /// </value>
        [C1Description("MiscStrings.PrintJobNameFmt", "Gets or sets the format string for the default print job name.")]
        public string PrintJobNameFmt
        {
            get
            {
                return printJobNameFmt;
            }
            set
            {
                printJobNameFmt = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.PrintJobNameFmt"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializePrintJobNameFmt()
        {
            return (PrintJobNameFmt != Strings.Misc.PrintJobNameFmt);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.PrintJobNameFmt"/> property to its default value.
        /// </summary>  
        protected internal void ResetPrintJobNameFmt()
        {
            PrintJobNameFmt = Strings.Misc.PrintJobNameFmt;
        }

        /// <summary>
        /// Gets or sets the error message about not supporting printing on a machine without Direct D2D 1.1.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value with the error message about not supporting printing on a machine without Direct D2D 1.1.
        /// </value>
        [C1Description("MiscStrings.PrintingRequiresDirect2D11", "Gets or sets the error message about not supporting printing on a machine without Direct2D 1.1.")]
        public string PrintingRequiresDirect2D11
        {
            get
            {
                return d2d11;
            }
            set
            {
                d2d11 = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.PrintingRequiresDirect2D11"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializePrintingRequiresDirect2D11()
        {
            return (PrintingRequiresDirect2D11 != Strings.Misc.PrintingRequiresDirect2D11);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.PrintingRequiresDirect2D11"/> property to its default value.
        /// </summary>  
        protected internal void ResetPrintingRequiresDirect2D11()
        {
            PrintingRequiresDirect2D11 = Strings.Misc.PrintingRequiresDirect2D11;
        }

        /// <summary>
        /// Gets or sets the status text displayed in the StatusBar when all operations are completed successfully.
        /// </summary>      
        /// <value>
        /// A <see cref="string"/> value representing the status text displayed in the StatusBar when all operations are completed successfully.
        /// </value>
        [C1Description("MiscStrings.ReadyStatus", "Gets or sets the status text displayed in the StatusBar when all operations are completed successfully.")]
        public string ReadyStatus
        {
            get
            {
                return readyStatus;
            }
            set
            {
                readyStatus = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.ReadyStatus"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializeReadyStatus()
        {
            return (ReadyStatus != Strings.Misc.ReadyStatus);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.ReadyStatus"/> property to its default value.
        /// </summary>  
        protected internal void ResetReadyStatus()
        {
            ReadyStatus = Strings.Misc.ReadyStatus;
        }

        /// <summary>
        /// Gets or sets the error message text displayed if DirectD2D 1.1 is not available.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> representing the error message text displayed if DirectD2D 1.1 is not available.
        /// </value>
        [C1Description("MiscStrings.RequiresWindows7PlatformUpdate", "Gets or sets the error message text displayed if Direct2D 1.1 is not available.")]
        public string RequiresWindows7PlatformUpdate
        {
            get
            {
                return windows7;
            }
            set
            {
                windows7 = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.RequiresWindows7PlatformUpdate"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializeRequiresWindows7PlatformUpdate()
        {
            return (RequiresWindows7PlatformUpdate != Strings.Misc.RequiresWindows7PlatformUpdate);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.RequiresWindows7PlatformUpdate"/> property to its default value.
        /// </summary>  
        protected internal void ResetRequiresWindows7PlatformUpdate()
        {
            RequiresWindows7PlatformUpdate = Strings.Misc.RequiresWindows7PlatformUpdate;
        }

        /// <summary>
        /// Gets or sets the status text displayed in the StatusBar while searching in the document.
        /// </summary>      
        /// <value>
        /// A <see cref="string"/> value representing the status text displayed in the StatusBar while searching in the document.
        /// </value>
        [C1Description("MiscStrings.Searching", "Gets or sets the status text displayed in the StatusBar while searching in the document.")]
        public string Searching
        {
            get
            {
                return searching;
            }
            set
            {
                searching = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="MiscStrings.Searching"/> property should be serialized.
        /// </summary>        
        protected internal bool ShouldSerializeSearching()
        {
            return (Searching != Strings.Misc.Searching);
        }
        /// <summary>
        /// Sets the <see cref="MiscStrings.Searching"/> property to its default value.
        /// </summary>  
        protected internal void ResetSearching()
        {
            Searching = Strings.Misc.Searching;
        }
    }

    #endregion  class MiscStrings
}
