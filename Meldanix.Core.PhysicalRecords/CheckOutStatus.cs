using System;

using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.PhysicalRecords
{
	/// <summary>
	/// Wraps one row of the prcheckout table. Each checkout or transfer writes a new row, and a
	/// check-in only changes the status of the existing row.
	/// </summary>
	public class CheckOutStatus : CoreDataObjectContainerSessionBased<prcheckout>, IDataIndexedById, ICoreObjectIndexedById
	{
		private Record _record = null;

		public CheckOutStatus()
		{
		}

		///<summary>
		/// ID: primary key for physical records database
		///</summary>
        public long ID
		{
			get { return dataObject.checkoutnum; }
			set { dataObject.checkoutnum = value; }
		}

		///<summary>
		/// DocumentId: id of document in Document Services
		///</summary>
        public long DocumentId
		{
			get { return dataObject.itemnum; }
			set { dataObject.itemnum = value; }
		}
		///<summary>
		/// Record: loaded Document Services record
		///</summary>
		public Record Record
		{
			get
			{
				// The record is loaded once and then cached. Setting Record replaces the cache and
				// also copies the record's ids into this row.
				if (_record == null)
				{
					// if DocumentId is greater than 0, try to load the record. If no record is found, throw InvalidOperationException
					if (DocumentId > 0)
					{
						DataAccess dataAccess = new DataAccess(Session);
						_record = dataAccess.GetRecordById(DocumentId);
					}
					// This runs when DocumentId is zero or negative, and also when no record
					// matches the id. Either way the getter throws and never returns null.
					if (_record == null)
					{
						throw new InvalidOperationException("Invalid document number. Could not retrieve record.");
					}
				}
				return _record;
			}
			set
			{
				_record = value;
				updateCheckOutStatus(_record);
			}
		}
		///<summary>
		///UniqueId: record's unique id
		///</summary>
		public string UniqueId
		{
			get { return dataObject.pruniqueid; }
			set { dataObject.pruniqueid = value; }
		}
		public CheckOutStatusType Status
		{
			get
			{
				return (CheckOutStatusType)dataObject.checkedout;
			}
			set
			{
				dataObject.checkedout = (long)value;
			}
		}
		///<summary>
		///CheckOutDate: date the item was checked out
		///</summary>
		public DateTime CheckOutDate
		{
			get { return dataObject.datecheckedout; }
			set { dataObject.datecheckedout = value; }
		}
		///<summary>
		///CheckInDate: date the item was checked in
		///</summary>
		public DateTime CheckInDate
		{
			get { return dataObject.datecheckedin; }
			set { dataObject.datecheckedin = value; }
		}
		///<summary>
		///ExpectedReturnDate: date the item should be checked in
		///</summary>
		public DateTime ExpectedReturnDate
		{
			get { return dataObject.expectreturndate; }
			set { dataObject.expectreturndate = value; }
		}
		///<summary>
		///CheckOutUserId: id of user who checked the item out
		///</summary>
        public long CheckOutUserId
		{
			get { return dataObject.checkoutusernum; }
			set { dataObject.checkoutusernum = value; }
		}
		///<summary>
		///CheckInUserId: id of user who checked the item in
		///</summary>
        public long CheckInUserId
		{
			get { return dataObject.checkinusernum; }
			set { dataObject.checkinusernum = value; }
		}
		///<summary>
		///PossessionUserId: id of user who possesses the item
		///</summary>
        public long PossessionUserId
		{
			get { return dataObject.posessionusernum; }
			set { dataObject.posessionusernum = value; }
		}
		///<summary>
		///Reason: the reason the item had to be checked out e.g. "the dog ate it"
		///</summary>
		public string Reason
		{
			get { return dataObject.reasonforrequest; }
			set { dataObject.reasonforrequest = value; }
		}
		///<summary>
		///TimeRemaining: how much time remains until the item must be checked in
		///</summary>
		///<returns>
		///a TimeSpan object containing the time remaining
		///</returns>
		public TimeSpan TimeRemaining
		{
			get
			{
				// This is negative once the return date has passed. For example, with a return
				// date of noon and the current time of 2 pm, the result is minus two hours.
				return this.ExpectedReturnDate.Subtract(DateTime.Now);
			}
		}

		///<summary>
		/// Returns or sets the current location of a record
		///</summary>
		public long CurrentLocationId
		{
			// The location is stored in the delivery method column, so location ids and delivery
			// method ids share one set of values.
			get { return dataObject.delivmethodnum; }
			set { dataObject.delivmethodnum = value; }
		}

		private void updateCheckOutStatus(object o)
		{
			// This is an exact type match, so a subclass of Record leaves UniqueId and DocumentId
			// unchanged. A null argument throws NullReferenceException here.
			if (o.GetType() == typeof(Record))
			{
				Record r = (Record)o;
				UniqueId = r.UniqueId;
				DocumentId = r.ID;
			}
		}

		///<summary>
		/// CheckIn: checks an item back into the physical physical records system
		/// Throws an InvalidOperationException if the item is not checked out.
		///</summary>
		public void CheckIn()
		{
			if (Status != CheckOutStatusType.CheckedOut)
			{
				throw new InvalidOperationException("Item is not checked out.");
			}
			// The current holder can always check the item in. Anyone else needs Admin or Manager
			// privilege on the record's repository.
			bool allowCheckIn = PossessionUserId == Session.User.ID;
			if (!allowCheckIn)
			{
				// This is reached only for users other than the holder. Loading Record here can
				// throw if the record no longer exists.
				bool isAdmin = Utils.HasPrivilege(Session, PrivilegeType.Admin, this.Record.RepositoryId);
				bool isManager = Utils.HasPrivilege(Session, PrivilegeType.Manager, this.Record.RepositoryId);
				allowCheckIn = isAdmin || isManager;
			}
			if (allowCheckIn)
			{
				CheckInDate = DateTime.Now;
				Status = CheckOutStatusType.CheckedIn;
				CheckInUserId = Session.User.ID;
				DataAccess da = new DataAccess(Session);
				// The check-in row is saved before the requests are queried. If the save fails, no
				// request is advanced.
				da.Save(this);

				// now query for and update the status of the pending requests
				RecordRequestList list = da.GetRequestItemsForItemnum(Record.ID);
				if (list != null && list.Count > 0)
				{
					RecordRequest request = list[0];
					request.Status = RequestStatus.ReadyForCheckout;
					da.Save(request);
				}
			}
			else
			{
				throw new InvalidOperationException("The user is not authorized to check in the item.");
			}
		}

		///<summary>
		/// TransferCustody: Transfers possession of the item from the current holder to a new user.
		/// Both the current holder and the user holding the open request may transfer custody.
		/// The original holder may only transfer custody of documents in a repository that allows managed checkouts.
		/// Throws an InvalidOperationException if the item is not checked out, or if the user
		/// doesn't have the authority to transfer custody.
		///</summary>
		///<param name="request">the current request object</param>
		///<returns>
		///the new CheckOutStatus object
		///</returns>
		public CheckOutStatus TransferCustody(RecordRequest request)
		{
			Guard.VerifyArgumentNotNull(request, "request");
			if (Status != CheckOutStatusType.CheckedOut)
			{
				throw new InvalidOperationException("Item is not checked out.");
			}
			bool allowTransfer = false;
			PhysicalRecordsGlobals globals = new PhysicalRecordsGlobals(Session.DataSourceName);
			// Find returning null for an unknown repository id would throw here. Holder transfer
			// depends on the repository's AllowCustodyTransfer flag.
			if ((globals.GetRepositories().Find(Record.RepositoryId).AllowCustodyTransfer) && (PossessionUserId == Session.User.ID))
			{
				allowTransfer = true;
			}
			if (!allowTransfer)
			{
				allowTransfer = Utils.HasPrivilege(Session, PrivilegeType.Admin, Record.RepositoryId);
			}
			if (!allowTransfer)
			{
				throw new InvalidOperationException("The user is not authorized to transfer custody of the item.");
			}

			// CheckIn applies its own checks, which require holder, Admin or Manager. It also
			// marks the newest request as ReadyForCheckout, and that request may not be the one
			// deleted below.
			CheckIn();
			CheckOutStatus checkOutStatus;
			checkOutStatus = new CheckOutStatus();

            // Assigning Record copies DocumentId and UniqueId into the new row. CurrentLocationId
            // is not copied from the old row.
            checkOutStatus.Record = this.Record;
			DateTime now = DateTime.Now;
			checkOutStatus.PossessionUserId = request.RequestingUserId;
			// The return date counts from now in local time. NumberOfDays of 14 at 9:00 on the 1st
			// gives 9:00 on the 15th.
			checkOutStatus.ExpectedReturnDate = now.AddDays(request.NumberOfDays);
			checkOutStatus.CheckOutDate = now;
			checkOutStatus.CheckOutUserId = Session.User.ID;
			checkOutStatus.Status = CheckOutStatusType.CheckedOut;
			checkOutStatus.Reason = request.Reason;
			DataAccess dataAccess = new DataAccess(Session);
			dataAccess.Save(checkOutStatus);
			// The request is deleted only after the new checkout is saved. If the save throws, the
			// request stays, but the old row is already checked in.
			dataAccess.Delete(request);
			return checkOutStatus;
		}


		///<summary>
		/// UpdateLocation: Updates the current location of an item
		/// Throws an InvalidOperationException unless the user has the documentPrivilege of changeLocation and Admin or Manager privileges
		///</summary>
		///<param name="newLocationId"></param>
		public void UpdateLocation(long newLocationId)
		{
			bool localAdminPrivileges = User.GetDocumentTypePrivileges(Session, DocumentPrivilege.ChangeLocation, Record.ID);
			bool globalAdminPrivileges = Utils.HasPrivilege(Session, PrivilegeType.Admin, Record.RepositoryId) ||
				Utils.HasPrivilege(Session, PrivilegeType.Manager, Record.RepositoryId);
			// Both conditions are required: the document-type ChangeLocation privilege, and also
			// Admin or Manager on the repository.
			bool allowChange = localAdminPrivileges && globalAdminPrivileges;
			if(!allowChange)
			{
				throw new InvalidOperationException("The current user is not authorized to update the location of this record.");
			}
			else
			{
				this.CurrentLocationId = newLocationId;
				this.Save();
			}
		}
		///<summary>
		/// Save: writes the current CheckOutStatus to the database
		///</summary>
		public void Save()
		{
			DataAccess dataAccess = new DataAccess(Session);
			dataAccess.Save(this);
		}
	}

	public class CheckOutStatusList : DataObjectList<CheckOutStatus>
	{
		///<summary>
		/// Add: adds the specified item to the list
		///</summary>
		public override void Add(CheckOutStatus item)
		{
			Guard.VerifyArgumentNotNull(item, "item");
			// Duplicates by ID are silently dropped, and the first item with a given ID is kept.
			// New unsaved items that share a default ID collapse into one.
			CheckOutStatus existingCheckoutItem = Find(item.ID);
			if (existingCheckoutItem == null)
			{
				base.Add(item);
			}
		}
	}
}
