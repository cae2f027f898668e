/*
 * Exposes a readable name for an object.
 */
namespace Siemens.Collaboration.Net.CoreExtensions
{
  public interface INameProvider
  {
    string Name { get; }
  }
}
