namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Interface to call into the Meldanix.Core.IUserInfo class.
    /// </summary>
    public interface ICoreAbsUserInfo
    {
        /// <summary>
        /// Gets the user's ID.
        /// </summary>
        long ID { get; }

        /// <summary>
        /// Gets the user's user name value.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the user's Real Name value.
        /// </summary>
        string RealName { get; }

        /// <summary>
        /// Gets the user's Display Name value.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the user's email address.
        /// </summary>
        string EmailAddress { get; }

        /// <summary>
        /// Gets the user's InstitutionID.
        /// </summary>
        long InstitutionID { get; }

        /// <summary>
        /// Gets the IsDeleted value of the user.
        /// </summary>
        bool IsDeleted { get; }

        /// <summary>
        /// Gets the IsServiceAccount value of the user.
        /// </summary>
        bool IsServiceAccount { get; }

        /// <summary>
        /// Returns true if the user is a super user.  
        /// </summary>
        bool IsSuperUser { get; }
    }
}
