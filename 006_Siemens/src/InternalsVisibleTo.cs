using System.Runtime.CompilerServices;

// The library's tests reach its internal classes (layout grid, string encryption, concurrent queue).
[assembly: InternalsVisibleTo("Siemens.Collaboration.Net.Tests")]
