/// <summary>
/// Byte sizes from numbers.
/// </summary>
public static class NumberExtensions
{
    public static long KiloByte(this int value) => value * 1024L;

    public static long MegaByte(this int value) => value * 1024L * 1024L;

    public static long GigaByte(this int value) => value * 1024L * 1024L * 1024L;
}
