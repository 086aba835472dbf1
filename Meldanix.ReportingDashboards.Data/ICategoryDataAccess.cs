using System.Collections;
using System.Collections.Generic;
using FenteLor;

namespace Meldanix.ReportingDashboards.Data
{
    /// <summary>
    /// An <see cref="ICategoryDataAccess"/> interface for accessing the database.
    /// </summary>
    public interface ICategoryDataAccess
    {
        /// <summary>
        /// Insert a category into the backend datasource.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource where the category should be stored.</param>
        /// <param name="categoryConfig">The configuration of the category.</param>
        bool Insert(string dataSourceName, ICategory categoryConfig);

        /// <summary>
        /// Update a category in the backend datasource.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource where the category should be stored.</param>
        /// <param name="categoryConfig">The configuration of the category.</param>
        long Update(string dataSourceName, ICategory categoryConfig);

        /// <summary>
        /// Deletes a category from the backend datasource.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource where the category should be stored.</param>
        /// <param name="categoryID">The category ID to delete.</param>
        bool Delete(string dataSourceName, long categoryID);

        /// <summary>
        /// Retrieves the configuration of a given category by ID number.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource where the category should be retrieved.</param>
        /// <param name="categoryID">The ID of the category to retrieve.</param>
        /// <returns>
        /// The configuration for the category for the specified ID.
        /// </returns>
        dashboardcategory GetConfigurationByID(string dataSourceName, long categoryID);

        /// <summary>
        /// Checks for existence without loading the category configuration.
        /// </summary>
        bool CategoryExists(string dataSourceName, long categoryID);

        /// <summary>
        /// Get access flags for a user for a category
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <param name="categorynum">category number</param>
        /// <param name="usernum">user number to get access flags for</param>
        /// <returns>Returns access flags for the user for the category</returns>
        long? GetUserAccessFlagsForCategory(string dataSourceName, long categorynum, long usernum);

        /// <summary>
        /// Get the assigned users access info for the category
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <param name="categorynum">category number</param>
        /// <param name="usernum">user number to get access info for</param>
        /// <returns>Returns the dashboardxcategory information for security of the category</returns>
        IEnumerable<dashboardcategoryxuser> GetCategoryXUserForUser(string dataSourceName, long categorynum, long usernum);
    }
}
