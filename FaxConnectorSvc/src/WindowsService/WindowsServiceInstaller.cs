/*
 * Registers the service with Windows at install time: it runs as LocalSystem, starts
 * automatically, and writes to its own event log and source under the same names the service
 * constructor uses.
 */
using System.Configuration.Install;
using System.ServiceProcess;
using System.Diagnostics;
using System.ComponentModel;

namespace WindowsService {
    [RunInstaller(true)]
    public class WindowsServiceInstaller : Installer {
        /// <summary>
        /// Used as both service name and display name.
        /// </summary>
        public const string SERVICENAME = "Meldanix Fax Connector Service";
        /// <summary>
        /// GetEventLog in the service searches for this same literal.
        /// </summary>
        public const string LOGNAME = "Meldanix Fax Connector";

        public WindowsServiceInstaller() {
            EventLogInstaller eventLogInstaller = null;

            try {
                ServiceProcessInstaller processInstaller = new ServiceProcessInstaller();
                ServiceInstaller serviceInstaller = new ServiceInstaller();

                // Service will run under local system context.
                processInstaller.Account = ServiceAccount.LocalSystem;
                // LocalSystem needs no credentials, so both stay null.
                processInstaller.Username = null;
                processInstaller.Password = null;

                serviceInstaller.DisplayName = SERVICENAME;
                serviceInstaller.StartType = ServiceStartMode.Automatic;
                serviceInstaller.Description = "Provides automatic import of faxes from a Fax server into a Meldanix Document Management System using configured rules.";
                serviceInstaller.ServiceName = SERVICENAME; // ServiceName must match servicename in Main thread
                // Clearing removes the default child event log installer, so the source is
                // registered only in the custom log added below; a source can belong to one log
                // only.
                serviceInstaller.Installers.Clear();

                // Event Log Settings
                eventLogInstaller = new EventLogInstaller();
                eventLogInstaller.Log = LOGNAME;
                eventLogInstaller.Source = SERVICENAME;

                Installers.Add(processInstaller);
                Installers.Add(serviceInstaller);
                Installers.Add(eventLogInstaller);
            }
            catch {
                // The exception is swallowed, so installation continues with whichever installers
                // were already added.
                if(eventLogInstaller != null) eventLogInstaller.Dispose();
            }
        }
    }
}
