/*
 * Two notification source values: Global at zero and Types at one.
 */
namespace Meldanix.Entity
{
    public enum NotificationSources
    {
        Global  = 0x00,
        Types   = 0x01,
    }
}
