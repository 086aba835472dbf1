using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
    /// <summary>
    /// Describes the different types of archive actions
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Standard document archive pass
        /// </summary>
        Archive,
        /// <summary>
        /// Archived successfully
        /// </summary>
        ArchiveSuccess,
        /// <summary>
        /// Failed archive due to no keywords set
        /// </summary>
        ArchiveFailure,
        /// <summary>
        /// Site creation pass
        /// </summary>
        SiteCreation
    }
}
