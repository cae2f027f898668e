// Stand-in for WMI (System.Management), whose searcher Mono leaves unimplemented. Only the members
// the archive control calls: "SELECT * FROM Win32_OperatingSystem" gives one object whose
// FreePhysicalMemory (UInt64, KB) is MemAvailable read from /proc/meminfo.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string queryString) { QueryString = queryString; }
        public string QueryString { get; set; }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ObjectQuery query;
        public ManagementObjectSearcher(ObjectQuery query) { this.query = query; }
        public void Dispose() { }

        public ManagementObjectCollection Get()
        {
            // Unlike WMI, whose searcher runs any WQL query, this stub throws
            // NotSupportedException unless the query text ends with Win32_OperatingSystem, and it
            // answers with a single object holding only FreePhysicalMemory.
            if (!query.QueryString.Trim().EndsWith("Win32_OperatingSystem", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("WMI stand-in: " + query.QueryString);
            string line = File.ReadAllLines("/proc/meminfo").First(l => l.StartsWith("MemAvailable:"));
            ulong kb = ulong.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]);
            var os = new ManagementObject();
            os.properties["FreePhysicalMemory"] = kb;
            return new ManagementObjectCollection { os };
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable { public void Dispose() { } }

    public class ManagementObject
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public object this[string propertyName] => properties[propertyName];
    }
}
