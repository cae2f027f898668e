// Namespaces imported by the logging files whose types are not part of this library.
namespace Siemens.Collaboration.Net.Logging.Formatter { }
namespace Siemens.Collaboration.Net.Logging.LogEntries { }
namespace Siemens.Collaboration.Net.Logging.LogWriter { }
