/*
 * Converts a Size into a Point with matching coordinates, or into a Rectangle of that size placed
 * at a given location or the origin.
 */
namespace System.Drawing
{
    public static class SizeExtensions
    {
        #region Instance members

        public static Point ToPoint(this Size size)
        {
            return new Point(size.Width, size.Height);
        }

        public static Rectangle ToRectangle(this Size size, Point? location = null)
        {
            return new Rectangle(!location.HasValue ? Point.Empty : location.Value, size);
        }
        #endregion
    }
}
