namespace Meldanix.Core.License
{
    /// <summary>
    /// The approval state of a license
    /// </summary>
    public enum ApprovalStatus
    {
        /// <summary>
        /// Not yet sent in, or approved/denied
        /// </summary>
        None,

        /// <summary>
        /// Approved
        /// </summary>
        Approved,

        /// <summary>
        /// Denied
        /// </summary>
        Denied,

        /// <summary>
        /// Error retrieving value
        /// </summary>
        Error
    }
}
