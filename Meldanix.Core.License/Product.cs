using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.License
{
    /// <summary>
    /// A license that a company might possess
    /// </summary>
    public class Product : CoreDataObjectContainerDataSourceBased<productsold>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed
    {
        #region Variables
        /// <summary>
        /// Product types whose copy counts apply even when the product is disabled.
        /// </summary>
        private const long CaptureOemBasicProductType = 163;
        private const long CaptureOemEnterpriseProductType = 164;
        private const long PilotDateFormat = 19;
        private const long PilotExpiredFailureOptions = 2;
        private const long EnterpriseLicenseCountThreshold = 9999;

        private DateTime? _parsedPilotDate = null;
        #endregion

        #region Methods
        public static ProductList GetProducts(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<ProductList>(datasourceName
                , (dsn) => { return load(dsn); }
                , CacheKey.ProductList);
        }

        /// <summary>
        /// Every enum value is guaranteed a product entry, and missing ones are added with zero
        /// copies, so FindByProductType on this list returns null for no defined type.
        /// </summary>
        private static ProductList load(string datasource)
        {
            var pl = LicenseDataAccessRegistry.Instance.GetService().Create(datasource).GetProducts();

            // Let's see if there are any unworkable gaps here
            Meldanix.ProductType[] values = (Meldanix.ProductType[])Enum.GetValues(typeof(Meldanix.ProductType));
            foreach (Meldanix.ProductType ptype in values)
            {
                if (pl.FindByProductType(ptype) == null)
                {
                    Product prod = new Product();
                    prod.dataObject.producttype = Convert.ToInt64(ptype);
                    prod.dataObject.numcopieslic = 0;
                    pl.Add(prod);
                }
            }
            return pl;
        }

        public Product() : base() { }

        public Product(string dsn, productsold pd) : base()
        {
            this.DataSourceName = dsn;
            this.dataObject = pd;
        }

        #endregion

        private bool isPilotDateExpired()
        {
            // Check if pilot date has expired
            // This needs to be done uniformly regardless of server/client
            // so that license calculations work properly
            if (PilotDate.HasValue)
            {
                // Uses data source time rather than local time, so every tier agrees on when the
                // pilot ends.
                TimeSpan td = (DataSource.GetDataSourceTime(this.DataSourceName) - PilotDate.Value);
                // The pilot still counts on its own date and expires a full day after it; a pilot
                // date of midnight is still valid at 23:59 that same day.
                if (td.TotalDays >= 1)
                {
                    return true;
                }
            }
            return false;
        }
        #region Properties

        /// <summary>
        /// Gets the name of the license
        /// </summary>
        public string Name
        {
            get { return this.dataObject.productname; }
        }

        /// <summary>
        /// Gets the ID of the license
        /// </summary>
        public Int64 ID
        {
            get { return this.dataObject.producttype; }
        }

        /// <summary>
        /// Gets the number of copies of this license
        /// </summary>
        public Int64 CopiesLicensed
        {
            get
            {
                // An expired pilot gives 0 and writes a warning on every read, without throwing.
                if (isPilotDateExpired())
                {
                    WarningLogWriter.Write("Failed to acquire license. License '" + this.Name + "' #(" + this.ID.ToString() + ") has expired pilot time period");
                    return 0L;
                }

                if (Enabled || this.ID == CaptureOemBasicProductType || this.ID == CaptureOemEnterpriseProductType)
                    return this.dataObject.numcopieslic;

                return 0L;
            }
        }

        /// <summary>
        /// Gets the number of copies of this license aggregated with access granted by other licenses.
        /// </summary>
        internal Int64 ActualCopiesLicensed
        {
            // Raw stored count, with no pilot or enabled checks applied.
            get { return this.dataObject.numcopieslic; }
        }



        /// <summary>
        /// Gets the number of copies of this license
        /// </summary>
        public Int64 CopiesRegistered
        {
            get { return this.dataObject.regcopies; }
        }

        /// <summary>
        /// States whether the license is enabled for usage
        /// </summary>
        public bool Enabled
        {
            get { return this.dataObject.productenabled != 0; }
        }

        /// <summary>
        /// Gets the pilot expiration date for this license if pilotdate is > 0
        /// </summary>
        public DateTime? PilotDate
        {
            get
            {
                // The parsed date is cached, so later changes to the stored pilot date are not
                // picked up; zero or a negative value means there is no pilot date.
                if (!_parsedPilotDate.HasValue
                    && this.dataObject.pilotdate > 0)
                {
                    // The stored value has the form YYYYMMDD; for example 20240315 gives year
                    // 2024, month 3 and day 15.
                    Int64 year = this.dataObject.pilotdate / 10000;
                    Int64 month = (this.dataObject.pilotdate % 10000) / 100;
                    Int64 day = this.dataObject.pilotdate % 100;

                    System.Globalization.DateTimeFormatInfo format = new System.Globalization.DateTimeFormatInfo();
                    format.ShortDatePattern = Meldanix.Common.DateTimeFormatUtility.GetDateFormatStringForTheInvariantCulture((Meldanix.Common.DateTimeFormat)PilotDateFormat);

                    string dateText = string.Format("{0:00}/{1:00}/{2:0000}", month, day, year);
                    _parsedPilotDate = DateTime.Parse(dateText, format);
                }

                return _parsedPilotDate;
            }

            protected set
            {
                _parsedPilotDate = value;
            }
        }

        /// <summary>
        /// Gets the real copies licensed from this dataobject, considering pilot data expiration
        /// </summary>
        public Int64 EffectiveCopiesLicensed
        {
            get
            {
                if (isPilotDateExpired())
                {
                    // Whether this throws depends on the fixed failure options, and 0 is returned
                    // when it does not throw.
                    CommonCoreGuard.ThrowOptional(new PilotLicenseExpiredException("Failed to acquire license. License '" + this.dataObject.productname + "' has expired pilot time period")
                        , (FailureOptions)PilotExpiredFailureOptions);
                    return 0;
                }

                switch (this.ID)
                {
                    case CaptureOemBasicProductType:
                    case CaptureOemEnterpriseProductType:
                        return this.dataObject.numcopieslic;
                    default:
                        if (Enabled)
                            return this.dataObject.numcopieslic;
                        else
                            return 0;
                }
            }
        }

        /// <summary>
        /// Gets copies licensed normalized to OnBase client license count
        /// In general, OnBase client license count is equal to copies licensed
        /// However, some products may have licenses that represent multiple "copies"
        /// E.g. 110 Offline capture licenses might be represented as "100 copies"
        /// and need to be normalized to one concurrent session
        /// </summary>
        public Int64 NormalizedLicenseCount
        {
            get
            {
                var normalized = EffectiveCopiesLicensed;
                // For offline capture, the count is split into hundreds and a remainder that are
                // multiplied together; for example 305 gives 3 times 5, which is 15, and 300 gives
                // 0.
                if (this.ProductType == ProductType.OfflineCaptureClient)
                {
                    var numLicensePack = normalized / 100;
                    var numConcurrent = normalized % 100;
                    normalized = numLicensePack * numConcurrent;
                }
                return normalized;
            }
        }

        /// <summary>
        /// Gets the product type enum
        /// </summary>
        public ProductType ProductType
        {
            get { return (ProductType)ID; }
        }

        /// <summary>
        /// Gets the pilot date in integer form (YYYYMMDD)
        /// </summary>
        internal Int64 PilotDateInteger
        {
            get { return this.dataObject.pilotdate; }
        }

        #region Flags from new ProductInfoMap get/read
        /// <summary>
        /// GlobalLicenses (GlobalServers) are global. EnterpriseLicenses (GlobalNamedUsers)  are not.
        /// </summary>
        public bool IsGlobal
        {
            get
            {
                var pi = ProductInformationMap.GetProductInformation(this.DataSourceName, this.ProductType);
                return (ProductCategory.GlobalServers == pi.ProductCategory);
            }
        }

        public bool IsConcurrent
        {
            get { return ProductInformationMap.GetProductInformation( DataSourceName, ProductType ).ProductFlags.IsFlagSet( Meldanix.Common.Core.ProductFlag.Concurrent ); }
        }

        public bool IsWorkstation
        {
            get { return ProductInformationMap.GetProductInformation( DataSourceName, ProductType ).ProductFlags.IsFlagSet( Meldanix.Common.Core.ProductFlag.WorkstationLicense ); }
        }

        public bool IsNamed
        {
            get { return ProductInformationMap.GetProductInformation( DataSourceName, ProductType ).ProductFlags.IsFlagSet( Meldanix.Common.Core.ProductFlag.NamedLicense ); }
        }

        /// <summary>
        /// Singleton licenses.
        /// </summary>
        public bool IsWorkstationRegisterable
        {
            get {
                var pi = ProductInformationMap.GetProductInformation( DataSourceName, ProductType );
                return pi.ProductFlags.IsFlagSet( Meldanix.Common.Core.ProductFlag.WorkstationRegisterable )
                    || pi.ProductFlags.IsFlagSet( Meldanix.Common.Core.ProductFlag.Multiples_Registerable )
                    || pi.ProductFlags.IsFlagSet( Meldanix.Common.Core.ProductFlag.Universally_Registerable );
            }
        }

        /// <summary>
        /// Enterpirse 3rd party licenses, scanning for instance.
        /// </summary>
        public bool IsMultiRegisterable
        {
            get { return ProductInformationMap.GetProductInformation( DataSourceName, ProductType ).ProductFlags.IsFlagSet( Meldanix.Common.Core.ProductFlag.Multiples_Registerable ); }
        }

        public bool IsNonshareable
        {
            get { return ProductInformationMap.GetProductInformation( DataSourceName, ProductType ).ProductFlags.IsFlagSet( Meldanix.Common.Core.ProductFlag.Nonshareable ); }
        }

        public bool IsEnterprise
        {
            get {
                return
                    ProductInformationMap.GetProductInformation(
                        DataSourceName,
                        ProductType ).ProductCategory == ProductCategory.GlobalServers ||
                    ( ActualCopiesLicensed >= EnterpriseLicenseCountThreshold );
            }
        }
        #endregion // Flags from new ProductInfoMap get/read
        #endregion
    }
}
