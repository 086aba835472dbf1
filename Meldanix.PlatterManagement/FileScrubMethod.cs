/*
 * Names file scrub methods with aliased values, so FILE_SCRUB_OVERWRITE and OneBeltScrub both
 * equal FileScrub_Scrub.
 */
namespace Meldanix.PlatterManagement
{
    public enum FileScrubMethod : long
    {
        FileScrub_None = 0,
        FileScrub_Scrub = 1,
        FILE_SCRUB_NONE = 0,
        FILE_SCRUB_OVERWRITE = 1,
        NoFileScrub = FileScrub_None,
        OneBeltScrub = FileScrub_Scrub
    };
}
