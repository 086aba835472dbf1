/*
 * Reads DDS configuration: the full settings object, the emergency-mode and
 * deprecation-warning-disable flags, and the number of enabled DDS servers.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IDDSSettingsDataAccess
    {
        DDSSettings GetDDSSettings();
        bool GetDDSEmergencyModeStatus();
        bool GetDDSDeprecationWarningDisableStatus();
        long GetEnabledDDSServerCount();
    }
}
