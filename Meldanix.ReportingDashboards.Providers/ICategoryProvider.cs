namespace Meldanix.ReportingDashboards.Providers
{
    /// <summary>
    /// ICategoryProvider defines a service to retrieve ICategory objects.
    /// ICategoryProvider follows the provider pattern.
    /// </summary>
    public interface ICategoryProvider
    {
        /// <summary>
        /// Looks up by ID with no session, so no user check is implied.
        /// </summary>
        ICategory FromID(string dataSourceName, long id);

        /// <summary>
        /// Passes the user's access flags back as a plain long. The service version uses a long?.
        /// </summary>
        void GuardVerifyUserCanAccess(ISession session, long categoryID, out long userAccessFlags);
    }
}
