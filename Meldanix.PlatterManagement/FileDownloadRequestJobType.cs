/*
 * File download request job kinds; None (0) is the only value defined.
 */
namespace Meldanix.PlatterManagement
{
    public enum FileDownloadRequestJobType : int
    {
        None = 0
    }
}
