// Stand-in for the WMI classes of System.Management that LicenseCheck.GetCpuId calls, built off
// Windows, where Mono's System.Management throws. "win32_processor" gives one instance per
// physical processor, whose processorID is computed as Windows does from the CPUID feature bits
// (EDX) and signature (EAX) that /proc/cpuinfo reports.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management.Instrumentation
{
}

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string _path;

        public ManagementClass(string path)
        {
            _path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            if (!string.Equals(_path, "win32_processor", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException(_path);

            var processors = new List<ManagementObject>();
            var seen = new HashSet<string>();
            foreach (var block in File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var fields = block.Split('\n').Where(line => line.Contains(':'))
                    .GroupBy(line => line.Substring(0, line.IndexOf(':')).Trim())
                    .ToDictionary(group => group.Key, group => group.First().Substring(group.First().IndexOf(':') + 1).Trim());
                string physicalId;
                fields.TryGetValue("physical id", out physicalId);
                if (!seen.Add(physicalId ?? ""))
                    continue;
                processors.Add(new ManagementObject(ProcessorId(fields)));
            }
            return new ManagementObjectCollection(processors);
        }

        private static readonly string[] EdxFlags =
        {
            "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", "", "sep", "mtrr", "pge", "mca", "cmov",
            "pat", "pse36", "pn", "clflush", "", "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe"
        };

        private static string ProcessorId(Dictionary<string, string> fields)
        {
            string value;
            var flags = new HashSet<string>((fields.TryGetValue("flags", out value) ? value : "").Split(' '));
            uint edx = 0;
            for (var bit = 0; bit < EdxFlags.Length; bit++)
                if (EdxFlags[bit] != "" && flags.Contains(EdxFlags[bit]))
                    edx |= 1u << bit;

            var family = Number(fields, "cpu family");
            var model = Number(fields, "model");
            var stepping = Number(fields, "stepping");
            var baseFamily = Math.Min(family, 15);
            uint eax = (uint)(stepping & 0xF) | (uint)(model & 0xF) << 4 | (uint)baseFamily << 8
                       | (uint)((model >> 4) & 0xF) << 16 | (uint)(family - baseFamily) << 20;
            return edx.ToString("X8") + eax.ToString("X8");
        }

        private static int Number(Dictionary<string, string> fields, string name)
        {
            string value;
            int number;
            return fields.TryGetValue(name, out value) && int.TryParse(value, out number) ? number : 0;
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public IEnumerator<ManagementObject> GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ManagementObject
    {
        internal ManagementObject(string processorId)
        {
            Properties = new PropertyDataCollection { { "processorID", new PropertyData { Value = processorId } } };
        }

        public PropertyDataCollection Properties { get; }
    }

    public class PropertyDataCollection : Dictionary<string, PropertyData>
    {
        public PropertyDataCollection() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }

    public class PropertyData
    {
        public object Value { get; set; }
    }
}
