namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core
{
    /// <summary>
    /// Identifies the type of a user.
    /// </summary>
    internal enum CoreAbsUserType : long
    {
        /// <summary>
        /// Zero is the default, so an unset user type reads as OnBase.
        /// </summary>
        OnBase = 0,
        Patient = 1,
        Constituency = 2,
        External = 3,
        Portal = 4,
        /// <summary>
        /// Values are explicit and contiguous from 0 to 5.
        /// </summary>
        ExternalPhysician = 5,
    }
}
