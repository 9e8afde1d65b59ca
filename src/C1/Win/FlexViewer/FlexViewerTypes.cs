using System;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Identifies a cursor in <see cref="CustomCursors"/>. The values run from 0 with no gaps: they
    /// index the cursor array.
    /// </summary>
    public enum FlexViewerCursor
    {
        /// <summary>The default arrow.</summary>
        Default,
        /// <summary>The hand.</summary>
        Hand,
        /// <summary>The hand shown over a link.</summary>
        HandHover,
        /// <summary>The hand shown while dragging the view.</summary>
        HandGrab,
        /// <summary>The text cursor.</summary>
        IBeam,
        /// <summary>The horizontal splitter cursor.</summary>
        HSplit,
        /// <summary>The vertical splitter cursor.</summary>
        VSplit,
    }

    /// <summary>
    /// Specifies the format of an XPS export.
    /// </summary>
    public enum FlexViewerXpsType
    {
        /// <summary>Nothing was exported.</summary>
        Unknown,
        /// <summary>Microsoft XPS.</summary>
        Xps,
        /// <summary>OpenXPS.</summary>
        OpenXps,
    }

    /// <summary>
    /// Specifies the operation that raised an <see cref="C1FlexViewerPane.OperationError"/>.
    /// </summary>
    public enum FlexViewerErrorOperation
    {
        /// <summary>An unexpected error while showing the document.</summary>
        Unexpected,
        /// <summary>Printing.</summary>
        Print,
    }

    /// <summary>
    /// Specifies the rotation of the pages in the view.
    /// </summary>
    public enum FlexViewerRotateView
    {
        /// <summary>Pages are not rotated.</summary>
        NoRotation,
        /// <summary>Pages are turned a quarter clockwise.</summary>
        Rotation90Clockwise,
        /// <summary>Pages are turned upside down.</summary>
        Rotation180,
        /// <summary>Pages are turned a quarter counterclockwise.</summary>
        Rotation90CounterClockwise,
    }

    /// <summary>
    /// Provides data for the <see cref="C1FlexViewerPane.OperationError"/> event.
    /// </summary>
    public class OperationErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OperationErrorEventArgs"/> class.
        /// </summary>
        public OperationErrorEventArgs(C1FlexViewerPane pane, Exception exception, FlexViewerErrorOperation operation)
        {
            Pane = pane;
            Exception = exception;
            Operation = operation;
        }

        /// <summary>Gets the pane where the error occurred.</summary>
        public C1FlexViewerPane Pane { get; private set; }

        /// <summary>Gets the exception.</summary>
        public Exception Exception { get; private set; }

        /// <summary>Gets the operation that failed.</summary>
        public FlexViewerErrorOperation Operation { get; private set; }
    }

    /// <summary>
    /// A place in the document that the pane can navigate to.
    /// </summary>
    internal interface INavigationTarget
    {
    }
}
