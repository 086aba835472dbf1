using System;
using Meldanix.Core.Healthcare.Services;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Linq;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// This class is a wrapper for the admit type item in the database.
    /// </summary>
    public class AdmitType : CoreDataObjectContainerDataSourceBased<admittype>, IDataIndexedById, IDataIndexedByName
    {
        /// <summary>
        /// Create new instance.
        /// </summary>
        public AdmitType()
        {
            // The parameterless constructor always starts from a fresh, empty admittype row, so
            // the property setters below never write through a null data object.
            dataObject = new admittype();
        }

        /// <summary>
        /// Create new instance with specified dataSourceName and dataObject
        /// </summary>
        /// <param name="dataSourceName">Name of dataSource</param>
        /// <param name="dataObject">The data object</param>
        protected AdmitType(string dataSourceName, admittype dataObject)
        {
            // The protected constructor wraps an existing row and keeps a reference to it rather
            // than a copy, so setters on this instance write to the same row.
            this.DataSourceName = dataSourceName;
            this.dataObject = dataObject;
        }

        /// <summary>
        /// Flags are read from the underlying row on every access, so RequiresAnalysis and
        /// RequiresCoding always reflect the current row value and are never cached.
        /// </summary>
        private long Flags => dataObject.flags;

        /// <summary>
        /// Gets or sets the value of the HL7 name identifier for the AdmitType entity.
        /// </summary>
        /// <value>
        /// A string representing the HL7 name identifier. This identifier is used in
        /// the Healthcare Level 7 (HL7) standard to uniquely identify an AdmitType.
        /// </value>
        /// <remarks>
        /// The HL7Name is typically used when integrating with healthcare systems
        /// that utilize the HL7 communication standard for exchanging healthcare
        /// information. It is essential for ensuring that admit types are recognized
        /// and processed correctly within various healthcare applications.
        /// </remarks>
        public string HL7Name
        {
            get => dataObject.admittypenamehl7;
            set => dataObject.admittypenamehl7 = value;
        }

        /// <summary>
        /// Gets or sets the value of the unique identifier for a specific AdmitType entity.
        /// </summary>
        /// <value>
        /// A long integer representing the unique identifier from the underlying data store.
        /// </value>
        /// <remarks>
        /// The identifier is typically assigned when a new AdmitType item is created
        /// in the database and is used to reference the entity thereafter. Use this
        /// identifier for any operations that require referring to a specific AdmitType item.
        /// </remarks>
        public long ID
        {
            get => dataObject.admittypenum;
            set => dataObject.admittypenum = value;
        }

        /// <summary>
        /// Gets or sets the name of the admit type.
        /// </summary>
        /// <value>
        /// A string representing the name of the admit type associated with a patient's admission.
        /// </value>
        /// <remarks>
        /// The Name property is commonly used to identify the type of admission for a patient.
        /// This is particularly useful in contexts such as healthcare and medical records management
        /// where accurate categorization of admission types is required for reporting, billing, and
        /// charting purposes.
        /// </remarks>
        public string Name
        {
            get => dataObject.admittypename;
            set => dataObject.admittypename = value;
        }

        /// <summary>
        /// Gets a value indicating whether the entity requires analysis.
        /// </summary>
        /// <value>
        /// <c>true</c> if the entity requires analysis either at the time of admission or after admission; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// The property is evaluated based on the bitwise flags representing different analysis requirements.
        /// It checks for the presence of the <see cref="AdmitTypeFlags.RequiresAnalysis"/> 
        /// or <see cref="AdmitTypeFlags.RequiresAnalysisAfterAdmit"/> flags to determine if analysis is needed.
        /// </remarks>
        public bool RequiresAnalysis => (Flags & Convert.ToUInt16(AdmitTypeFlags.RequiresAnalysis)) !=
                0 || (Flags & Convert.ToUInt16(AdmitTypeFlags.RequiresAnalysisAfterAdmit)) != 0;

        /// <summary>
        /// Gets a value indicating whether the admit type requires coding at the time of admit or after admit.
        /// </summary>
        /// <value>
        /// <c>true</c> if the admit type requires coding at the time of admit or after admit; otherwise, <c>false</c>.
        /// </value>
        public bool RequiresCoding => (Flags & Convert.ToUInt16(AdmitTypeFlags.RequiresCoding)) != 0 ||
                                      (Flags & Convert.ToUInt16(AdmitTypeFlags.RequiresCodingAfterAdmit)) != 0;

        /// <summary>
        /// Gets the admit type with the specified ID.
        /// </summary>
        /// <param name="session">The session to perform the instantiation in.</param>
        /// <param name="id">The ID of the admit type to get.</param>
        /// <returns>The admit type with the specified ID.</returns>
        public static AdmitType FromID(Session session, long id)
        {
            // The lookup goes through the cached admit type list first, and a miss here may only
            // mean the cache is stale.
            var instance = GetAdmitTypes(session.DataSourceName).Find(id);

            // Ids of zero or below are never retried, so lookups for an unset id do not evict the
            // cache; only a positive id that misses forces a reload.
            if (instance == null && id > 0)
            {
                // clear the cache and try again
                DataSource.GetCache(session.DataSourceName).RemoveItem((CacheKey)CoreData.AdmitTypeList, true);
                // The list is rebuilt after the cache entry is removed, so a type added since the
                // cache was filled can be found; null is still returned if the id does not exist.
                instance = GetAdmitTypes(session.DataSourceName).Find(id);
            }

            return instance;
        }

        /// <summary>
        /// Gets the admit types available to the current user.
        /// </summary>
        /// <param name="datasource">The datasource to get the admit types for.</param>
        /// <returns>The admit types available to the current user.</returns>
        public static AdmitTypeList GetAdmitTypes(string datasource)
        {
            // A new service is created on each call, and any caching depends on that service
            // rather than on this class.
            return new AdmitTypeService().GetAdmitTypes(datasource);
        }
    }


    /// <summary>
    /// The list holds at most one admit type per ID, because Add ignores items whose ID is already
    /// present.
    /// </summary>
    public class AdmitTypeList : DataObjectList<AdmitType>
    {
        /// <summary>
        /// Add a item to the list if it has not already been added.
        /// </summary>
        /// <param name="item">The item to be added to the list.</param>
        public override void Add(AdmitType item)
        {
            // Duplicate IDs are dropped silently and the first item added wins; each Add scans the
            // whole list, so filling it costs quadratic time in its length.
            if (Find(item.ID) == null)
            {
                base.Add(item);
            }
        }

        /// <summary>
        /// Returns an AdmitType object with the specified name from the current list of AdmitType objects.
        /// </summary>
        /// <param name="admitTypeName">The name of the AdmitType to return.</param>
        /// <returns>
        /// An AdmitType object with the specified name if found; otherwise, a null reference.
        /// </returns>
        public AdmitType GetAdmitTypeByName(string admitTypeName)
        {
            AdmitType retVal = null;

            foreach (var admitType in this)
            {
                // The comparison ignores case, and the first match in list order is returned, so
                // two names differing only by case resolve to the earlier one.
                if (string.Compare(admitType.Name, admitTypeName, true) == 0)
                {
                    retVal = admitType;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns an AdmitType object with the specified HL7 name from the current list of AdmitType objects.
        /// </summary>
        /// <param name="admitTypeName">The HL7 name of the AdmitType to return.</param>
        /// <returns>
        /// An AdmitType object with the specified HL7 if found; otherwise, a null reference.
        /// </returns>
        public AdmitType GetAdmitTypeForHL7Name(string admitTypeName)
        {
            AdmitType retVal = null;

            foreach (var admitType in this)
            {
                // HL7 names are matched without regard to case, and the first match wins; a null
                // argument only matches an admit type whose HL7 name is also null.
                if (string.Compare(admitType.HL7Name, admitTypeName, true) == 0)
                {
                    retVal = admitType;
                    break;
                }
            }

            return retVal;
        }
        
    }
}
