/*
 * Finds where each edge of a widget sits in local coordinates. The pivot decides which point of
 * the widget its local position marks. Each method shifts that position along one axis by nothing,
 * the full size or half the size. The default branch covers pivots centred on that axis.
 */
using UnityEngine;

public static class UIWidgetExtensions
{
    /// <summary>
    /// Left pivots already sit on the left edge. Right pivots subtract the full width, so x 50 with
    /// width 100 gives -50. The remaining pivots subtract half the width.
    /// </summary>
    public static float GetLocalLeft(this UIWidget self)
    {
        switch (self.pivot)
        {
            case UIWidget.Pivot.TopLeft:
            case UIWidget.Pivot.Left:
            case UIWidget.Pivot.BottomLeft:
                return self.transform.localPosition.x;

            case UIWidget.Pivot.TopRight:
            case UIWidget.Pivot.Right:
            case UIWidget.Pivot.BottomRight:
                return self.transform.localPosition.x - self.width;

            default:
                return self.transform.localPosition.x - self.width * 0.5f;
        }
    }

    /// <summary>
    /// Mirror of GetLocalLeft: left pivots add the full width, right pivots return x as is, and
    /// centred pivots add half.
    /// </summary>
    public static float GetLocalRight(this UIWidget self)
    {
        switch (self.pivot)
        {
            case UIWidget.Pivot.TopLeft:
            case UIWidget.Pivot.Left:
            case UIWidget.Pivot.BottomLeft:
                return self.transform.localPosition.x + self.width;

            case UIWidget.Pivot.TopRight:
            case UIWidget.Pivot.Right:
            case UIWidget.Pivot.BottomRight:
                return self.transform.localPosition.x;

            default:
                return self.transform.localPosition.x + self.width * 0.5f;
        }
    }

    /// <summary>
    /// Top pivots subtract the full height, so y 0 with height 40 gives -40. Left, Center and Right
    /// subtract 20.
    /// </summary>
    public static float GetLocalBottom(this UIWidget self)
    {
        switch (self.pivot)
        {
            case UIWidget.Pivot.BottomLeft:
            case UIWidget.Pivot.Bottom:
            case UIWidget.Pivot.BottomRight:
                return self.transform.localPosition.y;

            case UIWidget.Pivot.TopLeft:
            case UIWidget.Pivot.Top:
            case UIWidget.Pivot.TopRight:
                return self.transform.localPosition.y - self.height;

            default:
                return self.transform.localPosition.y - self.height * 0.5f;
        }
    }

    /// <summary>
    /// Bottom pivots add the height, top pivots return y unchanged, and the middle row adds half.
    /// </summary>
    public static float GetLocalTop(this UIWidget self)
    {
        switch (self.pivot)
        {
            case UIWidget.Pivot.BottomLeft:
            case UIWidget.Pivot.Bottom:
            case UIWidget.Pivot.BottomRight:
                return self.transform.localPosition.y + self.height;

            case UIWidget.Pivot.TopLeft:
            case UIWidget.Pivot.Top:
            case UIWidget.Pivot.TopRight:
                return self.transform.localPosition.y;

            default:
                return self.transform.localPosition.y + self.height * 0.5f;
        }
    }
}
