namespace Meldanix.PlatterManagement
{
    public enum FileScrubMethod : long
    {
        FileScrub_None = 0,
        FileScrub_Scrub = 1
    };
}
