/*
 * Pairs a property's name with its path in one immutable value.
 */
namespace Siemens.Collaboration.Net.Extensions
{

    /// <summary>
    /// Positional record, so two instances with equal strings compare equal.
    /// </summary>
    public record SerializationFilterContext(string PropertyName, string PropertyPath);
}
