using Meldanix.Common;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Core.Configuration;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core
{
    /// <summary>
    /// Defines the Category object for Reporting Dashboards. It holds data and metadata about a Dashboard object.
    /// </summary>
    /// <remarks>
    /// Since a Category is read-only, it does not have the ApplyCommand method to be changed dynamically.
    /// </remarks>
    public class Category : ConfigObject<dashboardcategory>, ICategory
    {
        #region Member Variables

        ICategoryDataAccess _dataAccess;
        IProductAccessService _productAccessService;

        #endregion

        #region Constructor

        /// <summary>
        /// Added this constructor to keep Data Dictionary checks satisfied. DO NOT USE.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public Category()
        {
        }

        /// <summary>
        /// Constructor to create new Category.
        /// </summary>
        /// <param name="data">Dashboard from Database</param>
        internal Category(dashboardcategory data, ICategoryDataAccess dataAccess, IProductAccessService productAccessService) : base(data)
        {
            // Both services are required because HasAccessLevel uses them on every call.
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            Guard.VerifyArgumentNotNull(productAccessService, nameof(productAccessService));

            _dataAccess = dataAccess;
            _productAccessService = productAccessService;
        }

        #endregion

        #region ConfigObject Overrides

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <param name="dashboardModule"></param>
        /// <param name="fromElem"></param>
        public override void Initialize(IDashboardModule dashboardModule, Element fromElem)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <returns></returns>
        public override Element ToElement()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region ICategory Members

        /// <summary>
        /// Category ID
        /// </summary>
        public override long ID
        {
            get { return dataObject.categorynum; }
            internal set { dataObject.categorynum = value; }
        }

        public override ICoreAbsLockable LockScope => throw new NotImplementedException();

        /// <summary>
        /// Gets the type of the lock.
        /// </summary>
        /// <value>
        /// The type of the lock.
        /// </value>
        public override ConfigLockType LockType
        {
            get { return ConfigLockType.Category; }
        }

        public override string Name
        {
            get { return dataObject.categoryname; }
            set { dataObject.categoryname = value; }
        }
        /// <summary>
        /// No separate localized text is stored; this returns the stored name unchanged.
        /// </summary>
        public string NameLocalized
        {
            get { return Name; }
        }
        public override string Description
        {
            get { return dataObject.description; }
            set { dataObject.description = value; }
        }
        public override DateTime CreateDate
        {
            get { return dataObject.createdate; }
        }
        public long IconID
        {
            get { return dataObject.iconnum; }
            set { dataObject.iconnum = value; }
        }
        public string DefaultIconUri
        {
            // No default icon is provided; callers always get an empty string.
            get { return String.Empty; }
        }
        public override long OwnerID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary>
        /// Determins if the user has rights
        /// </summary>
        /// <param name="session">session object file</param>
        /// <param name="flag">CategoryXUserFlags for what rights you want to look for</param>
        /// <returns>true if user has rights, false otherwise</returns>
        public bool HasAccessLevel(ISession session, CategoryXUserFlags flag)
        {
            // A user with the product-wide CanModifyCategories privilege passes every check
            // without a per-category lookup, whatever flag is asked for.
            if (FlagUtility.IsFlagSet(_productAccessService.GetProductPrivilege(session), ProductPrivilegeFlags.CanModifyCategories))
            {
                return true;
            }
            // The per-category lookup runs only when the product privilege is absent; a null
            // result means the user has no row for this category and is denied.
            var accessFlags = _dataAccess.GetUserAccessFlagsForCategory(session.DataSourceName, ID, session.UserID);
            // All bits of the requested flag must be set in the stored access flags for this to
            // return true.
            return accessFlags.HasValue && FlagUtility.IsFlagSet(accessFlags.Value, flag);
        }
        #endregion

        #region Data Access Support
        /// <summary>
        /// Returns a copy so callers cannot change this category's record through the returned
        /// object.
        /// </summary>
        public dashboardcategory GetDataObject()
        {
            return (dashboardcategory)dataObject.Clone();
        }
        #endregion

        public override string ToString() => $"{Name} [#{ID}]";

        /// <summary>
        /// The clone gets a copied record but shares the same data-access and product-access
        /// services.
        /// </summary>
        public override ConfigObject<dashboardcategory> Clone()
        {
            return new Category((dashboardcategory)dataObject.Clone(), _dataAccess, _productAccessService);
        }
    }
}
