using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Enum helpers (global namespace, so every caller sees them).
/// </summary>
public static class EnumExtensions
{
    /// <summary>The values of the enum: the given ones first, then the others in declaration order.</summary>
    public static IEnumerable<TEnum> GetValues<TEnum>(params TEnum[] first) where TEnum : struct, Enum
        => first.Concat(Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Except(first));
}
