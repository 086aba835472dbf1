/*
 * Wraps one physical-record row and exposes its item number, repository number, contents, unique
 * id and five location fields as properties that read and write straight through to the data
 * object. History, requests and Save each build a new DataAccess from the record's current Session
 * on every call. RecordList keeps at most one Record per ID.
 */
using System.Collections.ObjectModel;
using Meldanix.Data.Legacy;
using Meldanix.Entity;
using FenteLor;
using Meldanix.ServiceModel;
using Meldanix.Types;

namespace Meldanix.Core.PhysicalRecords
{
    public class Record : CoreDataObjectContainerSessionBased<pritemlocation>, IDataIndexedById
    {
        public Record()
        {
            // Session starts null, and every DataAccess below is built from whatever Session holds
            // when its method is called, so assign it before loading history, requests or saving.
            this.Session = null;
        }

        #region ICoreObjectIndexedById functions
        public long ID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }
        #endregion ICoreObjectIndexedById functions

        #region Vars and Properties
        public long RepositoryId
        {
            get { return dataObject.repositorynum; }
            set { dataObject.repositorynum = value; }
        }

        public string ContentsDescription
        {
            get { return dataObject.contentsdesc; }
            set { dataObject.contentsdesc = value; }
        }

        /// <summary>
        /// Gets a five item collection that represents the entire string to display for a single location.
        /// </summary>
        /// <returns>Location string with all sub-locations as a five item string collection [EX document, cabinet 1, drawer 2, ...]</returns>
        public Collection<string> Locations
        {
            // A new collection is built on each get, so changes to it never reach the record. The
            // order is the description, then sub-locations 1 to 4, and null levels still take a
            // slot, so the count stays at five.
            get { return new Collection<string>(){LocationDescription, SubLocation1, SubLocation2, SubLocation3, SubLocation4}; }
        }

        public string LocationDescription
        {
            get { return this.dataObject.locationdesc; }
            set { this.dataObject.locationdesc = value; }
        }

        public string SubLocation1
        {
            get { return this.dataObject.sublocation1; }
            set { this.dataObject.sublocation1 = value; }
        }

        public string SubLocation2
        {
            get { return this.dataObject.sublocation2; }
            set { this.dataObject.sublocation2 = value; }
        }

        public string SubLocation3
        {
            get { return this.dataObject.sublocation3; }
            set { this.dataObject.sublocation3 = value; }
        }

        public string SubLocation4
        {
            get { return this.dataObject.sublocation4; }
            set { this.dataObject.sublocation4 = value; }
        }

        public string UniqueId
        {
            get { return this.dataObject.pruniqueid; }
            set { this.dataObject.pruniqueid = value; }
        }
        #endregion Vars and Properties

        #region Methods
        /// <summary>
        /// Gets all history for this record (all check out statuses), nonfiltered!
        /// </summary>
        public CheckOutStatusList GetCheckOutHistory()
        {
            DataAccess dataAccess = new DataAccess(this.Session);
            // The query is keyed only on ID, so changing ID before the call changes whose history
            // comes back.
            return dataAccess.GetCheckOutItemsForItemnum(this.ID);
        }
        
        /// <summary>
        /// Gets all requests for this particular record (eg. ItemnumWhere)
        /// </summary>
        public RecordRequestList GetRequests()
        {
            DataAccess dataAccess = new DataAccess(this.Session);
            return dataAccess.GetRequestItemsForItemnum(this.ID);
        }
        #endregion Methods

        #region Public Save()
        public void Save()
        {
            DataAccess dataAccess = new DataAccess(this.Session);
            dataAccess.SaveRecord(this);
        }
        #endregion Public Save()
    }

    public class RecordList : DataObjectList<Record>
    {
        public override void Add(Record item)
        {
            // The null check runs before Find reads item.ID.
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");

            //make sure the item doesn't already exist
            Record foundItem = Find(item.ID);
            // Duplicates are dropped silently, not rejected: if a record with the same ID is
            // already present, the first one stays and the new instance is ignored.
            if (foundItem == null)
            {
                base.Add(item);
            }
        }
    }
}
