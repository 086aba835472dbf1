/*
 * Records a product license registered to a workstation and guards the row with a check hash. The
 * hash covers the register stamp, system install ID, workstation number, product type, unit count
 * and register date in whole minutes; it is stored with the row and recomputed on each validity
 * check. Construction and Save both draw a new random stamp, take the data source's current time
 * and rehash. Save then inserts a new row or updates a dirty one. NumberOfUnits reports 0 when the
 * stored hash no longer matches, and the lock members key locks by product type.
 */
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core
{
    public class RegisteredWorkstationProduct : CoreDataObjectContainerDataSourceBased<regusersproducts>, ILockable, IDataIndexed
    {
        private const string UNDERSCORE = "_";

        /// <summary>
        /// Shared generator seeded from the current epoch time; here it only feeds register stamps.
        /// </summary>
        private static Random _rand = new Random(Convert.ToInt32(BelviZaEmptyTime.ToEpochTime(DateTime.Now)));

        private Workstation _workstation;

        #region Constructors
        /// <summary>
        /// Obsolete with error set, so any call from source fails to compile.
        /// </summary>
        [Obsolete("Do not use", true)]
        public RegisteredWorkstationProduct()
        {
        }

        public RegisteredWorkstationProduct(Workstation station, ProductType pType, Meldanix.Common.Core.LicenseAssignmentType laType)
        {
            this.DataSourceName = station.DataSourceName;
            _workstation = station;
            // The constructor sets the hash inputs it knows, then RecomputeHash adds stamp, date
            // and hash.
            this.dataObject.registernum = station.ID;
            this.dataObject.numunits = 1;
            this.dataObject.producttype = (long)pType;
            this.dataObject.assignmenttype = (long)laType;
            this.RecomputeHash();
        }
        #endregion

        #region Properties
        /// <summary>
        /// ID is the product type, so products in one workstation's list are indexed by type.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.producttype; }
        }
        public string Name => Product.Name;

        public long WorkstationID
        {
            get { return this.dataObject.registernum; }
        }

        public Workstation Workstation
        {
            get { return _workstation; }
            set { _workstation = value; }
        }

        public ProductType ProductType
        {
            get { return (ProductType)this.dataObject.producttype; }
        }

        public Product Product
        {
            // Looked up on each read from the data source's product list by product type.
            get { return Product.GetProducts(DataSourceName).Find(dataObject.producttype); }
        }

        public DateTime RegisterDate
        {
            get { return this.dataObject.registerdate; }
            internal set { this.dataObject.registerdate = value; }
        }
        public long NumberOfUnits
        {
            get {
                // A record whose hash does not match reports zero units instead of the stored
                // count.
                if (!this.IsValid)
                {
                    return 0;
                }

                return this.dataObject.numunits;
            }
            internal set { this.dataObject.numunits = value; }
        }
        public String RegisterHash
        {
            get { return this.dataObject.registerhash; }
            internal set { this.dataObject.registerhash = value; }
        }
        public long RegisterStamp
        {
            get { return this.dataObject.registerstamp; }
            internal set { this.dataObject.registerstamp = value; }
        }

        public bool IsValid
        {
            get
            {
                // Recomputed on every read, which also reads system properties each time.
                return RegisterHash == ComputeHash();
            }
        }

        public string ComputeHash()
        {
            // Stays empty unless workstation number, unit count and stamp are positive, product
            // type is not -1, and the register date is set.
            String hash = String.Empty;

            if (dataObject.registernum > 0
                && dataObject.producttype != -1
                && dataObject.numunits > 0
                && dataObject.registerstamp > 0
                && !BelviZaEmptyTime.IsBelviZaNull(dataObject.registerdate))
            {
                // We want minute precision, as the DateTime that gets stored in the rdms is truncated to minute level
                // We don't want truncate the incoming value first as the DateTime variable can be off of the DataSource
                // But the DataSource will always store a minute precision DateTime
                TimeSpan registerDateWithPrecision = dataObject.registerdate - BelviZaEmptyTime.Value;

                var sysProps = SystemProperties.GetSystemProperties(DataSourceName);

                // Inputs are joined with underscores; for example stamp 12345, workstation 7,
                // product 3 and 1 unit give "12345_<install id>_7_3_1_<minutes>", with the minutes
                // truncated toward zero.
                hash = Meldanix.Common.Core.Utility.HashingUtility.HashRegisterdWorkstationProduct(dataObject.registerstamp.ToString() + UNDERSCORE +
                           sysProps.InstallId + UNDERSCORE +
                           dataObject.registernum.ToString() + UNDERSCORE +
                           dataObject.producttype.ToString() + UNDERSCORE +
                           dataObject.numunits.ToString() + UNDERSCORE +
                           (Math.Truncate(registerDateWithPrecision.TotalMinutes)).ToString());
                // Only the first 20 characters are kept, and these are what gets stored and
                // compared.
                hash = hash.Substring(0, 20);
            }

            return hash;
        }

        public void Save()
        {
            var rdmsMgr = Data.LicenseDataAccessRegistry.Instance.GetService().Create(DataSourceName);

            // Every save rehashes with a new stamp and the current data source time, so
            // RegisterDate shows the last save.
            RecomputeHash();

            // New records are inserted; existing ones are written only when dirty.
            if (IsNew)
                rdmsMgr.Insert(this);
            else if (IsDirty)
                rdmsMgr.Update(this);
        }

        private long computeRegisterStamp()
        {
            long result = 0;
            // Repeats until the raw value is non-zero. The int product wraps in an unchecked
            // context before widening to long, and the mask keeps the low 31 bits, giving 0 to
            // 2147483647.
            while (result == 0)
            {
                result = (_rand.Next() * _rand.Next()) + _rand.Next();
            }
            return result & 0x7FFFFFFF;
        }

        public void RecomputeHash()
        {
            RegisterStamp = computeRegisterStamp();
            RegisterHash = String.Empty;

            // The date comes from the data source clock, matching the minute-precision value the
            // hash is later checked against.
            RegisterDate = DataSource.GetDataSourceTime(DataSourceName);
            RegisterHash = ComputeHash();
        }
        #endregion

        #region ILockable

        public long LockKeyID
        {
            // Locks are keyed by product type alone, not by workstation.
            get { return (long)ProductType; }
        }

        public Meldanix.Common.Core.LockType LockType
        {
            get { return Meldanix.Common.Core.LockType.WorkstationConfigurationLicense; }
        }

        public DateTime LockTime
        {
            // Reports the current local time on each read rather than a stored time.
            get { return DateTime.Now; }
        }

        #endregion

    }
}
