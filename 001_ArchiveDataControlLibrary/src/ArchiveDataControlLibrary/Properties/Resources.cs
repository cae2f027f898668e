using System.Drawing;

namespace ArchiveDataControlLibrary.Properties
{
    /// <summary>
    /// The designer's images (ScheduleForm's time window up/down buttons). Their art is not in the
    /// files, so blank 16x16 placeholder images stand in.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Up => new Bitmap(16, 16);
        internal static Bitmap Down => new Bitmap(16, 16);
    }
}
