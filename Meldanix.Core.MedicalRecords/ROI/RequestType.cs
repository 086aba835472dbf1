using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.ROI
{
    using Meldanix.Core.MedicalRecords.ROI.Data;
    using Meldanix.Common;
    using Meldanix.Common.MedicalRecords.ROI;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Class representing a ROI Request Type.
    /// </summary>
    public class RequestType : CoreDataObjectContainerDataSourceBased<roicostbytype>, IDataIndexedById
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the roirequesttypenum field of the roicostbytype table.
        /// </summary>
        public long ID
        {
            get
            {
                return this.dataObject.roirequesttypenum;
            }

            set
            {
                this.dataObject.roirequesttypenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the display name of the RequestType.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Falls back to roirequestname when no display name is set, so clearing
                // DisplayName to null or empty reverts to the request name rather than showing a
                // blank.
                return this.dataObject.rtdisplayname.IsNotNullOrEmpty() ? this.dataObject.rtdisplayname : this.dataObject.roirequestname;
            }

            set
            {
                this.dataObject.rtdisplayname = value;
            }
        }

        /// <summary>
        /// Gets or set the cost of a page
        /// </summary>
        public decimal PageCost
        {
            get
            {
                // Cost is stored as a whole number in thousandths, so a stored 1250 reads as 1.25;
                // the decimal cast keeps the fraction from being lost to integer division.
                return (decimal)this.dataObject.costperpage / 1000;
            }

            set
            {
                // Scales by 1000 and rounds to the nearest long, so 0.1234 stores as 123 and any
                // digits past the third decimal place are dropped.
                this.dataObject.costperpage = Convert.ToInt64(value * 1000);
            }
        }
        
        /// <summary>
        /// Gets or sets the sortkeytypenum field of the roicostbytype table.
        /// </summary>
        public long KeywordID
        {
            get
            {
                return this.dataObject.sortkeytypenum;
            }

            set
            {
                this.dataObject.sortkeytypenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the freepages field of the roicostbytype table.
        /// The count of first pages that should be free.
        /// </summary>
        public long FreePagesCount
        {
            get
            {
                return this.dataObject.freepages;
            }

            set
            {
                this.dataObject.freepages = value;
            }
        }

        /// <summary>
        /// Gets the facilitynum field of the roicostbytype table
        /// </summary>
        public long FacilityID
        {
            get
            {
                return this.dataObject.facilitynum;
            }
        }

        /// <summary>
        /// The document type IDs associated with this request type
        /// </summary>
        public ValueList DocTypeIDs { get; private set; }

        /// <summary>
        /// Gets or sets the flags indicating if the document types are in the primary group or not.
        /// </summary>
        public bool ContainsPatientLevelDocuments
        {
            get
            {
                return Meldanix.Common.FlagUtility.IsFlagSet<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.IsPatientLevelDocs);
            }

            set
            {
                this.dataObject.flags = Meldanix.Common.FlagUtility.SetFlag<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.IsPatientLevelDocs, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this RequestType instance does not require billing.
        /// </summary>
        public bool BillingNotRequired
        {
            get
            {
                return Meldanix.Common.FlagUtility.IsFlagSet<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.BILLING_NOT_REQUIRED);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this RequestType instance supports delivery before payment.
        /// </summary>
        public bool AllowDeliveryBeforePayment
        {
            get
            {
                return Meldanix.Common.FlagUtility.IsFlagSet<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.ALLOW_DELIVER_BEFORE_PAY);
            }
        }

        /// <summary>
        /// Gets or sets the number of documents allowed in a ROI Request
        /// </summary>
        public RequestTypeSort RequestTypeSort
        {
            get
            {
                // If both IsSingle and IsMultiplePP are set, IsSingle wins because it is checked
                // first; with neither set the result is None.
                var result = RequestTypeSort.None;
                if (Meldanix.Common.FlagUtility.IsFlagSet<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.IsSingle))
                {
                    result = RequestTypeSort.Single;
                }
                else if (Meldanix.Common.FlagUtility.IsFlagSet<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.IsMultiplePP))
                {
                    result = RequestTypeSort.MultiplePP;
                }

                return result;
            }

            set
            {
                // mutually exclusive bit of logic, so need to reset flags before setting new one
                this.dataObject.flags = Meldanix.Common.FlagUtility.SetFlag<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.IsMultiplePP, false);
                // Both sort bits are cleared before one is set so that at most one is ever stored,
                // and assigning None leaves them both clear.
                this.dataObject.flags = Meldanix.Common.FlagUtility.SetFlag<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.IsSingle, false);

                switch (value)
                {
                    case RequestTypeSort.Single: 
                        this.dataObject.flags = Meldanix.Common.FlagUtility.SetFlag<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.IsSingle, true);
                        break;
                    case RequestTypeSort.MultiplePP:
                        this.dataObject.flags = Meldanix.Common.FlagUtility.SetFlag<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.IsMultiplePP, true);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the flags associated with this RequestType instance.
        /// </summary>
        public long Flags
        {
            get
            {
                return this.dataObject.flags;
            }

            set
            {
                this.dataObject.flags = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this ROI Request Type is grouped by Patient or not.
        /// </summary>
        public bool GroupByPatient
        {
            get
            {
                // The stored bit has the inverted meaning, so a record with no flags set reads as
                // grouped by patient.
                return !Meldanix.Common.FlagUtility.IsFlagSet<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.NoGroupByPatient);
            }

            set
            {
                // Setting true clears NoGroupByPatient and setting false sets it, keeping the
                // inverted storage.
                this.dataObject.flags = Meldanix.Common.FlagUtility.SetFlag<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.NoGroupByPatient, !value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this ROI Request Type is grouped by Document Type or not.
        /// </summary>
        public bool GroupByDocumentType
        {
            get
            {
                return Meldanix.Common.FlagUtility.IsFlagSet<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.ByDocumentType);
            }

            set
            {
                this.dataObject.flags = Meldanix.Common.FlagUtility.SetFlag<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.ByDocumentType, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this ROI Request Type is group Document Type is  grouped a second time.
        /// </summary>
        public bool IsGroupByDocumentTypeSecondary
        {
            get
            {
                return Meldanix.Common.FlagUtility.IsFlagSet<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.GroupSecondarily);
            }

            set
            {
                this.dataObject.flags = Meldanix.Common.FlagUtility.SetFlag<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.GroupSecondarily,value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this ROI Request Type is sorted Descending.
        /// </summary>
        public bool IsDescending
        {
            get
            {
                return Meldanix.Common.FlagUtility.IsFlagSet<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.IsDescending);
            }

            set
            {
                this.dataObject.flags = Meldanix.Common.FlagUtility.SetFlag<RequestTypeFlags>(this.dataObject.flags, RequestTypeFlags.IsDescending, value);
            }
        }

        /// <summary>
        /// Gets or sets the ID of the default pricing policy of this ROI Request Type.
        /// </summary>
        public long DefaultPricingPolicyID
        {
            get
            {
                return this.dataObject.defpricingpolicynum;
            }

            set
            {
                this.dataObject.defpricingpolicynum = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <c>RequestType</c> class, using default values for the properties.
        /// </summary>
        public RequestType()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <c>RequestType</c> class, using values 
        /// passed in for the properties.
        /// </summary>
        internal RequestType(string datasourceName, roicostbytype roicostbytypeDO, IEnumerable<long> docTypeIDList)
        {
            // All three arguments must be non-null; the document type list may be empty.
            Guard.VerifyArgumentNotNull(roicostbytypeDO, nameof(roicostbytypeDO));
            Guard.VerifyArgumentNotNull(datasourceName, nameof(datasourceName));
            Guard.VerifyArgumentNotNull(docTypeIDList, nameof(docTypeIDList));

            this.DataSourceName = datasourceName;
            this.dataObject = roicostbytypeDO;
            this.DocTypeIDs = new ValueList();
            // Copies the IDs into a new list, so later changes to the caller's sequence are not
            // seen here.
            this.DocTypeIDs.AddRange(docTypeIDList.Convert(a => new Value(a)));
        }

        /// <summary>
        /// Initializes a new instance of the <c>RequestType</c> class, using values 
        /// passed in for the properties.
        /// </summary>
        internal RequestType(bool isDescending, bool isGroupedByDocumentType, RequestTypeSort requestTypeSort, ValueList docTypeIDList)
        {
            // Builds an unsaved record not tied to any datasource; only the sort and grouping
            // flags and the document types are filled in.
            this.dataObject = new roicostbytype();
            // Each setter works on the flags of the fresh record, so the record must be created
            // before any of them run.
            this.IsDescending = isDescending;
            this.GroupByDocumentType = isGroupedByDocumentType;
            this.RequestTypeSort = requestTypeSort;
            this.DocTypeIDs = new ValueList();
            // A null list gives an empty DocTypeIDs rather than a null one.
            if (docTypeIDList != null)
            {
                this.DocTypeIDs.AddRange(docTypeIDList.ToArray());
            }
        }

        /// <summary>
        /// Gets the list of RequestTypes assigned to a Facility.
        /// </summary>
        /// <param name="datasourceName">Database to query against.</param>
        /// <param name="facilityID">Facility ID to get request types to</param>
        /// <returns>A Collection List of request types assigned to a facility</returns>
        internal static RequestTypeList GetRequestTypesByFacility(string datasourceName, long facilityID)
        {
            // The facility ID goes into the cache key, so each facility caches its own list, for
            // example "f12" for facility 12.
            var factory = "f" + facilityID.ToString();
            return CoreUtility.GetDatasourceCollection(
                datasourceName,
                d => new RequestTypeDataAccess(d).GetRequestTypesByFacility(facilityID),
                CacheKey.GetRequestTypesByFacility,
                factory);
        }

        /// <summary>
        /// Gets all available RequestTypes.
        /// </summary>
        /// <param name="datasourceName"> Datasource to query against.</param>
        /// <returns>A Collection List of Request Types</returns>
        internal static RequestTypeList GetRequestTypes(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection(
                datasourceName,
                d => new RequestTypeDataAccess(d).GetRequestTypes(),
                CacheKey.GetRequestTypes);
        }

        /// <summary>
        /// Returns the RequestType instance, given the specified ID.
        /// </summary>
        internal static RequestType FromID(string datasourceName, long id)
        {
            // Looks the ID up in the cached full list instead of querying by ID.
            return GetRequestTypes(datasourceName).Find(id);
        }

        /// <summary>
        /// Lazily yields the document types for the stored IDs, skipping IDs of zero or below and
        /// IDs that do not resolve to a type. The lookup runs for every ID, even one that is then
        /// skipped.
        /// </summary>
        internal IEnumerable<DocumentType> GetDocumentTypes(string datasource)
        {
            foreach (var value in this.DocTypeIDs)
            {
                var type = DocumentType.FromID(datasource, value.ID);
                if (value.ID > 0 && type != null)
                {
                    yield return type;
                }
            }
        }

        #endregion
    }
}
