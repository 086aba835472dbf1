/*
 * Declares checks on a user's access to categories, plus serializing a category.
 */
namespace Meldanix.ReportingDashboards.Services
{
    using Meldanix.ReportingDashboards.Shared.Enumerations;
    using Meldanix.ReportingDashboards.Shared;
    using Meldanix.Public;
    using FenteLor;

    /// <summary>
    /// CategoryService provides services on categories and the users' access to them.
    /// </summary>
    public interface ICategoryService
    {
        bool HasAccessLevel(ISession session, long categoryID, CategoryXUserFlags flag);

        /// <summary>
        /// Two overloads: this one yields nullable flags through out, and the other returns the
        /// dashboardcategoryxuser row.
        /// </summary>
        void GuardVerifyUserCanAccess(ISession session, long categoryID, out long? userAccessFlags);

        dashboardcategoryxuser GuardVerifyUserCanAccess(ISession session, long categoryID);

        /// <summary>
        /// dbTables is a params array, so callers may pass no table names.
        /// </summary>
        IElement SerializeCategory(ISession session, long categoryID, params string[] dbTables);

        /// <summary>
        /// Takes a data source name and explicit user ID, not a session.
        /// </summary>
        dashboardcategoryxuser GetUserAccessForCategory(string dataSourceName, long categoryId, long userId);
    }
}
