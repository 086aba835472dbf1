namespace Meldanix.Core.Forms.Services
{
    /// <summary>
    /// Service that checks permissions
    /// </summary>
    public interface IPermissionService
    {
        /// <summary>
        /// Checks Electronic Form Processing component is installed
        /// </summary>
        /// <param name="session">The session to use,<see cref="ISession"/></param>
        /// <returns>
        /// true: licensed, otherwise false
        /// </returns>
        bool IsDatabaseLicensedForEForms(ISession session);

        /// <summary>
        /// Checks if form management rights exist for the given session.
        /// </summary>
        /// <returns>If the person has form management rights, returns true.</returns>
        bool CanAccessFormsInClient(ISession session);
    }
}
