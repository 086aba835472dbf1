using System;
using System.Xml.Schema;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Records
{
    /// <summary>
    /// Represents a collection of retention plans
    /// </summary>
    [HImplementClientProperty(typeof(IEnumerableAsReadOnlyCoreObject<IRetentionPlan>))]
    [HOKAddExtensionsToClassDescriptor(typeof(IEnumerableAsReadOnlyCoreObject<IRetentionPlan>))]
    public class RetentionPlanList : DataObjectList<RetentionPlan>
    {
    }

    /// <summary>
    /// Represents a specific criteria that will be used when an object is destroyed.
    /// </summary>
    [HImplementClientProperty(typeof(IRetentionPlan))]
    [HOKAddExtensionsToClassDescriptor(typeof(IRetentionPlan))]
    [CachedWithCoreConfigurationItems]
    public class RetentionPlan
        : CoreDataObjectContainerDataSourceBased<rimretentionplan>, IDataIndexedById, INameLocalized
    {
        /// <summary>
        /// One loader per process feeds the per-database cache; the list it builds is shared by
        /// every caller for that database.
        /// </summary>
        private static DatasourceLoader<RetentionPlanList> retentionPlanLoader =
            new DatasourceLoader<RetentionPlanList>(loadRetentionPlans);

        /// <summary>
        /// Gets a retention plan list, using internal load mechanisms to lookup
        /// and populate the information.
        /// </summary>
        /// <param name="dataSourceName">Database context to load the item from.</param>
        /// <returns>RetentionPlanList</returns>
        public static RetentionPlanList GetRetentionPlans(string dataSourceName)
        {
            // The cache key ties this list to one database, so plans from two databases never mix
            // in one list.
            return CoreUtility.GetDatasourceCollection(dataSourceName, 
                retentionPlanLoader, CacheKey.RetentionPlanList);
        }

        private static RetentionPlanList loadRetentionPlans(string dataSourceName)
        {
            // The list is made read-only before it is cached, because every caller shares the same
            // instance.
            var list = RecordsDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetAllRetentionPlans();
            list.MakeReadOnly();
            return list;
        }

        /// <summary>
        /// The unique generic type identifier.
        /// </summary>
        public long ID
        {
            get { return dataObject.retentionplannum; }
            set { dataObject.retentionplannum = value; }
        }

        /// <summary>
        /// Gets or sets the name for the retention plan.
        /// </summary>
        internal string Name
        {
            get { return dataObject.retentionplanname; }
            set { dataObject.retentionplanname = value; }
        }

        /// <summary>
        /// The localized name of the object.
        /// </summary>
        public string NameLocalized
        {
            get
            {
                // Falls back to the stored name when no translation exists for this plan's ID.
                var localized = LocalizedConfigItem.GetLocalizedName(DataSourceName, ConfigurationItemType.RecCatPlan, this.ID);
                return localized == null ? this.Name : localized.TranslatedValue;
            }
        }

        /// <summary>
        /// Gets or sets the retention plan description.
        /// </summary>
        public string RetentionPlanDesc
        {
            get { return dataObject.retentionplandesc; }
            set { dataObject.retentionplandesc = value; }
        }

        /// <summary>
        /// Gets or sets the application description.
        /// </summary>
        public string ApplicationDesc
        {
            get { return dataObject.applicationdesc; }
            set { dataObject.applicationdesc = value; }
        }

        /// <summary>
        /// Gets or sets the retention flags.
        /// </summary>
        public long RetentionFlags
        {
            get { return dataObject.retentionflags; }
            set { dataObject.retentionflags = value; }
        }

        /// <summary>
        /// Gets or sets the destruction flags.
        /// </summary>
        public long DestructionFlags
        {
            get { return dataObject.destructionflags; }
            set { dataObject.destructionflags = value; }
        }

        /// <summary>
        /// Gets or sets the retention period.
        /// </summary>
        public long RetentionPeriod
        {
            get { return dataObject.retentionperiod; }
            set { dataObject.retentionperiod = value; }
        }

        /// <summary>
        /// Gets or sets the retention units.
        /// </summary>
        public long RetentionUnits
        {
            get { return dataObject.retentionunits; }
            set { dataObject.retentionunits = value; }
        }

        /// <summary>
        /// Gets or sets the interval time to wait before closing.
        /// </summary>
        public long CloseInterval
        {
            get { return dataObject.closeinterval; }
            set { dataObject.closeinterval = value; }
        }

        /// <summary>
        /// Gets or sets the units for CloseInterval.
        /// </summary>
        public long CloseUnits
        {
            get { return dataObject.closeunits; }
            set { dataObject.closeunits = value; }
        }

        /// <summary>
        /// Gets or sets the event to close when CloseInterval expires.
        /// </summary>
        public long CloseSysInterval
        {
            get { return dataObject.closesysinterval; }
            set { dataObject.closesysinterval = value; }
        }

        /// <summary>
        /// Gets or sets the interval time to wait before cutting off.
        /// </summary>
        public long CutoffInterval
        {
            get { return dataObject.cutoffinterval; }
            set { dataObject.cutoffinterval = value; }
        }

        /// <summary>
        /// Gets or sets the units for CutoffInterval.
        /// </summary>
        public long CutoffUnits
        {
            get { return dataObject.cutoffunits; }
            set { dataObject.cutoffunits = value; }
        }

        /// <summary>
        /// Gets or sets the event to cutoff when CutoffInterval expires.
        /// </summary>
        public long CutoffSysInterval
        {
            get { return dataObject.cutoffsysinterval; }
            set { dataObject.cutoffsysinterval = value; }
        }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        public DateTime CreationDate
        {
            get { return dataObject.creationdate; }
            set { dataObject.creationdate = value; }
        }

        /// <summary>
        /// Gets or sets the creator.
        /// </summary>
        public long CreatedBy
        {
            get { return dataObject.createdby; }
            set { dataObject.createdby = value; }
        }

        /// <summary>
        /// RetentionFlags packs two settings: the low four bits select how closing is timed and the
        /// next four select cutoff timing, each holding a RetFlags value.
        /// </summary>
        internal enum RPFlags : long
        {
            /// <summary>
            /// Compared against RetFlags after masking; for example flags 0x112 give 0x2 (Event)
            /// for close.
            /// </summary>
            CloseMask = 0x0F,
            /// <summary>
            /// Cutoff timing sits four bits up, so 0x112 gives 0x10, which is 1 (SysPeriod) after
            /// shifting down four bits.
            /// </summary>
            CutoffMask = 0xF0,
            ApproveDestruct = 0x100,
            PurgeLog = 0x200
        };

        internal enum RPDestructionFlags : long
        {
            Destroy = 1,
            Purge = 2,
            Retain = 3
        };

        /// <summary>
        /// Read from CloseSysInterval or CutoffSysInterval when the matching RetFlags value is
        /// SysPeriod.
        /// </summary>
        internal enum AutoEvent : long
        {
            EndOfMonth = 1,
            EndOfQuarter = 2,
            EndOfHalf = 3,
            EndOfYear = 4,
            EndOfFiscalQuarter = 5,
            EndOfFiscalHalf = 6,
            EndOfFiscalYear = 7,
            FolderSpecified = 8,
            WhenSuperceded = 9,
            OBSpecifiedEvent = 10
        };

        /// <summary>
        /// These values are stored in the CloseMask and CutoffMask bits of RetentionFlags.
        /// </summary>
        internal enum RetFlags : long
        {
            UserPeriod = 0,		// retCloseInterval, retCloseUnits to wait before closing
            SysPeriod = 1,		// RIM::kMonth thru RIM::End of EveryEntityBit|EveryCaseBit
            Event = 2			// specified event
        };
    }
}
