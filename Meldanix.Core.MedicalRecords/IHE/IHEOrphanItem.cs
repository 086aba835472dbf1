using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using BRARENEX.Interop.Utilities;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using MedicalRecordsTypes = Meldanix.Common.Core.MedicalRecords.IHE;
using IHEUtilities = Meldanix.Common.MedicalRecords.IHE.IHEWriter;

namespace Meldanix.Core.MedicalRecords.IHE
{
	/// <summary>
	/// A class representing the real properties of a Orphaned Item.
	/// </summary>
	public class IHEOrphanItem
	{
		/// <summary>
		/// Every property below reads and writes this schema object directly.
		/// </summary>
		public FenteLor.iheorphanitem OrphanItem { get; }

		/// <summary>
		/// ID.
		/// </summary>
		public long ID
		{
			get { return OrphanItem.iheorphanitemnum; }
			set { OrphanItem.iheorphanitemnum = value; }
		}

		/// <summary>
		/// Document ID.
		/// </summary>
		public long DocumentID
		{
			get { return OrphanItem.itemnum; }
			set { OrphanItem.itemnum = value; }
		}

		/// <summary>
		/// File Type ID.
		/// </summary>
		public long FileTypeID
		{
			get { return OrphanItem.filetypenum; }
			set { OrphanItem.filetypenum = value; }
		}

		/// <summary>
		/// Revision ID.
		/// </summary>
		public long RevisionID
		{
			get { return OrphanItem.docrevnum; }
			set { OrphanItem.docrevnum = value; }
		}

		/// <summary>
		/// Event Type.
		/// </summary>
		public MedicalRecordsTypes.EventType EventType
		{
			get { return (MedicalRecordsTypes.EventType)OrphanItem.eventtype; }
			set { OrphanItem.eventtype = (long)value; }
		}

		/// <summary>
		/// Status.
		/// </summary>
		public MedicalRecordsTypes.IHEStatusType Status
		{
			get { return (MedicalRecordsTypes.IHEStatusType)OrphanItem.status; }
			set { OrphanItem.status = (long)value; }
		}

		/// <summary>
		/// Last failed date.
		/// </summary>
		public System.DateTime LastFailedDate
		{
			get { return OrphanItem.lastfaileddate; }
			set { OrphanItem.lastfaileddate = value; }
		}

		/// <summary>
		/// Community ID.
		/// </summary>
		public long CommunityID
		{
			get { return OrphanItem.ihecommunitynum; }
			set { OrphanItem.ihecommunitynum = value; }
		}

		/// <summary>
		/// Flags
		/// </summary>
		private long Flags
		{
			get { return OrphanItem.flags; }
			set { OrphanItem.flags = value; }
		}

		/// <summary>
		/// EndpointID
		/// </summary>
		public long EndpointID
		{
			get { return OrphanItem.iheendpointnum; }
			set { OrphanItem.iheendpointnum = value; }
		}

		/// <summary>
		/// The constructor which takes the schema object.
		/// </summary>
		/// <param name="item">The model object.</param>
		public IHEOrphanItem(FenteLor.iheorphanitem item)
		{
			OrphanItem = item;
		}

		/// <summary>
		/// The constructor which takes a pending item and a status.
		/// </summary>
		/// <param name="pending">The pending item.</param>
		/// <param name="status">The status type.</param>
		public IHEOrphanItem(IPendingItemData pending, MedicalRecordsTypes.IHEStatusType status)
		{
			// The ID and flags are not set, so they keep the schema object's default values until
			// the row is saved.
			OrphanItem = new FenteLor.iheorphanitem();

			DocumentID = pending.DocumentID;
			FileTypeID = pending.FileTypeID;
			RevisionID = pending.RevisionID;
			EventType = pending.EventType;
			Status = status;
			// This uses local machine time, while the event log uses data source time.
			LastFailedDate = System.DateTime.Now;
			CommunityID = pending.CommunityID;
			EndpointID = pending.EndPointID;
		}

		/// <summary>
		/// The constructor which takes a community ID and a status.
		/// </summary>
		/// <param name="communityID">The community ID.</param>
		/// <param name="status">The status type.</param>
		public IHEOrphanItem(long communityID, MedicalRecordsTypes.IHEStatusType status)
		{
			// Only the status, date and community are set, and the document fields keep their
			// defaults.
			OrphanItem = new FenteLor.iheorphanitem();
			Status = status;
			LastFailedDate = System.DateTime.Now;
			CommunityID = communityID;
		}

		private void insertOrUpdate(IDataAccessRoot root)
		{
			// A matching orphan only gets its failed date updated, so a repeated failure never
			// creates a second row.
			IHEOrphanItem duplicate = root.OrphanItemDataAccess.FindMatchingOrphan(this);

			if (duplicate != null)
				root.OrphanItemDataAccess.UpdateFailedDate(duplicate.ID);
			else
				root.OrphanItemDataAccess.InsertOrphanItem(this);
		}

		/// <summary>
		/// Gets IHE Orphan list already in the database.
		/// </summary>
		/// <param name="root">The data access object.</param>
		/// <param name="documentID">The document ID.</param>
		/// <param name="communityID">The community ID.</param>
		/// <returns>An enumerable of IHE Orphan Item objects.</returns>
		public static IEnumerable<IHEOrphanItem> GetIHEOrphanedItems(Meldanix.Core.MedicalRecords.IHE.Data.Interfaces.IDataAccessRoot root, long documentID, long communityID)
		{
			return root.OrphanItemDataAccess.GetIHEOrphanedItems(documentID, communityID);
		}

		/// <summary>
		/// Deletes a previously saved orphan item.
		/// </summary>
		/// <param name="root">The data access object.</param>
		/// <param name="documentID">The document ID.</param>
		/// <param name="communityID">The community ID.</param>
		public static void DeleteOrphanItem(IDataAccessRoot root, long documentID, long communityID)
		{
			root.OrphanItemDataAccess.DeleteOrphanItem(documentID, communityID);
		}

		/// <summary>
		/// Gets orphan items by document ID.
		/// </summary>
		/// <param name="root">Root object.</param>
		/// <param name="documentID">ID of document.</param>
		/// <returns>An enumerable of orphan items for a given document.</returns>
		public static IEnumerable<IHEOrphanItem> FromDocumentID(IDataAccessRoot root, long documentID)
		{
			return root.OrphanItemDataAccess.FromDocumentID(documentID);
		}

		/// <summary>
		/// Deletes an orphan item with the id specified.
		/// </summary>
		/// <param name="root">The root.</param>
		/// <param name="ID">The identifier.</param>
		public static void DeleteByID(IDataAccessRoot root, long ID)
		{
			root.OrphanItemDataAccess.DeleteByID(ID);
		}

		/// <summary>
		/// Sends pending items to Orphan table, places them into the community configured orphan pending item storage table
		/// and log the error
		/// </summary>
		/// <param name="root">Root object.</param>
		/// <param name="pendingItem">Pending document to be added.</param>
		/// <param name="registryResponse">Registry Response.</param>
		public static void SendToOrphanedItems(TransactionRoot root, IPendingItem pendingItem, IRegistryResponse registryResponse)
		{
			// A null pending item is skipped without logging anything.
			if (pendingItem == null)
				return;

			// The pending item is logged and deleted before the orphan row is written. If the
			// orphan write then fails, the pending item is already gone.
			pendingItem.LogAndDelete(root, registryResponse);
			// The status comes from the transaction's current error type, so that value must be
			// set before this call.
			addToIHEOrphanItem(root.DataAccessRoot, pendingItem, root.Transaction.ErrorType);
		}

		/// <summary>
		/// Sends pending items to Orphan table, places them into the community configured orphan pending item storage table
		/// and log the error
		/// </summary>
		/// <param name="root">Root object.</param>
		/// <param name="pendingItem">Pending document to be added.</param>
		/// <param name="error">Pending item error.</param>
		/// <param name="errorType">Pending item error type.</param>
		public static void SendToOrphanedItems(TransactionRoot root, IPendingItem pendingItem, string error, MedicalRecordsTypes.IHEStatusType errorType)
		{
			if (pendingItem == null)
				return;

			pendingItem.LogAndDelete(root, errorType, error);
			addToIHEOrphanItem(root.DataAccessRoot, pendingItem, errorType);
		}

		private static void addToIHEOrphanItem(IDataAccessRoot root, IPendingItemData pendingItem, MedicalRecordsTypes.IHEStatusType status)
		{
			// The cast makes the interpolated text a FormattableString, which is the type
			// WriteInfo is called with here.
			IHEUtilities.WriteInfo((System.FormattableString)$@"Orphaning pending document with ID: {pendingItem.DocumentID}, revision ID: {pendingItem.RevisionID} and file type ID: {pendingItem.FileTypeID} with status: {status}.");

			IHEOrphanItem item = new IHEOrphanItem(pendingItem, status);
			item.insertOrUpdate(root);
		}
	}
}
