/*
 * NONE is 0, so an unassigned value of this type reads as NONE.
 */
namespace Meldanix.Common.Core
{
    public enum DocTrackExpirationType
    {
        NONE,
        Cycle,
        Period,
        Keyword,
        Date,
    }
}
