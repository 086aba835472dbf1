// Stand-in for MeldanixArchiveLinkSSFLib.SSFResultCode of the ArchiveLink SSF COM library.
namespace MeldanixArchiveLinkSSFLib
{
    /// <summary>The outcome of <see cref="SSFOperationClass.Execute"/>; only SSF_OK is success.</summary>
    public enum SSFResultCode
    {
        SSF_OK = 0,
        SSF_API_INVALID_INPUT,
        SSF_API_NOPROFILE,
        SSF_API_WRONG_PASSWORD,
        SSF_API_PROFILE_EXISTS,
        SSF_API_NOCERTIFICATE,
        SSF_API_INVALID_CERTIFICATE,
        SSF_API_SIGNATURE_INVALID,
        SSF_API_ERROR,
    }
}
