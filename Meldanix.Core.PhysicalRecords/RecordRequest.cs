/*
 * Represents a request for a physical record by mapping its fields onto a request row and linking
 * it to the Record it asks for. A new request starts as type Original with status Pending. Setting
 * Record copies that record's ID, repository and unique id into the request. Reading Record loads
 * it on demand from DocumentId through a DataAccess on the request's Session and then keeps it.
 * RecordRequestList holds at most one request per ID.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.ServiceModel;

namespace Meldanix.Core.PhysicalRecords
{
    public class RecordRequest : CoreDataObjectContainerSessionBased<prrequest>, IDataIndexedById
    {
        /// <summary>
        /// Holds the result for the Record getter; null means the record has not been loaded or
        /// assigned yet.
        /// </summary>
        Record _record;

        public RecordRequest()
        {
            this.Session = null;
            _record = null;
            // These defaults make a new request read back as Original and Pending before any
            // setter is called.
            this.dataObject.recordtype = (long)RecordType.Original;
            this.dataObject.pending = (long)RequestStatus.Pending;
        }

        #region ICoreObjectIndexedById functions
        public long ID
        {
            get { return dataObject.requestnum; }
            set { dataObject.requestnum = value; }
        }
        #endregion ICoreObjectIndexedById functions

        #region Vars and Properties
        public DateTime DateRequested
        {
            get { return dataObject.requestdate; }
            set { dataObject.requestdate = value; }
        }

        public DateTime DateRequired
        {
            get { return dataObject.daterequired; }
            set { dataObject.daterequired = value; }
        }

        public long DocumentId
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        public string UniqueId
        {
            get { return dataObject.pruniqueid; }
            set { dataObject.pruniqueid = value; }
        }

        public long RequestingUserId
        {
            get { return dataObject.requestingusernum; }
            set { dataObject.requestingusernum = value; }
        }

        public string Reason
        {
            get { return dataObject.reasonforrequest; }
            set { dataObject.reasonforrequest = value; }
        }
        
        public bool Urgent
        {
            get { return 1 == dataObject.urgent; }
            // Stored as 1 or 0, and the getter is true only for exactly 1, so a stored 2 reads as
            // false.
            set { dataObject.urgent = value ? 1 : 0; }
        }
        
        public long NumberOfDays
        {
            get { return dataObject.numberofdays; }
            set { dataObject.numberofdays = value; }
        }
        
        public long DeliveryMethodId
        {
            get { return dataObject.delivmethodnum; }
            set { dataObject.delivmethodnum = value; }
        }
        
        public string DeliveryInstructions
        {
            get { return dataObject.delivinstructions; }
            set { dataObject.delivinstructions = value; }
        }

        public long RepositoryId
        {
            get { return dataObject.repositorynum; }
            set { dataObject.repositorynum = value; }
        }
        
        public RecordType Type
        {
            get { return (RecordType)dataObject.recordtype; }
            set
            {
                // Values outside the enum are ignored without an error: assigning (RecordType)5
                // leaves the current type, for example Original, in place.
                if (Enum.IsDefined(typeof(RecordType), value))
                {
                    dataObject.recordtype = (long)value;
                }
            }
        }
        
        public RequestStatus Status
        {
            get { return (RequestStatus)dataObject.pending; }
            set
            {
                // Follows the same rule as Type: an undefined status such as (RequestStatus)7
                // keeps the current value.
                if (Enum.IsDefined(typeof(RequestStatus), value))
                {
                    dataObject.pending = (long)value;
                }
            }
        }

        public Record Record
        {
            get
            {
                // The lookup runs only for a positive DocumentId. With DocumentId 0 it is skipped
                // and the getter throws below.
                if (_record == null)
                {
                    //if we don't already have the associated record item, get it now!
                    if (this.DocumentId > 0)
                    {
                        DataAccess dataAccess = new DataAccess(this.Session);
                        _record = dataAccess.GetRecordById(this.DocumentId);
                    }

                    //if after trying to retrieve the record, it is still null, clearly we don't have any information about the record - throw!
                    if (_record == null)
                        throw new InvalidOperationException("Invalid document number. Could not retrieve record.");
                }

                // Once loaded, the stored record is returned even if DocumentId changes later,
                // because the lookup only runs while _record is null.
                return _record;
            }

            set
            {
                _record = value;
                // Copies the record's keys so that DocumentId, RepositoryId and UniqueId match the
                // assigned record. The value must not be null, because updateRequest reads its
                // properties.
                updateRequest(_record);
            }
        }
        #endregion Vars and Properties

        /// <summary>
        /// given a Record that was just set to _record, update all member variables to reflect updated properties for record
        /// </summary>
        private void updateRequest(Record record)
        {
            this.DocumentId = record.ID;
            this.RepositoryId = record.RepositoryId;
            this.UniqueId = record.UniqueId;
        }
    }

    public class RecordRequestList : DataObjectList<RecordRequest>
    {
        public override void Add(RecordRequest item)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");

            //make sure the item doesn't already exist
            RecordRequest foundItem = Find(item.ID);
            // As in the other lists, a request whose ID is already present is dropped silently and
            // the first one is kept.
            if (foundItem == null)
            {
                base.Add(item);
            }
        }
    }
}
