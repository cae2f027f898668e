// Namespaces imported by OpennessMarkerExtensions.cs whose types are not part of this library.
namespace Siemens.Collaboration.Net.CoreExtensions.Windows { }
namespace Siemens.Collaboration.Net.CoreExtensions.Windows.Registry { }
