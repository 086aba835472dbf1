namespace Meldanix.Core.AdministrationServices
{
    /// <summary>
    /// The result of an action/evaluation.
    /// </summary>
    public enum Result : long
    {
        /// <summary>
        /// Corresponds to <see cref="Toggle.Assign"/>.
        /// The named license was assigned.
        /// The access setting was turned on.
        /// </summary>
        Assigned = 0,

        /// <summary>
        /// Corresponds to <see cref="Toggle.Remove"/>.
        /// The named license was removed/set to Invalid.
        /// The access setting was turned off.
        /// </summary>
        Removed = 1,

        /// <summary>
        /// The <see cref="Toggle"/> failed because of some OnBase state.
        /// </summary>
        NotApplicable = 2,

        /// <summary>
        /// Corresponds to <see cref="Toggle.Assign"/>.
        /// The named license was not assigned as there are not any available.
        /// </summary>
        NoLicenseAvailable = 3,
        Success = 4,

        /// <summary>The Unity API's name for <see cref="NoLicenseAvailable"/>.</summary>
        LicenseUnavailable = NoLicenseAvailable,
    }
}
