using System.Linq.Expressions;
using static Siemens.Collaboration.Net.CoreExtensions.ExpressionExtensions;

namespace Siemens.Collaboration.Net.CoreExtensions
{
  /// <summary>
  /// Represents a static cacheable expression (<see cref="Expression{TDelegate}"/>) together with the location from which it has been created.
  /// </summary>
  public interface IStaticCachableExpression<TDelegate> : IExtendableObjectProvider
  {
    /// <summary>
    /// This key identifies where the expression was created, which gives it a stable cache
    /// identity.
    /// </summary>
    ExpressionSourceKey SourceLocation { get; }
    Expression<TDelegate> OriginalExpression { get; }
  }
}
