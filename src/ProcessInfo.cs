namespace GriffinProcesses
{
    using System;

    /// <summary>
    /// ProcessType .
    /// </summary>
    public enum ProcessType
    {
        /// <summary>
        /// Process is a Griffin Server Application
        /// </summary>
        Gapp,

        /// <summary>
        /// Process is a Griffin Data Link
        /// </summary>
        Link,

        /// <summary>
        /// Process is a Griffin Genetic Trainer
        /// </summary>
        GeneticTrainer,

        /// <summary>
        /// The process is a Griffin GUI
        /// </summary>
        GUI,
        
        /// <summary>
        /// Process is a Griffin DB
        /// </summary>
        GriffinDB,
        
        /// <summary>
        /// Process is Griffin Service Manager
        /// </summary>
        ServiceManager
    }

    /// <summary>
    /// ProcessInfo .
    /// </summary>
    public class ProcessInfo : IComparable<ProcessInfo>
    {
        /// <summary>
        /// Gets or sets ProcessId.
        /// </summary>
        public UInt32 ProcessId { get; set; }

        /// <summary>
        /// Gets or sets Type.
        /// </summary>
        public ProcessType ProcessType { get; set; }

        /// <summary>
        /// Gets or sets TypeString.
        /// </summary>
        public string ProcessTypeString
        {
            // An unmatched java.exe keeps the default type Gapp, the first enum member, and shows
            // as Application with no AppInfo.
            get
            {
                // These texts are what the Process Type column shows through ProcessTypeString.
                switch (this.ProcessType)
                {
                    case ProcessType.Gapp:
                        return "Application";
                    case ProcessType.Link:
                        return "Data Link";
                    case ProcessType.GeneticTrainer:
                        return "Genetic Trainer";
                    case ProcessType.GUI:
                        return "User Interface";
                    case ProcessType.GriffinDB:
                        return "Griffin DB Service";
                    case ProcessType.ServiceManager:
                        return "Griffin Service Manager";
                    default:
                        // Reached only for a value added to ProcessType without a case here.
                        return "";
                }
            }
        }

        /// <summary>
        /// Gets or sets StartTime.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets StartTimeString.
        /// </summary>
        public string StartTimeString { get { return this.StartTime.ToString("yyyy-MM-dd HH:mm:ss"); } }

        /// <summary>
        /// Gets or sets User.
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Gets or sets the application info (for Links and Gapps).
        /// </summary>
        public string AppInfo { get; set; }

        /// <summary>
        /// Gets or sets Command Line.
        /// </summary>
        public string CommandLine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Zombie.
        /// </summary>
        public bool Zombie { get; set; }

        /// <summary>
        /// Gets or sets MemoryUsageKB.
        /// </summary>
        public UInt64 MemoryUsageKB { get; set; }

        /// <summary>
        /// Gets or sets CpuUsagePercent.
        /// </summary>
        public UInt64 CpuUsagePercent { get; set; }

        /// <summary>
        /// Implement IComparable.CompareTo.
        /// </summary>
        /// <param name="other">other ProcessInfo object to compare to</param>
        /// <returns>number indicating which object is greater than the other</returns>
        public int CompareTo(ProcessInfo other)
        {
            // The order is reversed on purpose: a later StartTime sorts first. A null other
            // throws.
            return other.StartTime.CompareTo(this.StartTime);
        }
    }
}
