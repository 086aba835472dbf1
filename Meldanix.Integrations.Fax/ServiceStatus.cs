using System.ServiceProcess;

namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The fax connector service's state as its remote configuration sees it: the DMS server, the
    /// fax server and the Windows service each on its own.
    /// </summary>
    public class ServiceStatus
    {
        public ServerStatus DMSStatus { get; set; } = ServerStatus.DBServiceNotRunning;

        public ServerStatus FaxStatus { get; set; } = ServerStatus.DBServiceNotRunning;

        public ServiceControllerStatus Status { get; set; } = ServiceControllerStatus.Stopped;
    }
}
