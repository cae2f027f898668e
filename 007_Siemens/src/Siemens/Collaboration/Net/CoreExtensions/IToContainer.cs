/*
 * Wraps and exposes a single contained instance value.
 */
namespace Siemens.Collaboration.Net.CoreExtensions
{
  public interface IToContainer<out T>
  {
    T Instance { get; }
  }
}
