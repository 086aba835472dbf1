/*
 * Read-only view of a physical-records repository row: names, rules, checkout limit, custody and
 * flags, with the location labels as a five-item list. It holds no Session, so GetDeliveryMethods
 * takes one from the caller. RepositoryList keeps one entry per ID, and PhysicalRecordsGlobals
 * caches the full list for each data source.
 */
using System.Collections.ObjectModel;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.ServiceModel;

namespace Meldanix.Core.PhysicalRecords
{
    public class Repository : DataObjectContainer<prrepository>, IDataIndexedById
    {
        #region ICoreObjectIndexedById functions
        public long ID
        {
            get { return dataObject.repositorynum; }
        }
        #endregion ICoreObjectIndexedById functions

        #region Vars and Properties
        public string Name
        {
            get { return dataObject.repositoryname; }
        }

        public string Description
        {
            get { return dataObject.repositorydesc; }
        }

        public string UniqueId
        {
            get { return dataObject.uniqueidname; }
        }

        public string ContentsDescription
        {
            get { return dataObject.contentsdescname; }
        }

        public string Rules
        {
            get { return dataObject.repositoryrules; }
        }

        public long MaxCheckOutDays
        {
            // Returned as stored; nothing here checks it against a request's NumberOfDays.
            get { return dataObject.checkoutlength; }
        }

        /// <summary>
        /// Gets a five item collection that represents the entire string to display for a single location.
        /// </summary>
        /// <returns>Location string with all sub-locations as a five item string collection [EX document, cabinet 1, drawer 2, ...]</returns>
        public Collection<string> Locations
        {
            // Returns the five name fields in the same order as Record.Locations, rebuilt on each
            // get.
            get { return new Collection<string>(){dataObject.locationdescname, dataObject.sublocation1name, dataObject.sublocation2name, dataObject.sublocation3name, dataObject.sublocation4name}; }
        }

        public CustodyType Custody
        {
            // Cast without a check, so a stored value such as 9 yields an unnamed CustodyType
            // instead of an error.
            get { return (CustodyType)dataObject.custodytype; }
        }

        public bool AllowCustodyTransfer
        {
            // True only when the stored flag is exactly 1; any other value, including 2, reads as
            // false. AllowRequests below follows the same rule.
            get { return this.dataObject.transferofcustody == 1; }
        }

        public bool AllowRequests
        {
            get { return this.dataObject.allowrequest == 1; }
        }
        #endregion Vars and Properties

        #region Methods
        public DeliveryMethodList GetDeliveryMethods(Session session)
        {
            DataAccess dataAccess = new DataAccess(session);
            // Only this.ID is sent, which limits the result to this repository's delivery methods,
            // unlike PhysicalRecordsGlobals.GetDeliveryMethods, which returns the cached list for
            // a whole data source.
            return dataAccess.GetDeliveryMethodsForRepository(this.ID);
        }
        #endregion Methods
    }

    public class RepositoryList : DataObjectList<Repository>
    {
        public override void Add(Repository item)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");

            //make sure the item doesn't already exist
            Repository foundItem = Find(item.ID);
            // Duplicate IDs are skipped silently and the first repository added stays.
            if (foundItem == null)
            {
                base.Add(item);
            }
        }
    }
}
