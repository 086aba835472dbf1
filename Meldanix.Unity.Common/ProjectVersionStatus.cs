namespace Meldanix.Unity.Common
{
    /// <summary>
    /// An enum for the versions of a project status.
    /// </summary>
    public enum ProjectVersionStatus
    {
        /// <summary>
        /// NotIdentified is zero, so an unset status reads as NotIdentified.
        /// </summary>
        NotIdentified = 0,
        Unpublished = 1,
        Published = 2,
        Active = 3,
        Deleted = 4,
        DifferentVersionDeployed = 5,
        LatestVersionDeployed = 6,
        NotDeployed = 7,
        /// <summary>Saved and not yet published (the same code as Unpublished).</summary>
        Saved = Unpublished,
        DeletedVersion = Deleted,
    }
}
