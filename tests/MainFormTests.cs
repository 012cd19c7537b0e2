/*
 * Tests the process window end to end by starting real child processes and reading the grid that
 * MainForm fills. Each test writes small shell scripts named like java.exe into its own temporary
 * folder, starts them with chosen command lines, then opens the form and finds rows by their
 * ProcessId cell. The scripts block on reading input, so they stay alive until Dispose kills every
 * recorded process that is still running and deletes the folder. xUnit creates a new instance for
 * each test, so every test gets its own folder and process list. Short sleeps separate start times
 * so that ordering and duplicate detection can be checked.
 */
namespace GriffinProcesses.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// Runs the window on this machine's own processes; each test starts and ends the java.exe
    /// processes it reads.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// A GUID name keeps test instances that run at the same time from sharing or deleting each
        /// other's scripts.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every process a test starts is recorded here, including the sh parent, so that Dispose
        /// can end it.
        /// </summary>
        private readonly List<Process> started = new List<Process>();

        public MainFormTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            // Only live processes are killed, and WaitForExit makes sure each one is gone before
            // the folder holding its script is deleted.
            foreach (Process process in this.started.Where(p => !p.HasExited))
            {
                process.Kill();
                process.WaitForExit();
            }
            // The delete is recursive, so it also removes the scripts written into the folder.
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void StartAsAdministratorOpensTheMainWindow()
        {
            bool opened = false;
            // Application.Idle fires once the message loop that Main starts is idle. The handler
            // records whether a MainForm was open and closes every form, which ends the loop and
            // lets Invoke return. ToList copies OpenForms first because Close changes it during
            // the loop.
            EventHandler closeWindow = (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    opened |= form is MainForm;
                    form.Close();
                }
            };
            Application.Idle += closeWindow;
            try
            {
                // Program.Main is non-public and static, so reflection is needed to reach it.
                // Invoke(null, null) works only if Main takes no parameters.
                typeof(MainForm).Assembly.GetType("GriffinProcesses.Program")
                    .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            finally
            {
                // Unhooking in finally stops this handler from closing the forms of later tests,
                // even if Main throws.
                Application.Idle -= closeWindow;
            }

            Assert.True(opened);
        }

        [Fact]
        public void ListsJavaProcessesNewestFirst()
        {
            // The two-second margin allows the listed start time to fall somewhat before this
            // clock reading.
            DateTime before = DateTime.Now.AddSeconds(-2);
            Process older = this.StartProcess("java.exe", "ocean.server.Main");
            // The 200 ms gap gives the two processes different start times, so their order is
            // decided.
            Thread.Sleep(200);
            Process newer = this.StartProcess("java.exe", "ocean.server.Main");
            // Same arguments but another file name; the test expects this process to be left out
            // of the grid.
            Process other = this.StartProcess("javaw.exe", "ocean.server.Main");

            using (MainForm form = ShowForm())
            {
                List<DataGridViewRow> rows = Rows(form);
                int olderIndex = rows.FindIndex(r => Cell(r, "ProcessId") == older.Id.ToString());
                DataGridViewRow row = rows[olderIndex];

                // Newest first means the older process has the larger row index.
                Assert.True(olderIndex > rows.FindIndex(r => Cell(r, "ProcessId") == newer.Id.ToString()));
                Assert.DoesNotContain(rows, r => Cell(r, "ProcessId") == other.Id.ToString());
                Assert.InRange(DateTime.Parse(Cell(row, "StartTime")), before, DateTime.Now);
                // The User cell is the domain and the login joined by a backslash.
                Assert.Equal(Environment.MachineName + "\\" + Environment.UserName, Cell(row, "User"));
                Assert.True(ulong.Parse(Cell(row, "MemoryKB")) > 0);
            }
        }

        [Fact]
        public void ListsJavaProcessWithNoOwnerOrCommandLine()
        {
            // The java.exe ends at once and its parent leaves it uncollected, so it has no command
            // line; uid 4242 has no login, so its owner lookup fails.
            Process parent = Process.Start(new ProcessStartInfo("sh", "-c \"setpriv --reuid=4242 --regid=4242 --clear-groups " + this.Script("java.exe") + " & echo $!; exec sleep 60\"") { UseShellExecute = false, RedirectStandardOutput = true });
            this.started.Add(parent);
            // The shell echoes $!, the pid of the background job, as one line; it is kept as a
            // string to compare with the ProcessId cell.
            string id = parent.StandardOutput.ReadLine();
            // A background job of a non-interactive shell reads /dev/null, so its read returns and
            // it exits within this pause.
            Thread.Sleep(500);

            using (MainForm form = ShowForm())
            {
                DataGridViewRow row = Rows(form).Single(r => Cell(r, "ProcessId") == id);
                // With no owner the User cell holds only the backslash, the type falls back to
                // Application, and the name is empty.
                Assert.Equal("\\/Application/", Cell(row, "User") + "/" + Cell(row, "ProcessType") + "/" + Cell(row, "AppName"));
            }
        }

        [Fact]
        public void CommandLineGivesTypeAndApplication()
        {
            // Each process maps to its expected "type/name". For example, -cfg C:\apps\Pump1 gives
            // the last path segment, Pump1.
            var expected = new Dictionary<Process, string>
            {
                [this.StartProcess("java.exe", "ocean.server.Main")] = "Griffin DB Service/",
                [this.StartProcess("java.exe", "processmanager.server.Server")] = "Griffin Service Manager/",
                [this.StartProcess("java.exe", @"com.brareto.rtengine.GAppEngine -cfg C:\apps\Pump1")] = "Application/Pump1",
                [this.StartProcess("java.exe", @"com.brareto.datalinks.DataLinkApplication -cfg C:\links\Link7")] = "Data Link/Link7",
                [this.StartProcess("java.exe", "com.brareto.models.genetictrainer.runtime.GeneticTrainerApp Trainer3")] = "Genetic Trainer/Trainer3",
                [this.StartProcess("java.exe", "com.brareto.maingui.MainApp")] = "User Interface/",
                [this.StartProcess("java.exe", "some.other.Main")] = "Application/",
            };

            using (MainForm form = ShowForm())
            {
                foreach (var pair in expected)
                {
                    // Single also fails the test if a pid appears in more than one row.
                    DataGridViewRow row = Rows(form).Single(r => Cell(r, "ProcessId") == pair.Key.Id.ToString());
                    Assert.Equal(pair.Value, Cell(row, "ProcessType") + "/" + Cell(row, "AppName"));
                }
            }
        }

        [Fact]
        public void OlderDuplicatesAreZombiesExceptForServices()
        {
            // The GUID makes this application name unique, so no other test's process can count as
            // its duplicate.
            string app = @"com.brareto.rtengine.GAppEngine -cfg C:\apps\" + Guid.NewGuid().ToString("N");
            Process zombie = this.StartProcess("java.exe", app);
            Process manager = this.StartProcess("java.exe", "processmanager.server.Server");
            Thread.Sleep(200);
            Process current = this.StartProcess("java.exe", app);
            // A second manager is started; being a service, neither copy should be marked as a
            // zombie.
            this.StartProcess("java.exe", "processmanager.server.Server");

            using (MainForm form = ShowForm())
            {
                Func<Process, DataGridViewRow> row = p => Rows(form).Single(r => Cell(r, "ProcessId") == p.Id.ToString());

                Assert.EndsWith(" (Zombie)", Cell(row(zombie), "AppName"));
                Assert.Equal(Color.LightSalmon, row(zombie).DefaultCellStyle.BackColor);
                Assert.DoesNotContain("Zombie", Cell(row(current), "AppName"));
                Assert.NotEqual(Color.LightSalmon, row(current).DefaultCellStyle.BackColor);
                Assert.Equal("", Cell(row(manager), "AppName"));
                Assert.NotEqual(Color.LightSalmon, row(manager).DefaultCellStyle.BackColor);
            }
        }

        [Fact]
        public void TimerRefreshAddsNewAndDropsEndedProcesses()
        {
            Process ending = this.StartProcess("java.exe", "ocean.server.Main");
            using (MainForm form = ShowForm())
            {
                Process later = this.StartProcess("java.exe", "ocean.server.Main");
                ending.Kill();
                ending.WaitForExit();
                // Just after Kill the row is still there, so the grid changes only when it
                // refreshes.
                Assert.Contains(Rows(form), r => Cell(r, "ProcessId") == ending.Id.ToString());

                // Polls for up to seven seconds and pumps messages so that the form's timer can
                // fire and refresh the grid.
                DateTime until = DateTime.Now.AddSeconds(7);
                while (DateTime.Now < until && !Rows(form).Any(r => Cell(r, "ProcessId") == later.Id.ToString()))
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                Assert.Contains(Rows(form), r => Cell(r, "ProcessId") == later.Id.ToString());
                Assert.DoesNotContain(Rows(form), r => Cell(r, "ProcessId") == ending.Id.ToString());
            }
        }

        private static MainForm ShowForm()
        {
            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static List<DataGridViewRow> Rows(MainForm form)
        {
            // The grid is taken to be the form's first control.
            return ((DataGridView)form.Controls[0]).Rows.Cast<DataGridViewRow>().ToList();
        }

        private static string Cell(DataGridViewRow row, string column)
        {
            // Convert.ToString turns a null cell value into an empty string, which the checks for
            // an empty owner and name rely on.
            return Convert.ToString(row.Cells[column].Value);
        }

        /// <summary>
        /// Starts a shell script named fileName, which waits on its input, with the arguments on
        /// its command line.
        /// </summary>
        private Process StartProcess(string fileName, string arguments)
        {
            string path = this.Script(fileName);
            // Mono reads a backslash in the arguments as an escape, so each is doubled.
            Process process = Process.Start(new ProcessStartInfo(path, arguments.Replace(@"\", @"\\")) { UseShellExecute = false, RedirectStandardInput = true });
            // Recorded so that Dispose ends it; its redirected input is never written, so the
            // script waits on read until it is killed.
            this.started.Add(process);
            return process;
        }

        private string Script(string fileName)
        {
            string path = Path.Combine(this.folder, fileName);
            if (!File.Exists(path))
            {
                // The script only reads one line, so its lifetime depends entirely on its input.
                File.WriteAllText(path, "#!/bin/sh\nread line\n");
                // Without the execute bit, Process.Start could not run the script directly through
                // its #! line.
                Process.Start("chmod", "+x " + path).WaitForExit();
            }
            return path;
        }
    }
}
