/*
 * Active is 0, Inactive is 1 and Enabled is 2, so the default value is Active.
 */
namespace Meldanix.Common.Core
{
    public enum DocTrackActiveStatus
    {
        Active,
        Inactive,
        Enabled,
    }
}
