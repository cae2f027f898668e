/*
 * Supplies a contained object list viewed as a list of the caller's element type.
 */
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
  public interface IObjectListProvider
  {
    IList<T> AsList<T>();
  }
}
