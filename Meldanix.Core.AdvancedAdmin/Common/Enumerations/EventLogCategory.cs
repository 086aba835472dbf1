/*
 * Event log categories backed by short, so each converts to a short without narrowing; Information
 * is 1, counting up to Datasource at 5.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum EventLogCategory : short
    {
        Unknown = 0,
        Information,
        Setup,
        Connection,
        ConfigurationFile,
        Datasource,
    }
}
