using Meldanix.Public;
using Meldanix.ReportingDashboards.Enumerations;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using System;

namespace Meldanix.ReportingDashboards
{
    /// <summary>
    /// Interface for categories
    /// </summary>
    public interface ICategory
    {
        /// <summary>
        /// The ID of the category
        /// </summary>
        long ID { get; }

        /// <summary>
        /// The Name of the category
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The Localized Name of the category
        /// </summary>
        string NameLocalized { get;}

        /// <summary>
        /// The Description of the category
        /// </summary>
        string Description { get; }

        /// <summary>
        /// The Date the category was created
        /// </summary>
        DateTime CreateDate { get; }

        /// <summary>
        /// The ID of the category Icon
        /// </summary>
        long IconID { get; }

        /// <summary>
        /// The ID of the category owner
        /// </summary>
        long OwnerID { get; }

        /// <summary>
        /// Checks if category has a specific AccessLevel
        /// </summary>
        /// <param name="session">valid session</param>
        /// <param name="flag">access level to check</param>
        /// <returns>true if the access level is granted, otherwise false</returns>
        bool HasAccessLevel(ISession session, CategoryXUserFlags flag);

        /// <summary>
        /// Gets the DataObject associated with this instance
        /// </summary>
        dashboardcategory GetDataObject();
    }
}
