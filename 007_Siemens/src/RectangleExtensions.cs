/*
 * Extension helpers for System.Drawing rectangles and points: offsetting, resizing, inflating and
 * intersecting rectangles, walking their border, finding corners and centres, scaling between
 * frame sizes, and converting between absolute and relative coordinates. Every method returns a
 * new value, and the caller's variable stays unchanged because Rectangle and Point are value types
 * passed by copy. The rectangle Transform builds on the point Transform by mapping two corners.
 * ToRelative subtracts a reference rectangle's location, and adding that location back with
 * ToAbsolute restores the original coordinates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Siemens.Collaboration.Net.CoreExtensions.Drawing;

public static class RectangleExtensions
{
    #region Instance members

    public static Rectangle Subtract(this Rectangle rectangle, Point point)
    {
        return new Rectangle(rectangle.Location.Subtract(point), rectangle.Size);
    }

    public static Rectangle Resize(this Rectangle rectangle, Point point)
    {
        // Moves only the top-left corner by the point while right and bottom stay put, so the size
        // shrinks by the same amount; e.g. {0,0,10,10} with (2,3) gives left 2, top 3, width 8,
        // height 7.
        return Rectangle.FromLTRB(rectangle.Left + point.X, rectangle.Top + point.Y, rectangle.Right, rectangle.Bottom);
    }

    public static Rectangle Resize(this Rectangle rectangle, Size size)
    {
        // Grows or shrinks the size by the given amounts while the location stays fixed.
        return new Rectangle(rectangle.Location, Size.Add(rectangle.Size, size));
    }

    public static Rectangle Add(this Rectangle rectangle, Point point)
    {
        return new Rectangle(rectangle.Location.Add(point), rectangle.Size);
    }

    public static IEnumerable<Point> BorderPoints(this Rectangle rectangle)
    {
        // Each edge yields Width or Height points, 2*(Width+Height) in total, visited clockwise
        // from the top-left: top left to right, right edge downward, bottom reversed right to
        // left, left edge reversed upward. The bottom and right edges lie at Y+Height and X+Width,
        // one past the last inner row and column. A zero width or height leaves those edges empty,
        // and a negative one makes Enumerable.Range throw.
        var xValues    = Enumerable.Range(rectangle.X, rectangle.Width);
        var topEdge    = xValues.Select(x => new Point(x, rectangle.Y));
        var bottomEdge = xValues.Select(x => new Point(x, rectangle.Y + rectangle.Height));

        var yValues   = Enumerable.Range(rectangle.Y, rectangle.Height);
        var leftEdge  = yValues.Select(y => new Point(rectangle.X, y));
        var rightEdge = yValues.Select(y => new Point(rectangle.X + rectangle.Width, y));

        return topEdge.Concat(rightEdge).Concat(bottomEdge.Reverse()).Concat(leftEdge.Reverse());
    }

    public static Rectangle Union(this Rectangle rectangle, Rectangle second)
    {
        return Rectangle.Union(rectangle, second);
    }

    public static Rectangle Union(this Rectangle rectangle, Point point)
    {
        return Rectangle.Union(rectangle, point.ToRectangle());
    }

    public static Rectangle RemoveIntersect(this Rectangle rectangle, Rectangle otherRectangle, bool byWidth,
        bool     byHeight)
    {
        // Inflate adds the overlap's width and/or height to each side, so the result grows by
        // twice that amount; e.g. {0,0,10,10} against {5,0,10,10} with byWidth gives {-5,0,20,10}.
        // Without overlap the intersection is empty and the rectangle comes back unchanged.
        var intersectRectangle = Rectangle.Intersect(rectangle, otherRectangle);
        return Rectangle.Inflate(rectangle, byWidth ? intersectRectangle.Width : 0,
            byHeight                                ? intersectRectangle.Height : 0);
    }

    public static string ToString(this Rectangle rectangle, bool replaceCurlyBraces)
    {
        // Rectangle.ToString yields text such as {X=1,Y=2,Width=3,Height=4}; with the flag set,
        // the braces become square brackets.
        if (replaceCurlyBraces) return rectangle.ToString().Replace('{', '[').Replace('}', ']');
        return rectangle.ToString();
    }

    public static Rectangle InflateEx(this Rectangle rectangle, int width, int height)
    {
        // The parameter is a copy of the caller's struct, so this in-place Inflate changes only
        // the copy that is returned.
        rectangle.Inflate(width, height);
        return rectangle;
    }

    public static Rectangle Intersect(this Rectangle rectangle, Rectangle? second)
    {
        // A null second rectangle means no clipping; otherwise the result is the overlap, or
        // Rectangle.Empty when the two do not meet.
        if (!second.HasValue) return rectangle;
        var result = second.Value;
        result.Intersect(rectangle);
        return result;
    }

    public static Rectangle InnerRelativeRectangle(this Rectangle rectangle, int frameOffset)
    {
        // Ignores the rectangle's own location: the result is relative to its top-left and inset
        // by the offset on every side; e.g. 100x50 with offset 5 gives {5,5,90,40}. An offset over
        // half a side yields a negative size.
        return new Rectangle(frameOffset, frameOffset, rectangle.Width - 2 * frameOffset,
            rectangle.Height                           - 2 * frameOffset);
    }

    public static Rectangle Deflate(this Rectangle rectangle, int frameOffset)
    {
        // Moves each edge inward by the offset, so Width and Height drop by twice it.
        return Rectangle.Inflate(rectangle, -frameOffset, -frameOffset);
    }

    public static Point TopRightLocation(this Rectangle rectangle)
    {
        // Right and Bottom are X+Width and Y+Height, the first column and row outside the
        // rectangle.
        return new Point(rectangle.Right, rectangle.Top);
    }

    public static Point BottomRightLocation(this Rectangle rectangle)
    {
        return new Point(rectangle.Right, rectangle.Bottom);
    }

    public static Point Center(this Rectangle rectangle)
    {
        // Integer division truncates, so an odd width or height puts the centre half a pixel left
        // or up; e.g. X 0 with Width 5 gives 2.
        return new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
    }

    public static PointF Center(this RectangleF rectangle)
    {
        return new PointF(rectangle.X + rectangle.Width / 2f, rectangle.Y + rectangle.Height / 2f);
    }

    /// <summary>
    ///     Gets the perimeter of the given rectangle.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    public static int Perimeter(this Rectangle rectangle)
    {
        int result;
        // Counts the cells on the outline rather than the edge length: a single row or column
        // counts each cell once; otherwise the result is both full columns plus the two rows
        // without their corners, e.g. 4x3 gives 2*2+2*3 = 10. The checks for a width or height of
        // 1 run before the empty check, so Width 1 with a negative Height returns that Height.
        if (rectangle.Width == 1 && rectangle.Height == 1) result = 1;
        else if
            (rectangle.Width                                        == 1)          result = rectangle.Height;
        else if (rectangle.Height                                   == 1)          result = rectangle.Width;
        else if (rectangle.Width < 1                                || rectangle.Height < 1) result = 0;
        else result                                                 = 2                     * (rectangle.Width - 2) + 2 * rectangle.Height;

        return result;
    }

    public static Rectangle Normalize(this Rectangle location)
    {
        // A negative width or height means the rectangle was spanned from its far edge; flipping
        // the sign and moving the edge back covers the same area, e.g. Left 10 with Width -4
        // becomes Left 6 with Width 4.
        var     left   = location.Left;
        var     width  = location.Width;
        if (width < 0)
        {
            width = -width;
            left  = location.Left - width;
        }

        var     top    = location.Top;
        var     height = location.Height;
        if (height < 0)
        {
            height = -height;
            top    = location.Top - height;
        }

        return new Rectangle(left, top, width, height);
    }

    /// <summary>
    ///     Transforms the location.
    /// </summary>
    /// <param name="location">The location.</param>
    /// <param name="sourceFrame">The source frame.</param>
    /// <param name="targetFrame">The target frame.</param>
    /// <param name="keepAspectRatio">if set to <c>true</c> the aspect ratio will persist, otherwise it gets aligned.</param>
    /// <returns></returns>
    public static Point Transform(this Point location, Size sourceFrame, Size targetFrame,
        AspectRatioMode keepAspectRatio = AspectRatioMode.Source)
    {
        // Scales each axis by target size over source size. Unless the mode is None, one factor is
        // used for both axes and the other axis is centred by an offset, so the source fits into
        // the target without distortion; the mode picks which frame's ratio is compared.
        var sourceAspectRatio    = (double) sourceFrame.Width / sourceFrame.Height;
        var targetAspectRatio    = (double) targetFrame.Width / targetFrame.Height;

        var horizontalTransformer = (double) targetFrame.Width / sourceFrame.Width;
        var verticalTransformer   = (double) targetFrame.Height / sourceFrame.Height;

        var xOffset = 0d;
        var yOffset = 0d;

        if (keepAspectRatio != AspectRatioMode.None)
        {
            // check whether width or height is decisive
            var chosenAspectRatio = keepAspectRatio == AspectRatioMode.Source ? sourceAspectRatio : targetAspectRatio;
            var otherAspectRatio  = keepAspectRatio == AspectRatioMode.Source ? targetAspectRatio : sourceAspectRatio;
            // Example: source 200x100 (ratio 2) into target 100x100 in Source mode gives 1 < 2, so
            // both axes scale by 0.5 and yOffset is (100 - 100/2)/2 = 25, mapping (200,100) to
            // (100,75).
            var widthDecides = otherAspectRatio < chosenAspectRatio;

            // calc offset and transformer for width / height
            if (widthDecides)
            {
                xOffset               = 0d;
                // Both offsets use the source ratio whatever the mode; the leftover space on the
                // non-deciding axis is split evenly on both sides.
                yOffset               = (targetFrame.Height - targetFrame.Width / sourceAspectRatio) / 2;
                verticalTransformer   = horizontalTransformer;
            }
            else
            {
                xOffset               = (targetFrame.Width - targetFrame.Height * sourceAspectRatio) / 2;
                yOffset               = 0d;
                horizontalTransformer = verticalTransformer;
            }
        }

        // Rounding away from zero sends .5 results outward, e.g. 2.5 becomes 3 and -2.5 becomes
        // -3, before the cast to int.
        return new Point((int) Math.Round(horizontalTransformer * location.X + xOffset, MidpointRounding.AwayFromZero),
            (int) Math.Round(verticalTransformer                       * location.Y + yOffset, MidpointRounding.AwayFromZero));
    }


    public static Rectangle Transform(this Rectangle location, Size sourceFrame, Size targetFrame,
        AspectRatioMode keepAspectRatio)
    {
        // Mapping both corners rather than scaling the size means rectangles that share an edge in
        // the source still share it after rounding.
        var topLeft     = location.Location.Transform(sourceFrame, targetFrame, keepAspectRatio);
        var bottomRight = location.BottomRightLocation().Transform(sourceFrame, targetFrame, keepAspectRatio);
        var size        = new Size(bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
        return new Rectangle(topLeft, size);
    }

    /// <summary>
    /// Converts the absolute coordinates of the rectangle into relative coordinates with the given bounds as reference
    /// </summary>
    /// <param name="bounds">The reference.</param>
    /// <param name="absoluteRectangle">The absolute rectangle.</param>
    public static Rectangle ToRelative(this Rectangle bounds, Rectangle absoluteRectangle)
    {
        // Only the location is shifted by the reference's location and the size is kept; e.g.
        // bounds at (10,20) and an absolute rectangle at (15,25) give a relative location of
        // (5,5).
        var location = bounds.ToRelative(absoluteRectangle.Location);

        return new Rectangle(location, absoluteRectangle.Size);
    }

    /// <summary>
    /// Converts the absolute X and Y value to relatives according to the given reference
    /// </summary>
    public static Point ToRelative(this Rectangle bounds, int absoluteX, int absoluteY)
    {
        return new Point(absoluteX - bounds.X, absoluteY - bounds.Y);
    }


    public static Point ToAbsolute(this Point point, int relativeX, int relativeY)
    {
        return new Point(point.X + relativeX, point.Y + relativeY);
    }

    public static Point ToAbsolute(this Point point, Point relative)
    {
        return new Point(point.X + relative.X, point.Y + relative.Y);
    }

    public static Rectangle ToAbsolute(this Rectangle bounds, int relativeX, int relativeY)
    {
        // Offsets the location by the relative amounts and keeps the size, undoing ToRelative for
        // the same reference.
        return new Rectangle(bounds.X + relativeX, bounds.Y + relativeY, bounds.Width, bounds.Height);
    }

    public static Rectangle ToAbsolute(this Rectangle bounds, Point relative)
    {
        return new Rectangle(bounds.X + relative.X, bounds.Y + relative.Y, bounds.Width, bounds.Height);
    }

    public static Point ToRelative(this Rectangle bounds, Point absolutePoint)
    {
        return bounds.ToRelative(absolutePoint.X, absolutePoint.Y);
    }

    #endregion
}
