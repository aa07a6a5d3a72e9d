// Stand-in for System.Management (WMI), which Mono does not implement. It knows one WMI class:
// Win32_PhysicalMedia, whose SerialNumber is this machine's own id (/etc/machine-id, else the host name).
// Other classes have no instances.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObject : IDisposable
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties) { this.properties = properties; }

        public object this[string propertyName] { get { return properties[propertyName]; } }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : List<ManagementObject> { }

    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string className) { this.className = className; }

        public ManagementObjectCollection GetInstances()
        {
            ManagementObjectCollection instances = new ManagementObjectCollection();
            if (className == "Win32_PhysicalMedia")
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                instances.Add(new ManagementObject(new Dictionary<string, object> { { "SerialNumber", id } }));
            }
            return instances;
        }
    }
}
