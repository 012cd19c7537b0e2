// Stand-in for WMI (System.Management), which exists on Windows only. It answers the two queries
// that MainForm makes, Win32_Process and Win32_PerfFormattedData_PerfProc_Process, from this
// machine's own process table in /proc.
namespace System.Management
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// ManagementBaseObject: a WMI object's properties by name.
    /// </summary>
    public class ManagementBaseObject : IDisposable
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return this.Properties[propertyName]; }
        }

        // Read from files, it holds nothing to release.
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// ManagementObjectCollection: the objects a query returns.
    /// </summary>
    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// ManagementObject: one process as WMI describes it.
    /// </summary>
    public class ManagementObject : ManagementBaseObject
    {
        internal string OwnerUid;

        /// <summary>
        /// GetOwner, the one method called, gives the machine as Domain and the owner's login as User.
        /// Where the owner's uid has no login, the lookup fails as GetOwner's does, and both are null.
        /// </summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
        {
            var result = new ManagementBaseObject();
            result.Properties["User"] = File.ReadLines("/etc/passwd")
                .Select(line => line.Split(':'))
                .Where(fields => fields.Length > 2 && fields[2] == this.OwnerUid)
                .Select(fields => fields[0])
                .FirstOrDefault();
            result.Properties["Domain"] = result.Properties["User"] == null ? null : Environment.MachineName;
            return result;
        }
    }

    /// <summary>
    /// ManagementObjectSearcher: runs "SELECT * FROM class" over /proc.
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        // Linux reports process times in clock ticks of USER_HZ, which is 100.
        private const double TicksPerSecond = 100;

        private readonly string className;

        public ManagementObjectSearcher(string queryString)
        {
            this.className = queryString.Substring(queryString.LastIndexOf(' ') + 1);
        }

        public ManagementObjectCollection Get()
        {
            DateTime bootTime = DateTimeOffset.FromUnixTimeSeconds(long.Parse(File.ReadLines("/proc/stat")
                .First(line => line.StartsWith("btime ")).Substring(6))).LocalDateTime;
            double upTime = double.Parse(File.ReadAllText("/proc/uptime").Split(' ')[0], CultureInfo.InvariantCulture);
            var result = new ManagementObjectCollection();
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                uint pid;
                if (!uint.TryParse(Path.GetFileName(dir), out pid))
                    continue;
                try
                {
                    // Fields after the name, which is in parentheses: utime, stime and starttime
                    // are fields 14, 15 and 22 of the line.
                    string stat = File.ReadAllText(dir + "/stat");
                    string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                    double startTicks = double.Parse(fields[19], CultureInfo.InvariantCulture);
                    var obj = new ManagementObject();
                    if (this.className == "Win32_Process")
                    {
                        string[] status = File.ReadAllLines(dir + "/status");
                        string rss = status.FirstOrDefault(line => line.StartsWith("VmRSS:"));
                        string cmdLine = File.ReadAllText(dir + "/cmdline").TrimEnd('\0').Replace('\0', ' ');
                        obj.OwnerUid = status.First(line => line.StartsWith("Uid:")).Split('\t')[1];
                        obj.Properties["Name"] = File.ReadAllText(dir + "/comm").TrimEnd('\n');
                        obj.Properties["ProcessId"] = pid;
                        obj.Properties["WorkingSetSize"] = rss == null ? 0UL : ulong.Parse(rss.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
                        // An ended process that is not yet collected has no command line, and WMI gives
                        // null for one that it may not read.
                        obj.Properties["CommandLine"] = cmdLine.Length == 0 ? null : cmdLine;
                        obj.Properties["CreationDate"] = ToDmtfDateTime(bootTime.AddSeconds(startTicks / TicksPerSecond));
                    }
                    else
                    {
                        double cpuSeconds = (double.Parse(fields[11]) + double.Parse(fields[12])) / TicksPerSecond;
                        double elapsed = upTime - startTicks / TicksPerSecond;
                        obj.Properties["IDProcess"] = pid;
                        obj.Properties["PercentProcessorTime"] = elapsed > 0 ? (ulong)(cpuSeconds * 100 / elapsed) : 0UL;
                    }
                    result.Add(obj);
                }
                catch (IOException)
                {
                    // The process ended while it was read; WMI's snapshot would not hold it.
                }
            }
            return result;
        }

        public void Dispose()
        {
        }

        private static string ToDmtfDateTime(DateTime local)
        {
            int offset = (int)TimeZoneInfo.Local.GetUtcOffset(local).TotalMinutes;
            return local.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString("000");
        }
    }

    /// <summary>
    /// ManagementDateTimeConverter: WMI's DMTF date form, yyyyMMddHHmmss.ffffff+UUU with UUU the
    /// minutes from UTC.
    /// </summary>
    public static class ManagementDateTimeConverter
    {
        public static DateTime ToDateTime(string dmtfDate)
        {
            DateTime time = DateTime.ParseExact(dmtfDate.Substring(0, 21), "yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture);
            int offset = int.Parse(dmtfDate.Substring(21), CultureInfo.InvariantCulture);
            return DateTime.SpecifyKind(time.AddMinutes(-offset), DateTimeKind.Utc).ToLocalTime();
        }
    }
}
