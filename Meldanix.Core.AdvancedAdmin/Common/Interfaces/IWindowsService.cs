/*
 * Windows service settings using ServiceStartMode from System.ServiceProcess, where only
 * ServiceName is settable.
 */
using System.ServiceProcess;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IWindowsService
    {
        string ServiceName { get; set; }
        string ServiceDisplayName { get; }
        string ServiceDescription { get; }
        ServiceStartMode ServiceStartMode { get; }
    }
}
