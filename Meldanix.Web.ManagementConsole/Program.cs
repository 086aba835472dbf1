using System;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Starts the console: its main window lists the web applications of this machine's IIS and
    /// edits the chosen one's Web.config.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.Run(new AdminConsole());
        }
    }
}
