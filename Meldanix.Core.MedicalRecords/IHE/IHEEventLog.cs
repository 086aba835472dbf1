using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using BRARENEX.Interop.Utilities;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using MedicalRecordsTypes = Meldanix.Common.Core.MedicalRecords.IHE;
using IHEUtilities = Meldanix.Common.MedicalRecords.IHE.IHEWriter;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
	/// <summary>
	/// A class representing the real properties of a Event Log.
	/// </summary>
	public class IHEEventLog
	{
		/// <summary>
		/// The constructor which builds the event log from the current transaction.
		/// </summary>
		/// <param name="root">The Transaction Root.</param>
		public IHEEventLog(TransactionRoot root)
		{
			// The schema object must exist before the property setters run, because each setter
			// writes straight into it.
			EventLog = new iheeventlog();
			ActionID = root.Transaction.ATNAEvent.EventAction;
			SubActionID = root.Transaction.ErrorType;
			DocumentID = root.Transaction.DocumentID;
			RevisionID = root.Transaction.RevisionID;
			FileTypeID = root.Transaction.FileTypeID;
			// The time comes from the data source clock, not the local machine, so log dates from
			// different servers line up.
			LogDate = DataSource.GetDataSourceTime(root.DataAccessRoot.Session.DataSourceName);
			CommunityID = root.Transaction.ATNAEvent.CommunityID;
			PatientId = root.Transaction.ATNAEvent.PatientId;
			DocumentUniqueId = root.Transaction.CurrentDocumentUniqueId;
			SubmissionSetUniqueId = root.Transaction.ATNAEvent.SubmissionSetUniqueId;
			MessageText = root.Transaction.ErrorMessage;
			UserID = root.Transaction.UserID;
			// This runs last and uses the transaction's internal action, which may differ from the
			// ATNA action stored in ActionID.
			resolveEndpoints(root.Transaction);
		}

		internal iheeventlog EventLog { get; }

		/// <summary>
		/// ID.
		/// </summary>
		public long ID
		{
			get { return EventLog.iheeventlognum; }
		}

		/// <summary>
		/// Gets the Logging Component Type ID.
		/// </summary>
		public MedicalRecordsTypes.IHEEventAction ActionID
		{
			// Reading is done with Enum.Parse on the stored number, unlike the plain casts used
			// elsewhere.
			get { return Enum<MedicalRecordsTypes.IHEEventAction>.Parse(EventLog.actionnum); }
			protected set { EventLog.actionnum = (long)value; }
		}

		/// <summary>
		/// Sub Action ID.
		/// </summary>
		public MedicalRecordsTypes.IHEStatusType SubActionID
		{
			get { return Enum<MedicalRecordsTypes.IHEStatusType>.Parse(EventLog.subactionnum); }
			protected set { EventLog.subactionnum = (long)value; }
		}

		/// <summary>
		/// Document ID.
		/// </summary>
		public long DocumentID
		{
			get { return EventLog.itemnum; }
			protected set { EventLog.itemnum = value; }
		}

		/// <summary>
		/// Revision ID.
		/// </summary>
		public long RevisionID
		{
			get { return EventLog.docrevnum; }
			protected set { EventLog.docrevnum = value; }
		}

		/// <summary>
		/// File Type ID.
		/// </summary>
		public long FileTypeID
		{
			get { return EventLog.filetypenum; }
			protected set { EventLog.filetypenum = value; }
		}

		/// <summary>
		/// Log Date.
		/// </summary>
		public System.DateTime LogDate
		{
			get { return EventLog.logdate; }
			protected set { EventLog.logdate = value; }
		}

		/// <summary>
		/// Community ID.
		/// </summary>
		public long CommunityID
		{
			get { return EventLog.ihecommunitynum; }
			protected set { EventLog.ihecommunitynum = value; }
		}

		/// <summary>
		/// Sending System.
		/// </summary>
		public string SendingSystem
		{
			get { return EventLog.sendingsystem; }
			// Null becomes an empty string so the stored column never holds null. The other string
			// setters do the same.
			protected set { EventLog.sendingsystem = value ?? string.Empty; }
		}

		/// <summary>
		/// Endpoint Address.
		/// </summary>
		public string EndpointAddress
		{
			get { return EventLog.endpointaddress; }
			protected set { EventLog.endpointaddress = value ?? string.Empty; }
		}

		/// <summary>
		/// Patient ID.
		/// </summary>
		public string PatientId
		{
			get { return EventLog.ihepatientid; }
			protected set { EventLog.ihepatientid = value ?? string.Empty; }
		}

		/// <summary>
		/// Document Unique ID.
		/// </summary>
		public string DocumentUniqueId
		{
			get { return EventLog.ihedocuid; }
			protected set { EventLog.ihedocuid = value ?? string.Empty; }
		}

		/// <summary>
		/// Submission Set Unique ID.
		/// </summary>
		public string SubmissionSetUniqueId
		{
			get { return EventLog.ihesubmissionsetuid; }
			protected set { EventLog.ihesubmissionsetuid = value ?? string.Empty; }
		}

		/// <summary>
		/// Message Text.
		/// </summary>
		public string MessageText
		{
			get { return EventLog.messagetext; }
			protected set { EventLog.messagetext = value ?? string.Empty; }
		}

		/// <summary>
		/// User ID.
		/// </summary>
		public long UserID
		{
			get { return EventLog.usernum; }
			set { EventLog.usernum = value; }
		}

		/// <summary>
		/// Log Event to ClientEventLog table
		/// </summary>
		/// <param name="root">The Transaction Root.</param>
		public static void LogIHEEvent(TransactionRoot root)
		{
			IHEEventLog newEvent = new IHEEventLog(root);
			// Each call inserts a new row and no earlier row is updated, so calling this again
			// logs the event again.
			root.DataAccessRoot.EventLogDataAccess.InsertEventLog(newEvent);
		}

		/// <summary>
		/// Gets the event action for a pending item.
		/// </summary>
		/// <param name="root">The data access root object.</param>
		/// <param name="pendingItem">The pending item.</param>
		/// <param name="community">The community.</param>
		/// <returns>The appropriate event action</returns>
		public static MedicalRecordsTypes.IHEEventAction GetEventAction(IDataAccessRoot root, IPendingItemData pendingItem, ICommunity community)
		{
			Guard.VerifyArgumentNotNull(pendingItem, nameof(pendingItem));
			Guard.VerifyArgumentNotNull(community, nameof(community));

			// XDR is checked first, so a community flagged as both XDR and XDS is logged as an XDR
			// submit.
			if (community.IsXDRCommunity)
			{
				return MedicalRecordsTypes.IHEEventAction.XDRDocSubmit;
			}
			else if (community.IsXDSCommunity)
			{
				return MedicalRecordsTypes.IHEEventAction.XDSDocInitiate;
			}

			//sys admin, or some configuration issue that the user will need to address.
			return MedicalRecordsTypes.IHEEventAction.None;
		}

		/// <summary>
		/// Logs the registry errors.
		/// </summary>
		/// <param name="root">The root.</param>
		/// <param name="registryErrors">The registry errors.</param>
		public static void LogRegistryErrors(TransactionRoot root, IEnumerable<IRegistryError> registryErrors)
		{
			// Every registry error gets its own event row. An empty list logs nothing and leaves
			// the transaction unchanged.
			Guard.VerifyArgumentNotNull(registryErrors, nameof(registryErrors));

			foreach (var error in registryErrors)
			{
				// Write error to trace log file
				IHEUtilities.WriteError(error.CodeContext);

				// This overwrites the transaction's message, so after the loop it still holds the
				// last error's text.
				root.Transaction.ErrorMessage = error.CodeContext;

				LogIHEEvent(root);
			}
		}

		/// <summary>
		/// Logs document purge.
		/// </summary>
		/// <param name="root">The data access root object.</param>
		/// <param name="repositoryDocument">The repository document.</param>
		/// <param name="documentEntry">The document entry.</param>
		public static void LogDocumentPurge(TransactionRoot root, IRepositoryDocument repositoryDocument, IDocumentEntry documentEntry)
		{
			Guard.VerifyArgumentNotNull(repositoryDocument, nameof(repositoryDocument));
			Guard.VerifyArgumentNotNull(documentEntry, nameof(documentEntry));

			// The transaction fields are changed in place and are not restored, so later logging
			// with the same root keeps the purge action, status and IDs.
			root.Transaction.SetIHETransactionEvent(MedicalRecordsTypes.IHEEventAction.PurgeDocument);
			root.Transaction.ErrorType = MedicalRecordsTypes.IHEStatusType.PendingItemPurgeDocument;
			root.Transaction.ErrorMessage = System.FormattableString.Invariant($@"Purging document with ID: {repositoryDocument.DocumentID}, revision: {repositoryDocument.RevisionID} and FileType: {repositoryDocument.FileTypeID}");

			root.Transaction.DocumentID = repositoryDocument.DocumentID;
			root.Transaction.RevisionID = repositoryDocument.RevisionID;
			root.Transaction.FileTypeID = repositoryDocument.FileTypeID;

			root.Transaction.ATNAEvent.CommunityID = documentEntry.CommunityID;
			root.Transaction.ATNAEvent.PatientId = documentEntry.PatientId;
			root.Transaction.CurrentDocumentUniqueId = documentEntry.UniqueId;

			// All fields must be set before this call, because the constructor copies them from
			// the transaction.
			LogIHEEvent(root);
		}

		private void resolveEndpoints(TransactionInfo info)
		{
			// For inbound actions the remote requestor is the sender. For outbound actions the
			// local service sends to the external actor. Any other action leaves both addresses
			// unset.
			switch (info.InternalEventAction)
			{
				case MedicalRecordsTypes.IHEEventAction.XDSDocCreate: // Repo Store
				case MedicalRecordsTypes.IHEEventAction.XDRDocCreate:
				case MedicalRecordsTypes.IHEEventAction.XDSDocQuery: // Reg Query
					SendingSystem = info.ATNAEvent.RequestorAddress;
					EndpointAddress = info.ATNAEvent.LocalServiceAddress;
					break;
				case MedicalRecordsTypes.IHEEventAction.XDRDocSubmit: // Reg Store
				case MedicalRecordsTypes.IHEEventAction.XDSDocInitiate: // Repo Retrieve
					SendingSystem = info.ATNAEvent.LocalServiceAddress;
					EndpointAddress = info.ATNAEvent.ExternalActorAddress; // Talking to another system
					break;
				default:
					break;
			}
		}
	}
}
