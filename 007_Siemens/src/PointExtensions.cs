using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions.Conversion;
using Siemens.Collaboration.Net.CoreExtensions.Drawing;
using Siemens.Collaboration.Net.Extensions;

/// <summary>
/// Point extension class.
/// </summary>
public static class PointExtensions
{
    #region Point conversion

    /// <summary>
    /// Converts a <see cref="PointF"/> to a <see cref="Point"/> applying proper rounding.
    /// </summary>
    /// <param name="point">The <see cref="PointF"/> to be converted.</param>
    /// <returns>The converted <see cref="Point"/>.</returns>
    public static Point ToDecimalPoint(this PointF point)
    {
        // AwayFromZero rounds 2.5 to 3 and -2.5 to -3, unlike the default banker's rounding that
        // gives 2 and -2.
        return new Point(
            (int)Math.Round(point.X, MidpointRounding.AwayFromZero),
            (int)Math.Round(point.Y, MidpointRounding.AwayFromZero));
    }

    #endregion

    /// <summary>
    /// Returns the resulting <see cref="PointF"/> of the addition with the specified <see cref="PointF"/>.
    /// </summary>
    public static PointF Add(this PointF point, PointF secondPoint)
    {
        return new PointF(point.X + secondPoint.X, point.Y + secondPoint.Y);
    }

    /// <summary>
    /// Returns the resulting <see cref="Point"/> of the addition with the specified <see cref="Point"/>.
    /// </summary>
    public static Point Add(this Point point, Point secondPoint)
    {
        return new Point(point.X + secondPoint.X, point.Y + secondPoint.Y);
    }

    /// <summary>
    /// Returns the resulting <see cref="Point"/> of the substraction with the specified <see cref="Point"/>.
    /// </summary>
    public static Point Subtract(this Point point, Point secondPoint)
    {
        return new Point(point.X - secondPoint.X, point.Y - secondPoint.Y);
    }

    /// <summary>
    /// Converts the current <see cref="Point"/> to a <see cref="Rectangle"/> by using the passed <see cref="Size"/>. 
    /// </summary>
    /// <param name="point">The <see cref="Point"/> to be converted to a <see cref="Rectangle"/>.</param>
    /// <param name="size">The <see cref="Size"/> that should be used for the target <see cref="Rectangle"/>.</param>
    /// <param name="handlePointAsCenter">Determines whether the passed point should be handled as center point for the created <see cref="Rectangle"/>.</param>
    /// <returns>Returns the resulting <see cref="Rectangle"/>.</returns>
    public static Rectangle ToRectangle(this Point point, Size size = default(Size), bool handlePointAsCenter = false)
    {
        // Integer division centres odd sizes toward the top-left; e.g. width 5 at X 10 starts at
        // 8.
        var topLeft = handlePointAsCenter ? new Point(point.X - (size.Width / 2), point.Y - (size.Height / 2)) : point;
        return new Rectangle(topLeft, size);
    }

    /// <summary>
    /// Converts the current <see cref="Point"/> to a <see cref="Rectangle"/> by using the passed <see cref="Size"/>. 
    /// </summary>
    /// <param name="point">The <see cref="Point"/> to be converted to a <see cref="Rectangle"/>.</param>
    /// <param name="width">The width of the resulting rectangle.</param>
    /// <param name="height">The height of the resulting rectangle.</param>
    /// <param name="handlePointAsCenter">Determines whether the passed point should be handled as center point for the created <see cref="Rectangle"/>.</param>
    /// <returns>Returns the resulting <see cref="Rectangle"/>.</returns>
    public static Rectangle ToRectangle(this Point point, int width, int height, bool handlePointAsCenter = false)
    {
        return point.ToRectangle(new Size(width, height), handlePointAsCenter);
    }

    /// <summary>
    /// Converts to rectangle.
    /// </summary>
    /// <param name="baseCorner">The base corner.</param>
    /// <param name="oppositeCorner">The opposite corner.</param>
    public static Rectangle ToRectangle(this Point baseCorner, Point oppositeCorner)
    {
        // Both corners are inclusive, hence the +1; e.g. corners (2,3) and (5,3) give width 4,
        // height 1.
        return new Rectangle(
                Math.Min(baseCorner.X, oppositeCorner.X),
                Math.Min(baseCorner.Y, oppositeCorner.Y),
                Math.Abs((oppositeCorner.X - baseCorner.X)) + 1,
                Math.Abs((oppositeCorner.Y - baseCorner.Y)) + 1);
    }

    /// <summary>
    /// Returns all points of a <see cref="Point"></see>s path as an <see cref="IEnumerable{T}"/> from the current <see cref="Point"/> until the passed target <see cref="Point"/>.
    /// </summary>
    /// <param name="from">The start location of the line.</param>
    /// <param name="to">The end location of the line.</param>
    /// <returns> An <see cref="IEnumerable{Point}" /> containing all <see cref="Point"></see>s of the path.</returns>
    public static IEnumerable<Point> PointsOfLineTo(this Point from, Point to)
    {
        var dx = Math.Abs(to.X - from.X);
        var dy = Math.Abs(to.Y - from.Y);

        // Equal endpoints yield a single point instead of dividing by zero below.
        if (dx == 0 && dy == 0)
        {
            return to.To<Point>().Enumerable(1, false);
        }

        var ySign = from.Y > to.Y ? -1 : 1;
        var xSign = from.X > to.X ? -1 : 1;

        // is "longtail"? - if dx is greater than the absolut value of dy
        if (dx > dy)
        {
            // go on x-axis direction
            return Api.Create.Range(from.X, to.X)
                .Select(x => new Point(x, from.Y + (xSign * ySign * (dy * (x - from.X) / dx))));
        }
        // go on y-axis direction
        return Api.Create.Range(from.Y, to.Y).Select(y => new Point(from.X + (xSign * ySign * (dx * (y - from.Y) / dy)), y));
    }

    /// <summary>
    /// Returns the distance between two points.
    /// </summary>
    /// <param name="first">The first <see cref="Point"/>.</param>
    /// <param name="second">The second <see cref="Point"/>.</param>
    /// <returns>The distance between the passed two <see cref="Point"/>s.</returns>
    public static double Distance(this Point first, Point second)
    {
        var xDiff = second.X - first.X;
        var yDiff = second.Y - first.Y;

        return Math.Sqrt(Math.Pow(xDiff, 2) + Math.Pow(yDiff, 2));
    }

    /// <summary>
    /// Gets the neighbour of the <see cref="Point"/> in the passed <see cref="Directions" />.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="direction">The <see cref="Directions"/> of the neighbour.</param>
    /// <returns> The neighbour <see cref="Point"/></returns>
    public static Point GetNeighbour(this Point point, Directions direction)
    {
        // Right wins over Left and Down over Up if both flags are set; Down is +1 because Y grows
        // downwards in screen coordinates.
        return new Point(point.X + (direction.HasFlagGeneric(Directions.Right) ? 1 : (direction.HasFlagGeneric(Directions.Left) ? -1 : 0)),
            point.Y + (direction.HasFlagGeneric(Directions.Down) ? 1 : (direction.HasFlagGeneric(Directions.Up) ? -1 : 0)));
    }

    /// <summary>
    /// Gets the direction to another point based on perspective of the <see cref="Point"/> itself.
    /// </summary>
    /// <param name="point">The first point.</param>
    /// <param name="secondPoint">The second point to retrieve the direction to.</param>
    /// <returns> The direction, positioned on base of the current point perspective.</returns>
    public static Directions GetDirection(this Point point, Point secondPoint)
    {
        var horizontalDirection = 
            point.X == secondPoint.X ? Directions.None : (secondPoint.X > point.X ? Directions.Right : Directions.Left);
        var verticalDirection = 
            point.Y == secondPoint.Y ? Directions.None : (secondPoint.Y > point.Y ? Directions.Down : Directions.Up);

        // Combined flags describe diagonals, e.g. Right | Up for a point to the upper right;
        // identical points give None.
        return horizontalDirection | verticalDirection;
    }

    /// <summary>
    /// Gets the neighbors of the <see cref="Point"/> around the point.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="includeEdges">Determines whether to include edges.</param>
    /// <returns>Returns the found neighbors of the point.</returns>
    public static IEnumerable<Point> GetNeighbors(this Point point, bool includeEdges = true)
    {
        var verticalValues = new[] { Directions.Up, Directions.None, Directions.Down };
        var horizontalValues = new[] { Directions.Left, Directions.None, Directions.Right };

        // With edges, all eight surrounding cells are returned row by row from the upper left; the
        // centre (None) is skipped.
        if (includeEdges)
        {
            foreach (var verticalValue in verticalValues)
            {
                foreach (var horizontalValue in horizontalValues)
                {
                    var direction = horizontalValue | verticalValue;

                    if (direction != Directions.None)
                    {
                        yield return point.GetNeighbour(direction);
                    }
                }
            }
            yield break;
        }

        // Without edges the neighbours come from the Directions values themselves, so which cells
        // are returned depends on the members defined in that enum.
        foreach (var value in EnumExtensions.GetValues<Directions>(Directions.None).Except(Directions.None))
        {
            yield return point.GetNeighbour(value);
        }
    }
}
