/*
 * Gives access to a DisposableContainer through a readable and writable property.
 */
using System.ComponentModel;

namespace Siemens.Collaboration.Net.Extensions
{
    public interface IDisposablesProvider
    {
        DisposableContainer Disposables
        {
            get;

            // EditorBrowsable(Never) hides this setter from IntelliSense listings, though calls to
            // it still compile.
            [
                EditorBrowsable(EditorBrowsableState.Never)
            ]
            set;
        }
    }
}
