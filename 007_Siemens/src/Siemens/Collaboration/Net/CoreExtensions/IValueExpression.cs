namespace Siemens.Collaboration.Net.CoreExtensions
{
    /// <summary>
    /// A bound expression whose Value reads and writes the expression on its source.
    /// </summary>
    public interface IValueExpression<out TSource, TDelegate, TValue> : IExpression<TSource, TDelegate>
    {
        TValue Value { get; set; }
    }
}
