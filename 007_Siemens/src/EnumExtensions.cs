using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Helpers on enum types and values.
/// </summary>
public static class EnumExtensions
{
    /// <summary>
    /// All values of the enum; the given values come first, then the others in declaration order.
    /// </summary>
    public static IEnumerable<TEnum> GetValues<TEnum>(params TEnum[] first) where TEnum : struct, Enum
        => first.Concat(Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Except(first));

    /// <summary>
    /// Whether all bits of flag are set in value (as Enum.HasFlag, without boxing the call).
    /// </summary>
    public static bool HasFlagGeneric<TEnum>(this TEnum value, TEnum flag) where TEnum : struct, Enum
    {
        var flagBits = Convert.ToInt64(flag);
        return (Convert.ToInt64(value) & flagBits) == flagBits;
    }
}
