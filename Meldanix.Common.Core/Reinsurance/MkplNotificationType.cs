/*
 * Marketplace notification kinds, with explicit values 0 to 3.
 */
namespace Meldanix.Common.Core.Reinsurance {
    public enum MkplNotificationType {
        NewBid = 0,
        AcceptBid = 1,
        RejectBid = 2,
        BindCase = 3,
    }
}
