using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// One row of a user's queue of documents awaiting release; the row's key is the document ID,
	/// so a document appears at most once per row set returned for a user.
	/// </summary>
	public class ROIVPDItem : CoreDataObjectContainerSessionBased<roivpditems>, IDataIndexedById
	{
		public ROIVPDItem()
		{
		}

		/// <summary>
		/// Only the queue row is stored; type, name and chart are copied from the other two rows
		/// and cannot be changed afterwards.
		/// </summary>
		public ROIVPDItem(roivpditems dataObject, itemdata docObject, chartxitemdata chartObject)
		{
			base.dataObject = dataObject;
			DocumentTypeID = docObject.itemtypenum;
			Name = docObject.itemname;
			ChartID = chartObject.chtnum;
		}

		// <summary>
		// Gets or sets the ID.
		// </summary>
		public long ID
		{
			get => dataObject.itemnum;
			set => dataObject.itemnum = value;
		}

		// <summary>
		// Gets or sets the UserID.
		// </summary>
		public long UserID
		{
			get => dataObject.usernum;
			set => dataObject.usernum = value;
		}

		// <summary>
		// Gets or sets the DateAdded.
		// </summary>
		public DateTime DateAdded
		{
			get => dataObject.dateadded;
			set => dataObject.dateadded = value;
		}

		// <summary>
		// Gets the DocumentTypeID.
		// </summary>
		public long DocumentTypeID { get; private set; }

		// <summary>
		// Gets the Name.
		// </summary>
		public string Name { get; private set; }

		// <summary>
		// Gets the PageCount.
		// </summary>
		public long PageCount { get; set; }

		// <summary>
		// Gets the ChartID.
		// </summary>
		public long ChartID { get; private set; }

		// <summary>
		// Inserts a row into the roivpditems table.
		// </summary>
		// <param name="session">The current <see cref="T:Meldanix.Core.MedicalRecords.ROI.Session" /></param>
		// <param name="docId">The related Document ID.</param>
		internal static void Insert(Session session, long docId)
		{
			// The user comes from the session, so a document is always queued for the caller and
			// never for another user.
			Guard.VerifyArgumentNotNull(session, nameof(session));
			var vpdItem = new ROIVPDItem();
			vpdItem.Session = session;
			vpdItem.UserID = session.User.ID;
			// The queue row reuses the document's own ID as its ID.
			vpdItem.ID = docId;
			vpdItem.DateAdded = DateTime.Now;
			var dataAccess = new ROIVPDItemDataAccess(session);
			dataAccess.Insert(vpdItem);
		}

		// <summary>
		// Gets the VPD Items the user has access to.
		// </summary>
		// <param name="session">The <see cref="T:Meldanix.Core.MedicalRecords.ROI.Session" />.</param>
		// <param name="userID">The user.</param>
		// <param name="dateRangeFilter">The <see cref="T:Meldanix.Common.MedicalRecords.ROI.VPDDocumentListDateRangeFilter" /></param>
		// <param name="documentsFiltered">The documents filtered.</param>
		// <returns>Returns a list of <see cref="T:ROIVPDItem.ROIVPDItem" /></returns>
		internal static ROIVPDItemList GetAuthorizedVPDItems(Session session, long userID, VPDDocumentListDateRangeFilter dateRangeFilter, out bool documentsFiltered)
		{
			// The chart override must run before filtering, because GetAuthorizedItems keeps any
			// document whose view privilege was overridden without querying it again.
			Guard.VerifyArgumentNotNull(session, nameof(session));
			var accesser = new ROIVPDItemDataAccess(session);
			var items = accesser.GetVPDItems(userID, dateRangeFilter);
			items.OverrideDocumentSecurityForChartDocuments(session);
			return items.GetAuthorizedItems(session, out documentsFiltered);
		}

		// <summary>
		// Removes the documents.
		// </summary>
		// <param name="session">The <see cref="T:Meldanix.Core.MedicalRecords.ROI.Session" />.</param>
		// <param name="documentIDs">The document ids.</param>
		internal static void RemoveDocuments(Session session, IEnumerable<long> documentIDs)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			// A user ID of -1 with all dates is passed here, so the check covers every queued
			// document the caller may see.
			var items = GetAuthorizedVPDItems(session, -1L, VPDDocumentListDateRangeFilter.AllDocuments, out var _);
			// Any requested ID that is not in the authorized list rejects the whole request before
			// anything is deleted; an empty request passes and removes nothing.
			if (documentIDs.Except(items.Convert((ROIVPDItem i) => i.ID)).Any())
				throw new ROIGeneralSecurityException("Failed to remove documents. User does not have access to one or more of the documents to be removed.");

			var dataAccess = new ROIVPDItemDataAccess(session);
			dataAccess.RemoveDocuments(documentIDs);
		}

		// <summary>
		// Gets the users.
		// </summary>
		// <param name="session">The <see cref="T:Meldanix.Core.MedicalRecords.ROI.Session" />.</param>
		// <returns>Returns a <see cref="T:ROIVPDItem.UserInfoList" />.</returns>
		internal static UserInfoList GetUsers(Session session)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			var accesser = new ROIVPDItemDataAccess(session);
			return accesser.GetUsers();
		}
	}
}
