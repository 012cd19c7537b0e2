namespace GriffinProcesses
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Management;
    using System.Windows.Forms;

    /// <summary>
    /// MainForm .
    /// </summary>
    public partial class MainForm : Form
    {
        private Timer updateTimer;

        /// <summary>
        /// Main Window for GriffinProcesses
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // The columns bind by DataPropertyName to ProcessInfo properties, so renaming a
            // property breaks its column.
            this.dataGridView.AutoGenerateColumns = false;

            LoadProcessList();

            updateTimer = new Timer();
            // Each tick reruns both WMI queries on the UI thread.
            updateTimer.Interval = 5000; // 5 sec
            updateTimer.Tick += new EventHandler(updateTimer_Tick);

            updateTimer.Start();
        }

        /// <summary>
        /// Any failure during a refresh is ignored, so the grid keeps its last list until a later
        /// tick succeeds.
        /// </summary>
        private void updateTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                LoadProcessList();
            }
            catch (Exception)
            {
            }
        }

        private void LoadProcessList()
        {
            // A list of process information.
            List<ProcessInfo> processInfoList = new List<ProcessInfo>();

            // A dictionary of cpu usages so it can be merged into the processInfoList later
            Dictionary<UInt32, UInt64> dict = new Dictionary<UInt32, UInt64>();

            // CPU figures come from a second WMI class keyed by process id, so they are gathered
            // first and joined by id below.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PerfFormattedData_PerfProc_Process"))
            using (ManagementObjectCollection results = searcher.Get())
            {
                foreach (ManagementObject obj in results)
                {
                    // Add data to the dictionary
                    dict[(UInt32)obj["IDProcess"]] = (UInt64)obj["PercentProcessorTime"];
                    obj.Dispose();
                }
            }


            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Process"))
            using (ManagementObjectCollection results = searcher.Get())
            {
                foreach (ManagementObject obj in results)
                {
                    string processesName = obj["Name"].ToString(); //Get the name of all processes
                    if (processesName == "java.exe") // If the name equal "java.exe"
                    {
                        // GetOwner is a WMI method call for each Java process; where it fails, Domain
                        // and User are null and read as empty.
                        ManagementBaseObject inPar = obj.InvokeMethod("GetOwner", null, null); // Get Owner
                        string domain = Convert.ToString(inPar["Domain"]); // Get domain
                        string user = Convert.ToString(inPar["User"]); // Get user
                        inPar.Dispose();

                        ProcessInfo info = new ProcessInfo();
                        info.ProcessId = (UInt32)obj["ProcessId"]; // Get process id
                        // A process that starts between the two queries has no CPU entry and keeps
                        // zero.
                        if (dict.ContainsKey(info.ProcessId))
                            info.CpuUsagePercent = dict[info.ProcessId];
                        // WorkingSetSize is in bytes; 52428800 bytes shows as 51200 KB.
                        info.MemoryUsageKB = (UInt64)obj["WorkingSetSize"] / 1024; // Get working set size in KB
                        info.User = domain + "\\" + user; // Get User Name
                        // CommandLine is null for processes the caller may not inspect, and reads as
                        // empty; running elevated lets more of them be read.
                        info.CommandLine = Convert.ToString(obj["CommandLine"]); // Get the Command Line
                        string startTime = obj["CreationDate"].ToString(); // Get start time
                        info.StartTime = ManagementDateTimeConverter.ToDateTime(startTime);

                        // Determine the type of process
                        if (info.CommandLine.Contains("ocean.server.Main"))
                        {
                            info.ProcessType = GriffinProcesses.ProcessType.GriffinDB;
                        }
                        else if (info.CommandLine.Contains("processmanager.server.Server"))
                        {
                            info.ProcessType = GriffinProcesses.ProcessType.ServiceManager;
                        }
                        else if (info.CommandLine.Contains("com.brareto.rtengine.GAppEngine"))
                        {
                            info.ProcessType = GriffinProcesses.ProcessType.Gapp;
                            // Takes the last space-separated argument as the application; with
                            // arguments "-cfg C:\apps\Pump1", AppInfo becomes "Pump1" after the
                            // backslash step.
                            info.AppInfo = info.CommandLine.Substring(info.CommandLine.LastIndexOf(' ') + 1);
                            // The test is greater than zero, so a backslash in the first position
                            // is kept.
                            if (info.AppInfo.LastIndexOf('\\') > 0)
                                info.AppInfo = info.AppInfo.Substring(info.AppInfo.LastIndexOf('\\') + 1);
                        }
                        else if (info.CommandLine.Contains("com.brareto.datalinks.DataLinkApplication"))
                        {
                            info.ProcessType = GriffinProcesses.ProcessType.Link;
                            info.AppInfo = info.CommandLine.Substring(info.CommandLine.LastIndexOf(' ') + 1);
                            if (info.AppInfo.LastIndexOf('\\') > 0)
                                info.AppInfo = info.AppInfo.Substring(info.AppInfo.LastIndexOf('\\') + 1);
                        }
                        else if (info.CommandLine.Contains("com.brareto.models.genetictrainer.runtime.GeneticTrainerApp"))
                        {
                            info.ProcessType = GriffinProcesses.ProcessType.GeneticTrainer;
                            info.AppInfo = info.CommandLine.Substring(info.CommandLine.LastIndexOf(' ') + 1);
                            if (info.AppInfo.LastIndexOf('\\') > 0)
                                info.AppInfo = info.AppInfo.Substring(info.AppInfo.LastIndexOf('\\') + 1);
                        }
                        else if (info.CommandLine.Contains("com.brareto.maingui.MainApp"))
                        {
                            info.ProcessType = GriffinProcesses.ProcessType.GUI;
                        }

                        // Set again every refresh, since each refresh builds fresh ProcessInfo
                        // objects and flags are worked out anew.
                        info.Zombie = false;
                        processInfoList.Add(info); // Add Info
                    }
                    obj.Dispose();
                }
            }

            // CompareTo reverses the usual order, so this puts the newest process first and the
            // oldest last.
            processInfoList.Sort(); // Sorted by start time - see ProcessInfo.CompareTo()

            // Determine if there are any zombie processes
            // For each process, go through previously eliminated processes to see if that application already appears in the list
            for (int i = 1; i < processInfoList.Count; i++)
            {
                // The database, service manager and GUI carry no AppInfo, so matching them by
                // AppInfo would flag every second instance of them.
                if (processInfoList[i].ProcessType == GriffinProcesses.ProcessType.GriffinDB ||
                     processInfoList[i].ProcessType == GriffinProcesses.ProcessType.ServiceManager ||
                     processInfoList[i].ProcessType == GriffinProcesses.ProcessType.GUI)
                {
                    continue;
                }

                for (int j = 0; j < i; j++)
                {
                    if ((processInfoList[i].ProcessType == processInfoList[j].ProcessType) &&
                        (processInfoList[i].AppInfo == processInfoList[j].AppInfo))
                    {
                        // This is a zombie process
                        processInfoList[i].Zombie = true;
                        // Changing AppInfo here is safe for later comparisons only because of the
                        // break below and because j always stays below i.
                        processInfoList[i].AppInfo = processInfoList[i].AppInfo + " (Zombie)";
                        break;
                    }
                }
            }

            // Set Datasource for datagrid
            this.dataGridView.DataSource = processInfoList;
        }

        // Highlight background of certain rows
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Get data source
            List<ProcessInfo> processInfoList = (List<ProcessInfo>)dataGridView.DataSource;
            // This walks every row each time any cell is formatted, and it depends on the grid
            // rows being in the same order as the bound list.
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                if (processInfoList[i].Zombie)
                    dataGridView.Rows[i].DefaultCellStyle.BackColor = Color.LightSalmon;
            }
        }
    }
}
