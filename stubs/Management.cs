// Stand-in for WMI (System.Management), which Mono leaves unimplemented. The searcher finds one
// object whose SerialNumber is this machine's id, read from /etc/machine-id.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        public ManagementObjectSearcher(string queryString) { }

        public IEnumerable<ManagementObject> Get()
        {
            yield return new ManagementObject(File.ReadAllText("/etc/machine-id").Trim());
        }
    }

    public class ManagementObject
    {
        private readonly string serialNumber;

        internal ManagementObject(string serialNumber) { this.serialNumber = serialNumber; }

        public object this[string propertyName]
        {
            get { return propertyName == "SerialNumber" ? serialNumber : null; }
        }
    }
}
