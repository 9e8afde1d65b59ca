/*
 * Describes a place to navigate to: a page number, optionally with a point or a focus rectangle,
 * or a link target. It can also carry a document source context. Positioned targets can be
 * compared, and copies are made without the context.
 */
using C1.Document;
using C1.Util.DX;
using C1.Win.FlexViewer;

#region class PageNavigationTarget

internal class PageNavigationTarget : INavigationTarget
{
    #region ** fields

    internal C1DocumentSourceContext sourceContext;
    internal C1LinkTargetBase linkTarget;
    internal int pageNumber;
    internal float left, top;
    internal RectF bounds;
    internal bool hasPosition, hasRectSpace;

    #endregion ** fields

    #region ** ctor

    internal PageNavigationTarget()
    {
    }

    internal PageNavigationTarget(int position)
    {
        pageNumber = position;
    }

    internal PageNavigationTarget(int position, float x, float y)
    {
        pageNumber = position;
        left = x;
        top = y;
        hasPosition = true;
    }

    /// <summary>
    /// The rectangle's top-left corner becomes the position; hasRectSpace records whether the
    /// rectangle has any area.
    /// </summary>
    internal PageNavigationTarget(int position, RectF rect)
    {
        pageNumber = position;
        bounds = rect;
        hasRectSpace = rect.HasSpace;

        // coordinate of the focus rect
        left = rect.Left;
        top = rect.Top;

        hasPosition = true;
    }

    internal PageNavigationTarget(C1LinkTargetBase target)
    {
        linkTarget = target;
    }
    #endregion ** ctor

    #region ** object model

    internal bool HasSourceContext { get { return sourceContext != null; } }

    internal bool SameLocation(PageNavigationTarget other)
    {
        // Only positioned targets can match. The page and the exact float coordinates are
        // compared; bounds and link targets are ignored.
        return hasPosition && other.hasPosition && (pageNumber == other.pageNumber && left == other.left && top == other.top);
    }

    internal PageNavigationTarget Clone()
    {
        // Shallow copy; sourceContext is cleared, so HasSourceContext is false on the clone.
        PageNavigationTarget clone = (PageNavigationTarget)MemberwiseClone();
        clone.sourceContext = null;
        return clone;
    }
    #endregion ** object model
}
#endregion class PageNavigationTarget
