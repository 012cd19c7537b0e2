namespace GriffinProcesses
{
    using System;
    using System.Diagnostics;
    using System.Security.Principal;
    using System.Windows.Forms;

    /// <summary>
    /// Program .
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Without elevation the program relaunches itself through the runas verb and the
            // current instance quits, so the UAC prompt comes before any window.
            if (!IsAdministrator())
            {
                var exeName = Process.GetCurrentProcess().MainModule.FileName;
                var startInfo = new ProcessStartInfo(exeName) { Verb = "runas" };
                // If the user refuses the UAC prompt, Process.Start throws a Win32Exception, which
                // is not caught here.
                Process.Start(startInfo);
                // No message loop is running yet, so the return below is what actually ends this
                // instance.
                Application.Exit();
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        /// <summary>
        /// IsAdministrator .
        /// </summary>
        /// <returns>true if the process is running in Administrator Privileges</returns>
        private static bool IsAdministrator()
        {
            // Check that process is elevated
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            // Under UAC an unelevated admin token reports false here, which triggers the relaunch.
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
