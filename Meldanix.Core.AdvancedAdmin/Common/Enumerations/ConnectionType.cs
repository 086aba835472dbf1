/*
 * How a connection is to be made: Direct is 1, AppServerURL 2 and ExistingSession 3, with Unknown
 * as the default 0.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum ConnectionType
    {
        Unknown = 0,
        Direct,
        AppServerURL,
        ExistingSession
    }
}
