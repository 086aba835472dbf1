namespace Meldanix.Common.FinancialCloseManagement
{
    /// <summary>
    /// Describes the <see cref="Role"/> enumeration that describes the various permission levels for a <see cref="CloseProcess"/>.
    /// </summary>
    public class Process
    {
        /// <summary>
        /// Enumeration that describes all possible security role levels for a <see cref="CloseProcess"/> user assignnment.
        /// </summary>
        [System.Flags]
        public enum Role
        {
            /// <summary>
            /// The user is a General User and has the lowest level of permissions.
            /// For more information about rights, see the help topic, General Users.
            /// </summary>
            GeneralUser = 0,

            /// <summary>
            /// The user is a Power User and has the power to perform all administrative activities except 
            /// those that are only available to template approvers.
            /// </summary>
            PowerUser = 0x1 << 0,

            /// <summary>
            /// The user is a template approver.
            /// </summary>
            TemplateApprover = 0x1 << 1,

            /// <summary>
            /// The user is a poster with all of the Power User rights as well as additional permissions.
            /// </summary>
            Poster = 0x1 << 2,

            /// <summary>
            /// The user is a process group owner with all the rights of a Power User except for deleting
            /// the process, intermediate calendar years, and template overrides.
            /// </summary>
            Publisher = 0x1 << 3,

            /// <summary>
            /// The user can only view, not modify any configuration with all the power of a general user
            /// except making modifications to any activities.
            /// </summary>
            ReadOnlyUser = 0x1 << 4,

            /// <summary>
            /// The user has all rights other than being read only.
            /// </summary>
            AllExceptReadOnly = (Role.Publisher << 1) - 1
        }
    }
}
