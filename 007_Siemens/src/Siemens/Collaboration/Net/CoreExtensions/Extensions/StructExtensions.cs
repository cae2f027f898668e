/*
 * Converts a struct value to its nullable form through the implicit conversion.
 */
namespace Siemens.Collaboration.Net.CoreExtensions.Extensions;

public static class StructExtensions
{
    public static T? ToNullable<T>(this T value) where T : struct
    {
        return value;
    }
}
