/*
 * Seven sources of a change event, with explicit values from 0 to 6.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum ChangeEventSource {
        IntegrationServer = 0,
        Core = 1,
        UserInterface = 2,
        TenantSnapshotCreation = 3,
        Client = 4,
        DL = 5,
        ConfigurationClient = 6,
    }
}
