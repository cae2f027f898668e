/// <summary>
/// Bool helpers and waits. Global namespace, so every caller sees them.
/// </summary>
public static partial class FuncExtensions
{
    public static bool IsFalse(this bool value) => !value;
}
