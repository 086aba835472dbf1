/*
 * Wraps one userxlicense row recording that a user holds a named product license. It exposes the
 * assignment data, a product lookup and a lock identity, and saves through the license data-access
 * service. It is built either around an existing row or, for license import and export, from a
 * user, product type and assignment type, stamped with the data source's current time.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    public class AssignedNamedProduct : CoreDataObjectContainerDataSourceBased<userxlicense>, ILockable
    {
        #region Constructors

        /// <summary>
        /// Marked obsolete with error set to true, so any compile-time use of this constructor
        /// fails.
        /// </summary>
        [Obsolete("Do not use", true)]
        public AssignedNamedProduct()
        {
            //Intentionally Empty.
        }

        public AssignedNamedProduct(string dataSourceName, userxlicense uxl)
        {
            this.DataSourceName = dataSourceName;
            this.dataObject = uxl;
        }

        //This is mainly for xml deserialization (used in license import\export).
        public AssignedNamedProduct(User user, ProductType productType, LicenseAssignmentType assignmentType)
        {
            ProductInformation productInformation = ProductInformationMap.GetProductInformation(user.DataSourceName, productType);

            // ProductType.None skips the named check; any other type must be a named product or
            // construction throws.
            if ((productType != ProductType.None) && (!productInformation.IsNamed))
            {
                throw new InvalidOperationException(string.Format("Attempting to create an AssignedNamedProduct instance with a non-named ProductType '({0})'.", (long)productType));
            }

            this.DataSourceName = user.DataSourceName;
            this.dataObject.usernum = user.ID;
            this.dataObject.producttype = (long)productType;
            // The assignment date comes from the data source's clock, not the local machine's.
            this.dataObject.assignmentdate = DataSource.GetDataSourceTime(this.DataSourceName);
            this.dataObject.assignmenttype = (long)assignmentType;
        }
        #endregion

        #region Properties

        public LicenseAssignmentType AssignmentType
        {
            get { return (LicenseAssignmentType)dataObject.assignmenttype; }
        }

        public DateTime AssignmentDate
        {
            get { return dataObject.assignmentdate; }
        }

        public long UserID
        {
            get { return dataObject.usernum; }
        }

        public ProductType ProductType
        {
            get { return (ProductType)dataObject.producttype; }
        }

        public Product Product
        {
            get
            {
                // Looked up on every access in the data source's product collection, by the stored
                // product type number.
                return Product.GetProducts(this.DataSourceName).Find(this.dataObject.producttype);
            }
        }

        public long ID
        {
            get
            {
                // ID is the product type number, not a row key, so it equals LockKeyID.
                return dataObject.producttype;
            }
        }

        public string Name
        {
            get
            {
                return this.Product.Name;
            }
        }

        public long LockKeyID
        {
            get { return (long)this.ProductType; }
        }

        /// <summary>
        /// Creates the value used for the LockTime
        /// </summary>
        public DateTime LockTime
        {
            // Read fresh from the data source on each access, so two reads can differ.
            get { return DataSource.GetDataSourceTime(this.DataSourceName); }
        }

        public LockType LockType
        {
            get { return LockType.User; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Saves this instance to dB if is new or to Cache if it already exists. 
        /// </summary>
        public void Save()
        {
            ILicenseDataAccess da = LicenseDataAccessRegistry.Instance.GetService().Create(this.DataSourceName);

            // New rows are inserted, changed existing rows are updated, and unchanged existing
            // rows are left untouched.
            if (this.IsNew)
            {
                da.Insert(this);
            }
            else if (this.IsDirty)
            {
                da.Update(this);
            }
        }

        #endregion
    }
}
