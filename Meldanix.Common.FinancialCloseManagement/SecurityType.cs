namespace Meldanix.Common.FinancialCloseManagement
{
    /// <summary>
    /// Enumeration of all possible security groups in the system.
    /// </summary>
    /// <remarks><para>The first <see cref="MaxRoleSecurityType"/> security types require that only one user is a member of each high-level role at one time.  
    /// As such, whenever setting one of these security types, one should also remember to remove the user from the previously held role.
    /// </para></remarks>
    public enum SecurityType : long
    {
        /// <summary>
        /// The single user in this security group is deemed to be a system administrator.
        /// </summary>
        AfrmAdministrators = 1,

        /// <summary>
        /// The single user in this security group is deemed to be a power user.
        /// </summary>
        PowerUsers = 2,

        /// <summary>
        /// The single user in this security group is deemed to be a general user.
        /// </summary>
        GeneralUsers = 3,

        /// <summary>
        /// The single user in this security group is deemed to be a template approver.
        /// </summary>
        TemplateApprovers = 9,

        /// <summary>
        /// The single user in this security group is deemed to be a finance consultant.
        /// </summary>
        AfrmConsultants = 10,

        /// <summary>
        /// The single user in this security group is deemed to be an auditor.
        /// </summary>
        Auditors = 11,

        /// <summary>
        /// The single user in this security group is a process group owner.
        /// </summary>
        ProcessGroupOwners = 12,

        /// <summary>
        /// The maximum number of available SecurityType enums that require one single user to be a member of the associated role.
        /// </summary>
        MaxRoleSecurityType = ProcessGroupOwners, //keep this equal to the maximum assigned role SecurityType

        /// <summary>
        /// The security type governing notification options.
        /// </summary>
        NotificationOptions = 50
    }
}
