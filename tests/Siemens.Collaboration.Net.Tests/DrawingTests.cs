/*
 * Checks the color, geometry and byte-size extension methods against values worked out by hand.
 * Each assertion pins one example, so a change in rounding, order or clamping shows up at once.
 */
using System.Drawing;
using System.Linq;
using Siemens.Collaboration.Net.CoreExtensions.Drawing;
using Xunit;

public class DrawingTests
{
    [Fact]
    public void Colors_GiveTheRightValues()
    {
        var color = Color.FromArgb(200, 100, 50);
        // The channels 200, 100 and 50 become C8, 64 and 32 in hex.
        Assert.Equal("#C86432", color.ToHexValue());
        // An alpha of 128 out of 255 is about 0.50196, written with three decimals as 0.502.
        Assert.Equal("rgba(200,100,50,0.502)", Color.FromArgb(128, color).ToHtmlArgb());
        // A brightness of 0.5 halves every channel: 200, 100, 50 becomes 100, 50, 25.
        Assert.Equal((100, 50, 25), Rgb(color.WithBrightness(0.5)));
        // The complement is 255 minus each channel: 55, 155, 205.
        Assert.Equal((55, 155, 205), Rgb(color.ComplementaryColor()));
        // Each channel differs by 50, which a tolerance of 90 accepts. With the default tolerance,
        // differences of 60, 40 and 60 do not count as similar.
        Assert.True(color.ToArgb().IsSimilarColor(Color.FromArgb(250, 150, 100).ToArgb(), 90));
        Assert.False(color.ToArgb().IsSimilarColor(Color.FromArgb(140, 160, 110).ToArgb()));
        Assert.Equal(Color.Red.ToArgb(), color.GetNearestColor(new[] { Color.Blue.ToArgb(), Color.Red.ToArgb() }).ToArgb());
        // With no candidate colors, the nearest color is Color.Empty.
        Assert.Equal(Color.Empty, color.GetNearestColor(new int[0]));
    }

    static (int, int, int) Rgb(Color c) => (c.R, c.G, c.B);

    [Fact]
    public void PointsRectanglesAndSizes_GiveTheRightValues()
    {
        // Line points include both ends and may run in either direction. From (0,0) to (3,1), y
        // changes only at the last point.
        Assert.Equal(new[] { new Point(0, 0), new Point(1, 0), new Point(2, 0), new Point(3, 1) }, new Point(0, 0).PointsOfLineTo(new Point(3, 1)));
        Assert.Equal(new[] { new Point(1, 3), new Point(1, 2), new Point(1, 1), new Point(0, 0) }, new Point(1, 3).PointsOfLineTo(Point.Empty));
        Assert.Equal(new[] { new Point(2, 2) }, new Point(2, 2).PointsOfLineTo(new Point(2, 2)));
        // Without diagonals there are four neighbors, in the order up, down, right, left. With the
        // default there are eight.
        Assert.Equal(new[] { new Point(5, 4), new Point(5, 6), new Point(6, 5), new Point(4, 5) }, new Point(5, 5).GetNeighbors(false));
        Assert.Equal(8, new Point(5, 5).GetNeighbors().Count());
        // An x of 3 points Right, and a negative y points Up.
        Assert.Equal(Directions.Right | Directions.Up, Point.Empty.GetDirection(new Point(3, -1)));
        // This is the 3-4-5 right triangle.
        Assert.Equal(5d, Point.Empty.Distance(new Point(3, 4)));
        // 2.5 becomes 3 and -2.5 becomes -3, so halves round away from zero.
        Assert.Equal(new Point(3, -3), new PointF(2.5f, -2.5f).ToDecimalPoint());
        // Both corner points are counted, so x from 2 to 5 gives a width of 4, and equal y values
        // give a height of 1.
        Assert.Equal(new Rectangle(2, 3, 4, 1), new Point(5, 3).ToRectangle(new Point(2, 3)));

        var rectangle = new Rectangle(0, 0, 3, 2);
        Assert.Equal(10, rectangle.BorderPoints().Count());
        Assert.Equal(6, rectangle.Perimeter());
        // A negative size is flipped: x becomes 10 - 5 = 5, y becomes 3 - 3 = 0, and width and
        // height turn positive.
        Assert.Equal(new Rectangle(5, 0, 5, 3), new Rectangle(10, 3, -5, -3).Normalize());
        // Keeping the aspect ratio uses the smaller scale of 1 and centers the result with an
        // offset of 50, so x is 10 + 50 = 60. With AspectRatioMode.None, x is scaled by 2 to give
        // 20.
        Assert.Equal(new Point(60, 10), new Point(10, 10).Transform(new Size(100, 100), new Size(200, 100)));
        Assert.Equal(new Point(20, 10), new Point(10, 10).Transform(new Size(100, 100), new Size(200, 100), AspectRatioMode.None));
        Assert.Equal(new Rectangle(4, 5, 2, 3), new Size(2, 3).ToRectangle(new Point(4, 5)));
        Assert.Equal(new Point(2, 3), new Size(2, 3).ToPoint());
        // Two decimals are asked for, giving "3.14". The default keeps one decimal, giving "3.0".
        Assert.Equal(("3.14", "3.0"), (3.14159.ToFormattedString(null, 2), 3d.ToFormattedString()));
    }

    [Theory]
    [InlineData(512d, "512Bytes")]
    [InlineData(1536d, "1.50KB")]
    [InlineData(3d * 1024 * 1024 * 1024, "3.00GB")]
    [InlineData(-2d * 1024 * 1024, "-2.00MB")]
    public void ByteSizes_AreReadable(double bytes, string expected)
    {
        // 1536 / 1024 = 1.5 gives "1.50KB". Below 1024 the number stays plain with "Bytes", and
        // the sign is kept.
        Assert.Equal(expected, bytes.ToReadableBytesUnit());
        // KiloBytes undoes ToKiloBytes exactly for these values.
        Assert.Equal(bytes, bytes.ToKiloBytes().KiloBytes());
    }
}
