/*
 * The explicit values keep each member's number fixed even if the members are reordered.
 */
namespace Meldanix.Common.Core.WorkView {
    public enum DataPresenterDataSourceType {
        LegacyView = 0,
        WorkFlowQueueSpecific = 1,
    }
}
