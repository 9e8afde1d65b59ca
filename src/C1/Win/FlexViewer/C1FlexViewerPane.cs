/*
 * Adds parameter input, printing, XPS export and theme handling to the viewer pane. Parameter
 * cells are built from the document source's visible parameters, then bound and validated, and the
 * apply button regenerates the document. Printing shows a print dialog, turns the chosen page
 * range into print options and hands them to a metafile or DirectX print manager. XPS export
 * prepares a Direct2D print control against a package target, records each page into a command
 * list and then commits the package, so PreparePrintControl must succeed before pages are added
 * and ClosePrintControl must follow it. Theme changes either apply theme colors or reset every
 * themed property to its default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Document;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DXGI;
using C1.Util.DX.Storage;
using C1.Util.Win;
using C1.Win.C1Document;
using C1.Win.C1Themes.Shared;
using C1.Win.DxToolkit;
using C1.Win.FlexViewer.Localization;

namespace C1.Win.FlexViewer
{
	/// <summary>
	/// Represents a control showing the preview of the associated <see cref="C1.Document.C1DocumentSource"/>.
	/// </summary>
    public partial class C1FlexViewerPane : DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, IC1ThemeControl
    {
        #region Param

        /// <summary>
        /// Keeps every parameter input as wide as the scroll area of the parameter panel, less the
        /// group indent on both sides. The width is only pushed to the cells and the apply button
        /// when it has changed.
        /// </summary>
        void UpdateParamInputWidth(object sender, EventArgs e)
        {
            // Converts the pixel width to unscaled units and rounds to the nearest integer. For
            // example, 301 px at a scale factor of 1.5 gives 200.67 + 0.5, which truncates to 200.
            int width = (int)(paramsPanel.GetScrollPanelWidth() / ScreenScale.Factor + 0.5f); 
            // The indent is subtracted once for each side. A GroupIndent of 10 turns 200 into 180.
            width -= paramsPanel.GroupIndent * 2; 
            if (paramInputWidth != width)
            {
                paramInputWidth = width;
                foreach (ParameterCell cell in paramCells)
                {
                    cell.SetWidth(width);
                }

                this.applyButton.Width = width;
            }
        }

        void RemoveInputs()
        {
            // Resetting the cached width to 0 means the next UpdateParamInputWidth call sees a
            // change and sizes the newly created cells, even when the panel width itself is the
            // same.
            this.paramInputWidth = 0;
            this.paramCells.Clear();
            paramsPanel.Items.Clear(true);
            // The header and the button belong to the cleared panel items, so their references are
            // dropped here and rebuilt by InitializeParams.
            this.paramsHeader = null;
            this.applyButton = null;
        }

        /// <summary>
        /// Rebuilds the panel from scratch in this order: header, one cell per visible parameter,
        /// then the apply button. Old inputs are always removed first, so calling this again does
        /// not duplicate cells.
        /// </summary>
        void InitializeParams()
        {
            this.RemoveInputs();

            C1.Win.C1InputPanel.InputComponentCollection inputs = paramsPanel.Items;

            this.paramsHeader = new C1.Win.C1InputPanel.InputGroupHeader();
            this.paramsHeader.BackColor = this.ParamHeaderBackColor;
            this.paramsHeader.ForeColor = this.ParamHeaderForeColor;
            this.paramsHeader.Padding = new Padding(0, 0, 0, 4);
            this.paramsHeader.Text = this.ParameterStrings.ParametersHeader;
            inputs.Add(this.paramsHeader);


            foreach (Parameter parameter in documentSource.Parameters)
            {
                // Hidden parameters get no cell. They are still part of the document source, so
                // ValidateParameters may report errors for them that no cell can show.
                if (parameter.Hidden)
                {
                    continue;
                }

                ParameterCell cell = null;
                // The cell kind is chosen by multi-value first, then by whether a list of allowed
                // values exists, and only then by data type. For example, a single-value Int
                // parameter with allowed values gets a ListParameterCell, not an IntParameterCell.
                if (parameter.MultiValue)
                {
                    if (parameter.AllowedValues != null)
                    {
                        cell = new CheckedListParameterCell();
                    }
                    else
                    {
                        cell = new MultiValueParameterCell();
                    }
                }
                else
                {
                    if (parameter.AllowedValues != null)
                    {
                        cell = new ListParameterCell();
                    }
                    else
                    {
                        // A data type not listed in this switch leaves cell null, and such a
                        // parameter is skipped without an input.
                        switch (parameter.DataType)
                        {
                            case ParameterType.String:
                                cell = new StringParameterCell();
                                break;
                            case ParameterType.Int:
                                cell = new IntParameterCell();
                                break;
                            case ParameterType.Float:
                                cell = new FloatParameterCell();
                                break;
                            case ParameterType.DateTime:
                                cell = new DateTimeParameterCell();
                                break;
                            case ParameterType.Bool:
                                cell = new BoolParameterCell();
                                break;
                            case ParameterType.Decimal:
                                cell = new DecimalParameterCell();
                                break;
                            case ParameterType.Guid:
                                cell = new GuidParameterCell();
                                break;
                        }
                    }
                }

                if (cell != null)
                {
                    cell.parameter = parameter;
                    cell.pane = this;
                    // The index is the cell's position in paramCells. CheckParamsError compares
                    // indexes to find the cell it was called for.
                    cell.index = this.paramCells.Count;
                    this.paramCells.Add(cell);
                    // The cell is added to paramCells before it is added to the panel and shows
                    // its value, so paramCells order matches the panel order.
                    cell.AddTo(inputs);
                    cell.ShowValue();
                }
            }

            if (this.paramCells.Count > 0)
            {
                // Only the last created cell is marked, so skipped hidden or unsupported
                // parameters never receive the flag.
                this.paramCells[this.paramCells.Count - 1].isLast = true;
            }


            this.applyButton = new C1.Win.C1InputPanel.InputButton();
            this.applyButton.Text = this.ParameterStrings.ApplyParameters;
            this.applyButton.Padding = new Padding(0, 4, 0, 8);
            // Clicking apply runs the same checks as ShowParameters: it binds the inputs,
            // validates them and regenerates the document only when no error remains.
            this.applyButton.Click += (sender, e) =>
            {
                this.ShowParameters();
            };
            inputs.Add(this.applyButton);
        }

        /// <summary>
        /// With a null item every cell is checked and the first cell with an error gets focus; with
        /// an item only that cell is updated. Returns true when no binding or validation error
        /// remains. An exception re-enables the panel and counts as an error.
        /// </summary>
        internal bool CheckParamsError(ParameterCell item)
        {
            // ret records whether every cell accepted its input, and bindErr records whether any
            // error was found. Only bindErr decides the return value.
            bool ret = true;
            bool bindErr = false;

            try
            {
                if (item != null)
                {
                    // For a single item its own binding error is taken as is. ApplyInput is not
                    // called here, so ret stays true and validation still runs.
                    bindErr = item.bindError;
                }
                else
                {
                    foreach (ParameterCell r in this.paramCells)
                    {
                        if (!r.ApplyInput())
                        {
                            ret = false;
                        }

                        // The first cell with a binding error takes focus. Later cells with errors
                        // are still applied but leave the focus where it is.
                        if (r.bindError && !bindErr)
                        {
                            bindErr = true;
                            r.Focus();
                        }
                    }
                }

                // Document-level validation only runs when every input was applied. A failed
                // ApplyInput without bindError skips validation, yet the method still returns true
                // in that case.
                if (ret)
                {
                    C1.Win.C1InputPanel.C1InputPanel ctrl = this.paramsPanel;
                    C1.Win.C1InputPanel.InputComponent focused = ctrl.FocusedComponent;
                    // The panel is disabled while the document source validates, and the focused
                    // component is remembered so focus can go back to it after the panel is
                    // enabled again.
                    ctrl.Enabled = false;
                   
                    IList<ParameterValidationError> errs = this.documentSource.ValidateParameters();

                    ctrl.Enabled = true;

                    if (focused != null)
                    {
                        focused.Focus();
                    }

                    if (errs != null && errs.Count > 0)
                    {
                        foreach (ParameterValidationError err in errs)
                        {
                            ParameterCell cell = null;
                            foreach (ParameterCell param in this.paramCells)
                            {
                                // Errors are matched to cells by Parameter reference. An error for
                                // a hidden or unsupported parameter finds no cell and is not
                                // shown, but it still makes the result false further down.
                                if (param.parameter == err.Parameter)
                                {
                                    cell = param;
                                    break;
                                }
                            }

                            if (cell != null)
                            {
                                if (item == null)
                                {
                                    // A cell that already has a binding error keeps that message
                                    // instead of the validation message.
                                    if (!cell.bindError)
                                    {
                                        cell.SetError(err.ErrorMessage);
                                    }

                                    if (!bindErr)
                                    {
                                        bindErr = true;
                                        cell.Focus();
                                    }
                                }
                                else if (cell.index == item.index)
                                {
                                    // For a single item, at most its own matching error is
                                    // applied, and the inner match loop stops there. Errors for
                                    // other cells are left untouched.
                                    if (cell.bindError)
                                    {
                                        break;
                                    }
                                    cell.SetError(err.ErrorMessage);
                                    break;
                                }
                            }
                        }

                        // Any validation error makes the result false, whether or not it could be
                        // shown on a cell.
                        bindErr = true;
                    }

                    // Every cell refreshes its displayed value inside one BeginUpdate/EndUpdate
                    // pair, so the panel is updated once rather than once per cell.
                    ctrl.BeginUpdate();
                    foreach (ParameterCell r in this.paramCells)
                    {
                        r.ShowValue();
                    }
                    ctrl.EndUpdate();
                }
            }
            catch
            {
                // The panel may have been disabled when the exception was thrown, so it is enabled
                // again here.
                this.paramsPanel.Enabled = true;
                bindErr = true;
            }

            return !bindErr;
        }

        void ShowParameters()
        {
            // Nothing happens while the source is busy. The document is only regenerated when all
            // checks in CheckParamsError pass, and focus then moves back to the pane.
            if (!documentSource.IsBusy && this.CheckParamsError(null))
            {
                GenerateDocument();
                Focus();
            }
        }
        #endregion Param

        #region Print
        /// <summary>
        /// Gets or sets the name of the document to print. This name appears, for example, in a print status dialog box and in printer queues.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PrintJobName
        {
            get
            {
                return printJobName;
            }
            set
            {
                printJobName = value;
            }
        }


        /// <summary>
        /// Gets or sets the page settings used for printing the document.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PageSettings PageSettings
        {
            get
            {
                // Before a document exists, the printer's defaults are returned unchanged.
                if (!documentGenerated)
                {
                    return printerSettings.DefaultPageSettings;
                }

                C1.Win.C1Document.C1PageSettings settings = documentSource.PageSettings as C1.Win.C1Document.C1PageSettings;
                if (settings != null)
                {
                    // The document's own page settings are converted against the current printer
                    // settings. A custom paper size is then mapped to a matching paper size the
                    // printer reports, when there is one.
                    PageSettings settings2 = settings.ToPageSettings(printerSettings);

                    if (settings2.PaperSize.Kind == PaperKind.Custom)
                    {
                        PaperSize paperSize = settings2.PaperSize;
                        Size customSizeRaw = new Size(paperSize.Width, paperSize.Height);
                        bool sizeFound = false;

                        foreach (PaperSize defPaperSize in printerSettings.PaperSizes)
                        {
                            if (Utils.SamePaperSizes(new Size(defPaperSize.Width, defPaperSize.Height), customSizeRaw))
                            {
                                settings2.PaperSize = defPaperSize;
                                sizeFound = true;
                                break;
                            }
                        }

                        if (!sizeFound)
                        {
                            double customSizeWidth = settings.Width.Value;
                            double customSizeHeight = settings.Height.Value;
                            bool settingsLandscape = settings.Landscape;
                            // The landscape flag is checked against the document's width and
                            // height. If the flag is set while width < height, or clear while
                            // width > height, the flag is flipped and the paper dimensions are
                            // swapped. For example, a 5 x 8 page flagged landscape ends up as
                            // portrait with its width and height exchanged.
                            bool isLandscapeSettings = (settingsLandscape && customSizeWidth < customSizeHeight) || (!settingsLandscape && customSizeWidth > customSizeHeight);
                            if (isLandscapeSettings)
                            {
                                settings2.Landscape = !settingsLandscape;
                                int temp = settings2.PaperSize.Width;
                                settings2.PaperSize.Width = settings2.PaperSize.Height; // To make PaperSize valid - we swap values or PaperSize Width and PaperSize Height
                                settings2.PaperSize.Height = temp;
                            }
                        }
                    }
                    return settings2;
                }
                else
                {
                    return printerSettings.DefaultPageSettings;
                }
            }
            set
            {
                // Assignments made while there are no pages, or while the control is busy, are
                // ignored without any notice.
                if (HasPages && !busy)
                {
                    C1.Document.C1PageSettings settings = documentSource.PageSettings;
                    // Only the WinForms page settings type can copy from a PageSettings. Any other
                    // type is reassigned unchanged, and the document is still regenerated.
                    if (settings as C1.Win.C1Document.C1PageSettings != null)
                    {
                        ((C1.Win.C1Document.C1PageSettings)settings).AssignFrom(value);
                    }
                    documentSource.PageSettings = settings;
                    OnPropertyChanged("PageSettings");
                    GenerateDocument();
                }
            }
        }

        /// <summary>
		/// Displays the page setup dialog box which enables the user to specify the page settings for printing.
		/// </summary>
		public bool PageSetup()
        {
            // Page setup is only offered for a generated, paginated document that is not busy.
            // Otherwise false is returned without showing a dialog.
            if (!documentGenerated || !Paginated || busy)
            {
                return false;
            }

            using (var pd = PrintDialogs.CreatePrintDocument(PageSettings, printerSettings))
            {
                using (var dlg = new PageSetupDialog())
                {
                    dlg.Document = pd;
                    bool ok = (PrintDialogs.ShowDialog(dlg, FindForm()) == DialogResult.OK);
                    if (ok)
                    {
                        // Accepting the dialog goes through the PageSettings setter, so the
                        // document is regenerated with the new page settings.
                        PageSettings = pd.DefaultPageSettings;
                    }

                    return ok;
                }
            }
        }

        /// <summary>
        /// Displays the print dialog box showing all printers installed on the user system, starting the printing of the document.
        /// </summary>
        public bool Print()
        {
            if (!documentGenerated || !Paginated || busy)
            {
                return false;
            }

            PrinterSettings settings = printerSettings;
            // The printer settings are reset to all pages of the current document before the
            // dialog opens, so a range left over from an earlier print is not offered again.
            settings.MinimumPage = 1;
            settings.MaximumPage = pageCount;
            settings.FromPage = settings.MinimumPage;
            settings.ToPage = settings.MaximumPage;
            settings.PrintRange = PrintRange.AllPages;
            // outputPageIndex starts as the 1-based current page, so choosing the current-page
            // option in the dialog prints just that page.
            int outputPageIndex = currentPageIndex + 1;
            int outputPageIndex2 = outputPageIndex;

            using (var pd = new PrintDocument())
            {
                pd.PrinterSettings = settings;
                pd.DefaultPageSettings = PageSettings;

                using (PrintDialog pdlg = new PrintDialog())
                {
                    pdlg.AllowSomePages = true;
                    pdlg.AllowPrintToFile = false;
                    pdlg.AllowCurrentPage = true;
                    // The extended dialog is used on every system except Windows 11.
                    pdlg.UseEXDialog = !Win32.IsWin11();
                    pdlg.Document = pd;
                    if (pdlg.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }

                    settings = pd.PrinterSettings;
                }
            }

            // The chosen range is clamped to the document. With 10 pages, a request for 3–20
            // prints 3–10, while 12–20 becomes 12 to 10 and returns false without printing.
            PrintRange printRange = settings.PrintRange;
            if (printRange == PrintRange.AllPages)
            {
                outputPageIndex = 1;
                outputPageIndex2 = pageCount;
            }
            else if (printRange != PrintRange.CurrentPage)
            {
                outputPageIndex = settings.FromPage;
                outputPageIndex2 = settings.ToPage;
            }

            if (outputPageIndex < 1)
            {
                outputPageIndex = 1;
            }
            if (outputPageIndex2 > pageCount)
            {
                outputPageIndex2 = pageCount;
            }
            if (outputPageIndex > outputPageIndex2)
            {
                return false;
            }

            // Scaling, turn-over, dialog and image settings come from the source's default print
            // options. The range, the job name and the printer settings come from this dialog.
            C1.Win.C1Document.C1PrintOptions options = new C1.Win.C1Document.C1PrintOptions
            {
                OutputRange = new OutputRange(outputPageIndex, outputPageIndex2),
                PrintJobName = GetPrintJobName(),

                IsTurnOver = documentSource.DefaultPrintOptions.IsTurnOver,
                PageScaling = documentSource.DefaultPrintOptions.PageScaling,
                OmitPrintDialog = documentSource.DefaultPrintOptions.OmitPrintDialog,
                ImagesScaleFactor = documentSource.DefaultPrintOptions.ImagesScaleFactor,

                PrinterSettings = settings,
                PageSettings = documentSource.PageSettings,
            };

            C1PrintManager printManager;

            // SsrsMode selects the metafile print manager; every other document prints through the
            // DirectX print manager.
            if (SsrsMode)
            {
                printManager = new C1MetafilePrintManager
                {
                    DocumentSource = documentSource,
                    Options = options,
                };
            }
            else
            {
                printManager = new C1DXPrintManager
                {
                    DocumentSource = documentSource,
                    Options = options,
                };
            }

            bool ret = true;
            // printing stays true for the duration of the print call. A print failure is reported
            // through OnOperationError and returned as false rather than thrown.
            printing = true;
            try 
            {
                printManager.Print();
            }
            catch(Exception ex)
            {
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Print));
                ret = false;
            }
            printing = false;

            return ret;
        }

        string GetPrintJobName()
        {
            // An explicit PrintJobName is used as is. Otherwise the document name is used, or a
            // fixed name when that is empty, and the result is formatted with PrintJobNameFmt.
            string name = printJobName;

            if (string.IsNullOrEmpty(name))
            {
                name = documentSource.DocumentName;
                if (string.IsNullOrEmpty(name))
                {
                    name = "C1FlexViewer";
                }
                name = string.Format(MiscStrings.PrintJobNameFmt, name);
            }

            return name;
        }

        /// <summary>
        /// Exports the document to the file in XPS format specified in path.
        /// </summary>
        /// <param name="filePath">
        /// The path.
        /// </param>
        /// <returns>
        /// true for success; false otherwise.
        /// </returns>
        public bool ExportToXps(string filePath)
        {
            // FileMode.Create overwrites an existing file. The stream is disposed whether or not
            // the export succeeds.
            FileStream stream = new FileStream(filePath, FileMode.Create);
            stream.Seek(0, SeekOrigin.Begin);
            bool result = false;

            try
            {
                // Only the Unknown result counts as failure; both the Xps and OpenXps results
                // count as success.
                result = ExportToXps(stream) != FlexViewerXpsType.Unknown;
            }
            finally
            {
                stream.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Exports the document to the stream in XPS format.
        /// </summary>
        /// <param name="stream">An output stream.</param>
        /// <returns>The <see cref="FlexViewerXpsType"/> enumeration indicating the format of the output file.</returns>
        public FlexViewerXpsType ExportToXps(Stream stream)
        {
            // Export needs a generated, paginated document that is not busy and not in SsrsMode.
            // Otherwise Unknown is returned and the stream is not written.
            if (!documentGenerated || !Paginated || busy || SsrsMode)
            {
                return FlexViewerXpsType.Unknown;
            }

            IDxControl dxControl = this;
            {
                // Without Direct2D 1.1 the user gets a message box, unless the control is already
                // disposed, and the export is abandoned.
                if (!direct2D11Available)
                {
                    if (!IsDisposed)
                    {
                        MessageBox.Show(Strings.Misc.XpsExportRequiresDirect2D11, MiscStrings.ErrorMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    return FlexViewerXpsType.Unknown;
                }

                // Lost device resources are discarded first so that CreateDeviceResources below
                // rebuilds renderingGraphics on the current device.
                if (dxControl.DeviceLost)
                {
                    DiscardDeviceResources();
                }

                if (renderingGraphics == null)
                {
                    CreateDeviceResources();
                }
            }

            // The caller's stream is wrapped in a COM stream. PreparePrintControl passes this
            // wrapper to the package target, so the XPS output is written into the caller's
            // stream.
            outputStreamProxy = new ComStreamProxy(stream);

            DeviceContext dc = null;
            CommandList commandList = null;
            bool drawOk = false;
            try
            {
                if (PreparePrintControl(dxControl, true))
                {
                    dc = DeviceContext.Create(dxControl.Device, DeviceContextOptions.None);
                    // Each page is recorded into its own command list and then added to the print
                    // control at the paper size computed by PreparePrintControl.
                    for (int i = 0; i < pageCount; i++)
                    {
                        commandList = CommandList.Create(dc);
                        dc.SetTarget(commandList);
                        dc.BeginDraw();

                        DrawPrintPage(dc, i);

                        drawOk = false;
                        // A failed EndDraw marks the device as lost and stops the page loop, and
                        // drawOk stays false so the package is not committed.
                        if (dc.EndDraw(true))
                        {
                            commandList.Close();
                            printControl.AddPage(commandList, new Size2F(paperWidth, paperHeight));
                            drawOk = true;
                        }
                        DXUtil.Dispose(ref commandList);
                        if (!drawOk)
                        {
                            dxControl.DeviceLost = true;
                            break;
                        }
                    }
                    DXUtil.Dispose(ref dc);

                    // With drawOk true, ClosePrintControl commits the package. It also sets
                    // printControl to null, so the finally block below does not close it a second
                    // time.
                    ClosePrintControl(ref drawOk);
                }
            }
            finally
            {
                // When drawing throws, the page, the context and the print control are released
                // without committing the package.
                DXUtil.Dispose(ref commandList);
                DXUtil.Dispose(ref dc);
                if (printControl != null)
                {
                    drawOk = false;
                    ClosePrintControl(ref drawOk);
                }
                DXUtil.Dispose(ref outputStreamProxy);
            }

            // xpsType is only meaningful when every page was drawn and the package was committed.
            return drawOk ? xpsType : FlexViewerXpsType.Unknown;
        }

        /// <summary>
        /// Prints through the metafile print manager after a print dialog. The options carry only
        /// the job name and the printer settings, so no output range is set here.
        /// </summary>
        bool PrintWithMetafile()
        {
            PrinterSettings settings = printerSettings;
            settings.MinimumPage = 1;
            settings.MaximumPage = pageCount;
            settings.FromPage = settings.MinimumPage;
            settings.ToPage = settings.MaximumPage;
            settings.PrintRange = PrintRange.AllPages;

            using (var pd = new PrintDocument())
            {
                pd.PrinterSettings = settings;
                pd.DefaultPageSettings = PageSettings;
                using (PrintDialog pdlg = new PrintDialog())
                {
                    pdlg.AllowSomePages = true;
                    pdlg.AllowPrintToFile = false;
                    pdlg.UseEXDialog = true;
                    pdlg.Document = pd;
                    if (pdlg.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                }
            }

            C1.Win.C1Document.C1PrintOptions options = new C1.Win.C1Document.C1PrintOptions
            {
                PrintJobName = GetPrintJobName(),
                PrinterSettings = settings
            };
            C1MetafilePrintManager pm = new C1MetafilePrintManager
            {
                DocumentSource = documentSource,
                Options = options
            };

            bool ret = true;
            try
            {
                pm.Print();
            }
            catch (Exception ex)
            {
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Print));
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Builds everything needed to draw pages into a print job. It picks the printer settings,
        /// fits the paper size and orientation, turns the DEVMODE into a print ticket, creates the
        /// package target and finally the print control. With prepareXps it prints to an XPS
        /// printer without a dialog; otherwise the user picks the printer in a dialog. It returns
        /// false when the dialog is cancelled or the target or control cannot be created.
        /// </summary>
        bool PreparePrintControl(IDxControl dxControl, bool prepareXps)
        {
            PrinterSettings settings = printerSettings;
            PageSettings pageSettings;

            if (prepareXps)
            {
                string printerName = "Microsoft XPS Document Writer";
                PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;
                bool findPrinter = false;

                for (int i = 0; i < printers.Count; i++)
                {
                    if (printers[i] == printerName)
                    {
                        findPrinter = true;
                        break;
                    }
                }

                // If the preferred printer name is not installed, printers with XPS in their name
                // (ignoring case) are scanned. A matching name that contains the vendor prefix of
                // the preferred name is kept once it is chosen; otherwise the last XPS match wins.
                // With no match at all, the preferred name stays in place.
                if (!findPrinter)
                {
                    for (int i = 0; i < printers.Count; i++)
                    {
                        if (printers[i].ToUpper().Contains("XPS"))
                        {
                            if (!findPrinter || !printerName.Contains("Microsoft"))
                            {
                                printerName = printers[i];
                            }

                            findPrinter = true;
                        }
                    }
                }

                settings.PrinterName = printerName;
                pageSettings = PageSettings;
            }
            else
            {
                settings.MinimumPage = 1;
                settings.MaximumPage = pageCount;
                settings.FromPage = settings.MinimumPage;
                settings.ToPage = settings.MaximumPage;
                settings.PrintRange = PrintRange.AllPages;

                // pageSettings is only assigned once the dialog is accepted. A cancelled dialog
                // returns before it is used.
                pageSettings = null;
                using (var pd = new PrintDocument())
                {
                    pd.PrinterSettings = settings;
                    pd.DefaultPageSettings = PageSettings;
                    using (PrintDialog pdlg = new PrintDialog())
                    {
                        pdlg.AllowSomePages = true;
                        pdlg.AllowPrintToFile = false;
                        pdlg.AllowCurrentPage = true;
                        pdlg.UseEXDialog = true;
                        pdlg.Document = pd;
                        if (pdlg.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }

                        settings = pd.PrinterSettings;
                        pageSettings = pd.DefaultPageSettings;
                    }
                }
            }

            IntPtr hDevMode = settings.GetHdevmode();
            PaperSize paperSize = pageSettings.PaperSize;
            // A custom paper size that matches one of the printer's sizes is replaced by that
            // size, and the change is written back into the DEVMODE handle so the print ticket
            // reflects it.
            if(paperSize.Kind == PaperKind.Custom)
            {
                Size customSize = new Size(paperSize.Width, paperSize.Height);
                foreach(PaperSize ps in settings.PaperSizes)
                {
                    if (Utils.SamePaperSizes(new SizeF(ps.Width, ps.Height), customSize))
                    {
                        paperSize = ps;
                        pageSettings.PaperSize = ps;
                        pageSettings.CopyToHdevmode(hDevMode);
                        settings.SetHdevmode(hDevMode);
                        break;
                    }
                }
            }
            // PaperSize is in hundredths of an inch, so multiplying by 0.96 gives units of 1/96
            // inch. Letter paper at 850 x 1100 becomes 816 x 1056, and the two values are swapped
            // for landscape.
            paperWidth = paperSize.Width * 0.96f;
            paperHeight = paperSize.Height * 0.96f;
            if (pageSettings.Landscape)
            {
                float temp = paperWidth;
                paperWidth = paperHeight;
                paperHeight = temp;
            }

            IntPtr pDevMode = Win32.GlobalLock(hDevMode);
            Win32.DEVMODE devMode = (Win32.DEVMODE)Marshal.PtrToStructure(pDevMode, typeof(Win32.DEVMODE));
            try
            {
                // The byte count passed is the public DEVMODE size plus the driver's private extra
                // bytes that follow it.
                printTicketStream = CreatePrintTicketStream(settings.PrinterName, pDevMode, devMode.dmSize + devMode.dmDriverExtra);
            }
            finally
            {
                Win32.GlobalUnlock(hDevMode);
                // The handle from GetHdevmode is a copy owned by this method, so it is freed here
                // once the print ticket has been built from it, or has failed; later code only uses
                // the copied devMode struct.
                Win32.GlobalFree(hDevMode);
            }

            PrintDocumentPackageTargetFactory pdptf = PrintDocumentPackageTargetFactory.Create();
            IntPtr pPropBag = IntPtr.Zero;
            if (prepareXps)
            {
                // Only XPS export passes the output stream. When printing, the pointer stays zero
                // and no output stream is passed to the print job.
                pPropBag = ComStreamShadow.ToIntPtr(outputStreamProxy);
            }
            packageTarget = pdptf.CreateDocumentPackageTargetForPrintJob(settings.PrinterName, GetPrintJobName(), pPropBag, printTicketStream);
            pdptf.Dispose();
            // On failure the print ticket stream is released here, because ClosePrintControl will
            // not run when this method returns false.
            if (packageTarget == null)
            {
                printTicketStream.Dispose();
                printTicketStream = null;
                return false;
            }

            // The XPS flavour is read once from the first target type the package target reports
            // and then stays cached in xpsType. A type matching neither known target leaves it
            // Unknown.
            if (prepareXps && xpsType == FlexViewerXpsType.Unknown)
            {
                Guid[] types = packageTarget.GetPackageTargetTypes();
                if (types.Length > 0)
                {
                    if (types[0] == openXpsTargetType)
                    {
                        xpsType = FlexViewerXpsType.OpenXps;
                    }
                    else if (types[0] == xpsTargetType)
                    {
                        xpsType = FlexViewerXpsType.Xps;
                    }
                }
            }

            // The raster DPI comes from dmPrintQuality when its field flag is set and the value is
            // positive, otherwise from dmYResolution when that field flag is set, and otherwise
            // from defaultRasterDpi.
            int dpi = defaultRasterDpi;
            if ((devMode.dmFields & 0x400) != 0 && devMode.dmPrintQuality > 0)
            {
                dpi = devMode.dmPrintQuality;
            }
            else if ((devMode.dmFields & 0x2000) != 0)
            {
                dpi = devMode.dmYResolution;
            }
            PrintControlProperties pcp = new PrintControlProperties
            {
                FontSubset = PrintFontSubsetMode.Default,
                RasterDPI = dpi,
                ColorSpace = C1.Util.DX.Direct2D.ColorSpace.Srgb
            };
            printControl = PrintControl.Create(dxControl.Device, dxControl.ImagingFactory, packageTarget.NativePointer, pcp);
            // When the print control cannot be created, both the package target and the ticket
            // stream are released and all three fields are left null.
            if (printControl == null)
            {
                packageTarget.Dispose();
                packageTarget = null;
                printTicketStream.Dispose();
                printTicketStream = null;
                return false;
            }

            return true;
        }

        ComStream CreatePrintTicketStream(string printerName, IntPtr pDevMode, int size)
        {
            const int printTicketVersion = 1;
            const int jobScope = 2;

            ComStream stream = null;
            IntPtr pStream = IntPtr.Zero;
            // The stream is backed by global memory, and the true argument frees that memory when
            // the stream is released. A failing HRESULT throws before the provider is opened.
            HResult hr = (HResult)Win32.CreateStreamOnHGlobal(IntPtr.Zero, true, ref pStream);
            hr.CheckError();
            if (pStream != IntPtr.Zero)
            {
                stream = new ComStream(pStream);
            }

            IntPtr printTicketProvider = IntPtr.Zero;
            hr = (HResult)Win32.PTOpenProvider(printerName, printTicketVersion, ref printTicketProvider);
            hr.CheckError();

            hr = (HResult)Win32.PTConvertDevModeToPrintTicket(
                printTicketProvider,
                size,
                pDevMode,
                jobScope,
                pStream);
            // The stream and the provider are released on failure before CheckError throws, so
            // neither leaks.
            if (hr.Code < 0)
            {
                stream.Dispose();
                stream = null;
                Win32.PTCloseProvider(printTicketProvider);
            }
            // On success the provider is closed and the stream holding the job-scoped print ticket
            // is returned to the caller, who owns it.
            hr.CheckError();

            Win32.PTCloseProvider(printTicketProvider);
            return stream;
        }

        void DrawPrintPage(DeviceContext dc, int pageIndex)
        {
            // Page sizes are converted to inches, and the page is scaled uniformly to fit the
            // paper and centered along the other axis. For an 11 x 8.5 in page on 816 x 1056
            // paper, the scale is 816 / 11 ≈ 74.18 per inch and startY is (1056 − 630.5) / 148.36
            // ≈ 2.87 in.
            C1Page page = documentSource.GetPage(pageIndex);
            UnitTypeEnum unit = page.Document.MeasurementUnits;
            float pageWidth = (float)Unit.Convert(page.FullWidth, unit, UnitTypeEnum.IN);
            float pageHeight = (float)Unit.Convert(page.FullHeight, unit, UnitTypeEnum.IN);
            float printPageWidth = paperWidth;
            float printPageHeight = paperHeight;
            float pageRatio = pageWidth / pageHeight;
            float startX = 0f;
            float startY = 0f;
            // When the paper is relatively wider than the page, the height limits the fit and the
            // page is centered horizontally. Otherwise the width limits it and the page is
            // centered vertically.
            if (printPageWidth / printPageHeight > pageRatio)
            {
                printPageWidth = pageRatio * printPageHeight;
                pageRatio = this.paperHeight / pageHeight;
                // The offset is divided by the scale because it is applied in page units, before
                // the scale transform below takes effect.
                startX = (this.paperWidth - printPageWidth) / (pageRatio * 2f);
            }
            else
            {
                printPageHeight = printPageWidth / pageRatio;
                pageRatio = this.paperWidth / pageWidth;
                startY = (this.paperHeight - printPageHeight) / (pageRatio * 2f);
            }
            // set graph param
            dc.Transform = Matrix3x2.Scale(pageRatio);
            // The printing flags are set only while this page is drawn, and the transform is reset
            // to identity afterwards so later drawing on the context is not scaled.
            printing = true;
            renderingGraphics.Printing = true;
            renderingGraphics.InitContext(dc);
            page.Draw(renderingGraphics, new C1.Interop.Point(startX, startY), null, this, C1.Document.DrawAttrs.Default);
            renderingGraphics.CleanUpContext();
            renderingGraphics.Printing = false;
            printing = false;
            dc.Transform = Matrix3x2.Identity;
        }

        /// <summary>
        /// Commits the package only when drawOk is true. A failing Close is reported and turns
        /// drawOk false for the caller. The print control, ticket stream and package target are
        /// always disposed and their fields nulled, which is what the null check in ExportToXps
        /// relies on.
        /// </summary>
        void ClosePrintControl(ref bool drawOk)
        {
            if (drawOk)
            {
                try
                {
                    printControl.Close();
                }
                catch (Exception ex)
                {
                    OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Print));
                    drawOk = false;
                }
            }
            printControl.Dispose();
            printControl = null;
            printTicketStream.Dispose();
            printTicketStream = null;
            packageTarget.Dispose();
            packageTarget = null;
        }
        #endregion Print

        #region IC1ThemeControl

        /// <summary>
        /// Theme changed event. 
        /// </summary>
        /// <param name="theme">New Theme</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            paramsPanel.ThemeChanged(theme);

            // The scroll bar theme is kept in the control's cache under a fixed key, so it is
            // created once and then reused on later theme changes.
            ScrollBarTheme dxScroll = (ScrollBarTheme)((IDxControl)this).Cache.GetOrCreate("DxScrollBar", () => new ScrollBarTheme());
            // A null theme clears every themed setting, including the scroll bar theme, instead of
            // applying new colors.
            if (theme == null)
            {
                ResetTheme();
                dxScroll.Clear();
                return;
            }

            ThemeColors c1Theme = new ThemeColors(theme);
            ApplyTheme(c1Theme);
            dxScroll.Apply(c1Theme);
        }

        void ResetTheme()
        {
            // All resets run inside one paintLock Begin/End pair, and the finally block releases
            // the lock even if a reset throws.
            paintLock.Begin();
            try
            {
                // Setting the fonts to null drops the themed fonts. The Reset calls below restore
                // each themed color to its default.
                LoadingPageFont = null;
                ThumbPageNumFont = null;
                OutlineFont = null;

                ResetBackColor();
                ResetSplitterColor();
                ResetPageAreaBackColor();
                ResetPageFillColor();
                ResetLoadingPageForeColor();
                ResetFindMatchHighlightColor();
                ResetActiveFindMatchHighlightColor();
                ResetSelectionHighlightColor();
                ResetTouchGripBackColor();
                ResetTouchGripBorderColor();
                ResetOutlineAreaBackColor();
                ResetOutlineLineColor();
                ResetOutlineBackColorNormal();
                ResetOutlineBackColorHot();
                ResetOutlineBackColorHotSelected();
                ResetOutlineBackColorSelected();
                ResetOutlineForeColorNormal();
                ResetOutlineForeColorHot();
                ResetOutlineForeColorHotSelected();
                ResetOutlineForeColorSelected();
                ResetOutlineButtonForeColorNormal();
                ResetOutlineButtonBackColorNormal();
                ResetOutlineButtonBorderColorNormal();
                ResetOutlineButtonForeColorHot();
                ResetOutlineButtonBackColorHot();
                ResetOutlineButtonBorderColorHot();
                ResetOutlineButtonForeColorPressed();
                ResetOutlineButtonBackColorPressed();
                ResetOutlineButtonBorderColorPressed();
                ResetParamHeaderBackColor();
                ResetParamHeaderForeColor();
                ResetParamErrorForeColor();
                ResetThumbAreaBackColor();
                ResetThumbBackColorHot();
                ResetThumbBackColorSelected();
                ResetThumbBackColorPressed();
                ResetThumbPageNumBackColor();
                ResetThumbPageNumForeColor();
                ResetThumbPageAreaBackColor();
            }
            finally
            {
                paintLock.End();
            }
        }
        #endregion IC1ThemeControl
    }  
}
