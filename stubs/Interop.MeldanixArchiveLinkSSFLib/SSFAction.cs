// Stand-in for MeldanixArchiveLinkSSFLib.SSFAction of the ArchiveLink SSF COM library.
namespace MeldanixArchiveLinkSSFLib
{
    /// <summary>What <see cref="SSFOperationClass.Execute"/> does.</summary>
    public enum SSFAction
    {
        SSF_VALIDATE,
        SSF_REQUEST_LOAD_CERTIFICATE,
        SSF_REQUEST_REMOVE_CERTIFICATE,
        SSF_REQUEST_CREATE_PAB,
        SSF_REQUEST_REMOVE_PAB,
        /// <summary>Creates the address book when it is missing (saves the PSE).</summary>
        SSF_UPDATE_SAVE_PSE,
    }
}
