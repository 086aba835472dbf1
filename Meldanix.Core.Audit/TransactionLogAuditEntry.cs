/*
 * Writes transactionxlog rows for transaction log events and keeps a legacy action column filled.
 * A TransactionLogEvent is split into an action (bits above 16) and a subaction (low 16 bits). At
 * save time OnBeforeSave rebuilds the event and looks it up in a static table that the static
 * constructor builds once. When the event is found, the mapped OldEvents value is written to the
 * action column. ExtraInfo1 and ExtraInfo2 are held in fields and copied only when non-zero.
 * TransactionLogAuditEntryList saves a batch of entries to one data source.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Audit
{
	/// <summary>
	/// Creates a transactionxlog record
	/// </summary>
	public class TransactionLogAuditEntry : DBAuditBase<FenteLor.transactionxlog>
	{
		private long _extraInfo1;
		private long _extraInfo2;
		/// <summary>
		/// These are bit group bases for the legacy OldEvents codes, and each legacy code is a base
		/// ORed with a small offset: objectActions | 0x8 gives 0x408 for KeywordUpdated_DT.
		/// </summary>
		private const long objectCreated = 0x00000010;
		private const long objectViewed = 0x00000020;
		private const long objectDeleted = 0x00000040;
		private const long objectModified = 0x00000080;
		private const long objectActions = 0x00000400;
		private const long objectActions2 = 0x00000800;
		private const long reportCreated = 0x00004000;
		private const long moduleEntry = 0x00020000;
		private const long moduleExit = 0x00040000;
		private const long objectConfig = 0x00080000;
		private const long objectActions3 = 0x00800000;

		/// <summary>
		/// Clean up 'Retention' Transaction Log event codes from using type/subtype to simple action.
		/// </summary>
		private const long objectRetention = 0x04000000;

		/// <summary>
		/// Keys are TransactionLogEvent values and values are OldEvents codes. The table is filled
		/// only in the static constructor and after that is only read in OnBeforeSave. Several keys
		/// can share one value, but each key may appear only once.
		/// </summary>
		private static readonly Dictionary<long, long> _newToOldActionMap;

		/// <summary>
		/// Allow new transaction log event actions to be cross-walked to the old equivalent in the database.
		/// </summary> 
		static TransactionLogAuditEntry()
		{
			// Created before any AddOldActionToMap call, because that method adds directly to this
			// dictionary.
			_newToOldActionMap = new Dictionary<long, long>();

			// Each call uses Dictionary.Add, so listing the same TransactionLogEvent twice throws
			// ArgumentException during type initialization, and the class then cannot be used.
			// Events left out of the table get no legacy action at save.
			AddOldActionToMap((long)TransactionLogEvent.DocumentCreated, (long)OldEvents.DocumentCreated);
			AddOldActionToMap((long)TransactionLogEvent.DocumentPageCopied, (long)OldEvents.DocPageFromExisting);
			AddOldActionToMap((long)TransactionLogEvent.DocumentDeleted, (long)OldEvents.DocumentDeleted);
			AddOldActionToMap((long)TransactionLogEvent.DocumentDeletedUnindexed, (long)OldEvents.UnindexedDocumentDeleted);
			AddOldActionToMap((long)TransactionLogEvent.DocumentUndeleted, (long)OldEvents.UndeleteDocument);
			AddOldActionToMap((long)TransactionLogEvent.FolderCreated, (long)OldEvents.FolderCreated);
			AddOldActionToMap((long)TransactionLogEvent.FolderViewed, (long)OldEvents.FolderViewed);
			AddOldActionToMap((long)TransactionLogEvent.FolderKeywordsViewed, (long)OldEvents.FolderKeywordsViewed);
			AddOldActionToMap((long)TransactionLogEvent.FolderDeleted, (long)OldEvents.FolderDeleted);
			// FolderChangedKeywords and DocumentKeywordsChanged both map to KeywordModified;
			// sharing a value is allowed, and only the keys must differ.
			AddOldActionToMap((long)TransactionLogEvent.FolderChangedKeywords, (long)OldEvents.KeywordModified);
			AddOldActionToMap((long)TransactionLogEvent.DocumentNoteCreated, (long)OldEvents.NoteCreated);
			AddOldActionToMap((long)TransactionLogEvent.DocumentNoteViewed, (long)OldEvents.NoteViewed);
			AddOldActionToMap((long)TransactionLogEvent.DocumentNoteDeleted, (long)OldEvents.NoteDeleted);
			AddOldActionToMap((long)TransactionLogEvent.DocumentNoteChanged, (long)OldEvents.NoteModified);
			AddOldActionToMap((long)TransactionLogEvent.DocModViewed, (long)OldEvents.DocumentViewed);
			AddOldActionToMap((long)TransactionLogEvent.DocModPrinted, (long)OldEvents.PrintDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocModMailed, (long)OldEvents.MailDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocModReindexed, (long)OldEvents.ReindexDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocModCheckedOut, (long)OldEvents.CheckOutDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocModCheckedIn, (long)OldEvents.CheckInDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocModUndoCheckOut, (long)OldEvents.UndoCheckOutDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocModRevisionCreated, (long)OldEvents.RevisionCreated);
			AddOldActionToMap((long)TransactionLogEvent.DocModRenditionCreated, (long)OldEvents.RenditionCreated);
			AddOldActionToMap((long)TransactionLogEvent.DocModRevisionDeleted, (long)OldEvents.RevisionDeleted);
			AddOldActionToMap((long)TransactionLogEvent.DocModBurnRedactionBitmaps, (long)OldEvents.CreateRedactedImage);
			AddOldActionToMap((long)TransactionLogEvent.DocModBarCodePageAppended, (long)OldEvents.AppendBarCodePage);
			AddOldActionToMap((long)TransactionLogEvent.DocModDropPageInto, (long)OldEvents.DropPageInto);
			AddOldActionToMap((long)TransactionLogEvent.DocModDragPageFrom, (long)OldEvents.DragPageFrom);
			AddOldActionToMap((long)TransactionLogEvent.DocModRotationSaved, (long)OldEvents.RotationSaved);
			AddOldActionToMap((long)TransactionLogEvent.DocModAddedPage, (long)OldEvents.AddPageToDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocModChangedDocumentDate, (long)OldEvents.ChangedDocumentDate);
			AddOldActionToMap((long)TransactionLogEvent.DocModChangedFileType, (long)OldEvents.ChangedFileType);
			AddOldActionToMap((long)TransactionLogEvent.DocModProcessPassword, (long)OldEvents.ChangedDocumentPassword);
			AddOldActionToMap((long)TransactionLogEvent.DocModBarCodeDocumentAppended, (long)OldEvents.AppendBarCodeDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocumentKeywordsViewed, (long)OldEvents.DocumentKeywordsViewed);
			AddOldActionToMap((long)TransactionLogEvent.DocumentKeywordsChanged, (long)OldEvents.KeywordModified);
			AddOldActionToMap((long)TransactionLogEvent.DocumentKeywordsUpdateDocType, (long)OldEvents.KeywordUpdated_DT);
			AddOldActionToMap((long)TransactionLogEvent.DocumentKeywordsUpdateGlobal, (long)OldEvents.KeywordUpdated_GBL);
			AddOldActionToMap((long)TransactionLogEvent.DocumentKeywordAdded, (long)OldEvents.KeywordAdded);
			AddOldActionToMap((long)TransactionLogEvent.DocumentKeywordDeleted, (long)OldEvents.KeywordDeleted);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessRedactionCreated, (long)OldEvents.RedactionCreated);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessExported, (long)OldEvents.ExportDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessCutAndPaste, (long)OldEvents.CutAndPaste);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessSignatureAdded, (long)OldEvents.AddElectronicSig);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessSignatureDeleted, (long)OldEvents.DeleteElectronicSig);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessAddedToIndexServer, (long)OldEvents.FullTextDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessAddedToVerity, (long)OldEvents.VerityFullText);
            AddOldActionToMap((long)TransactionLogEvent.DocumentProcessRemovedFromVerity, (long)OldEvents.VerityRemove);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessAddedOCR, (long)OldEvents.AddedOCR);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessAddedReferenceToBriefcase, (long)OldEvents.AddRefDocToBriefcase);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessAddedToWorkspace, (long)OldEvents.AddDocToWorkspace);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessRemovedFromWorkspace, (long)OldEvents.RemoveDocFromWorkspace);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessCreatedPost, (long)OldEvents.PostedToDocument);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessPagesCopiedNew, (long)OldEvents.PagesCopiedNew);
			AddOldActionToMap((long)TransactionLogEvent.Check21PrintSubCheck, (long)OldEvents.PrintSubCheck);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessRemovedFromDocumentRetention, (long)OldEvents.RemovedFromDocRetention);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessAddToDocumentRetention, (long)OldEvents.AddedToDocRetention);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessRetentionAdminReindex, (long)OldEvents.DocumentProcessRetentionAdminReindex);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessRetentionAdminDelete, (long)OldEvents.DocumentProcessRetentionAdminDelete);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessDocumentRetentionDestroy, (long)OldEvents.DocRetentionDestroyed);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessDocumentRetentionPurge, (long)OldEvents.DocRetentionPurged);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessUpdateRetentionStatus, (long)OldEvents.UpdatedDocRetentionStatus);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessRetentionMarkedForPurge, (long)OldEvents.MarkedForPurging);
			AddOldActionToMap((long)TransactionLogEvent.DocumentProcessDocumentRetentionEvaluate, (long)OldEvents.DocRetentionEvaluated);


			// Map all IHE Transaction events to the same old event.
			AddOldActionToMap((long)TransactionLogEvent.IHEXDSDocumentRegistration_ITI42, (long)OldEvents.IHEEvent);
			// The IHE, FHIR and integration add-in events all map to IHEEvent, the bare
			// objectActions code 0x400, so the legacy column holds the same value for each of
			// them.
			AddOldActionToMap((long)TransactionLogEvent.IHEXDSDocumentRetrieval_ITI43, (long)OldEvents.IHEEvent);
			AddOldActionToMap((long)TransactionLogEvent.IHEXDRDocumentOutbound_ITI41, (long)OldEvents.IHEEvent);
			AddOldActionToMap((long)TransactionLogEvent.IHEXDRDocumentInbound_ITI41, (long)OldEvents.IHEEvent);
            
			// Map all FHIR Transaction events to the same old event.
            AddOldActionToMap((long)TransactionLogEvent.FHIRCREATE, (long)OldEvents.IHEEvent);
			AddOldActionToMap((long)TransactionLogEvent.FHIRREAD, (long)OldEvents.IHEEvent);
			AddOldActionToMap((long)TransactionLogEvent.FHIRUPDATE, (long)OldEvents.IHEEvent);
			AddOldActionToMap((long)TransactionLogEvent.FHIRDELETE, (long)OldEvents.IHEEvent);
			AddOldActionToMap((long)TransactionLogEvent.EpicFhirCreate, (long)OldEvents.IHEEvent);
			AddOldActionToMap((long)TransactionLogEvent.EpicFhirUpdate, (long)OldEvents.IHEEvent);
            
			// Map all Integration Addin Transaction events to the same old event.
			AddOldActionToMap((long)TransactionLogEvent.PhysicianAcknowledgmentLinked, (long)OldEvents.IHEEvent);
			// These use IHEEvent rather than OldEvents.PhysicianAcknowledgmentEvent, but both
			// equal 0x400, so the stored value is the same.
			AddOldActionToMap((long)TransactionLogEvent.PhysicianAcknowledgmentUnlinked, (long)OldEvents.IHEEvent);
			AddOldActionToMap((long)TransactionLogEvent.PhysicianAcknowledgmentReset, (long)OldEvents.IHEEvent);
		}

		/// <summary>
		/// These are to support events from prior to 6.5.  They should not be used in xlog going forward.
		/// If you need to add something, add it down a few values from the others.
		/// </summary>
		private enum OldEvents : long
		{
			/// <summary>
			/// Each created code is objectCreated (0x10) ORed with the object kind, so NoteCreated
			/// is 0x12, and the offsets match the LogType values.
			/// </summary>
			DocumentCreated = objectCreated | 0x0,
			FolderCreated = objectCreated | 0x1,
			NoteCreated = objectCreated | 0x2,
			// 3 used to be object created workflow level property
			RevisionCreated = objectCreated | 0x5,
			RenditionCreated = objectCreated | 0x6,
			RedactionCreated = objectCreated | 0x7,
			DocPageFromExisting = objectCreated | 0x8,

			/// <summary>
			/// Viewed codes use the same offsets over objectViewed, so DocumentKeywordsViewed is
			/// 0x20 | 3 = 0x23.
			/// </summary>
			DocumentViewed = objectViewed | 0x0,
			FolderViewed = objectViewed | 0x1,
			NoteViewed = objectViewed | 0x2,
			DocumentKeywordsViewed = objectViewed | 0x3,
			FolderKeywordsViewed = objectViewed | 0x4,

			DocumentDeleted = objectDeleted | 0x0,
			FolderDeleted = objectDeleted | 0x1,
			NoteDeleted = objectDeleted | 0x2,
			RevisionDeleted = objectDeleted | 0x4,
			UnindexedDocumentDeleted = objectDeleted | 0x6,


			NoteModified = objectModified | 0x0,

			/// <summary>
			/// AppendBarCodeDocument is 0x80 | 3 = 0x83.
			/// </summary>
			AppendBarCodeDocument = objectModified | 0x3,
			// 4 used to be ProcessDocLevelPropertyPageActivate
			// 5 used to be ProcessDocLevelPropertyUpdateAllPages
			// 6 used to be ProcessCheck21ChangeSequenceNumber

			PrintDocument = objectActions | 0x1,
			/// <summary>
			/// objectActions codes take their offsets from LogActionType, so MailDocument is 0x400
			/// | 2 = 0x402, matching ActionMail.
			/// </summary>
			MailDocument = objectActions | 0x2,
			ExportDocument = objectActions | 0x3,
			ChangedDocumentPassword = objectActions | 0x4,
			KeywordModified = objectActions | 0x5,
			DropPageInto = objectActions | 0x6,
			DragPageFrom = objectActions | 0x7,
			KeywordDeleted = objectActions | 0xA,
			KeywordAdded = objectActions | 0xB,
			KeywordUpdated_DT = objectActions | 0x8,
			KeywordUpdated_GBL = objectActions | 0x9,
			ReindexDocument = objectActions | 0xC,
			FullTextDocument = objectActions | 0xD,
			RotationSaved = objectActions | 0xE,
			ChangedDocumentDate = objectActions | 0xF,
			/// <summary>
			/// IHEEvent has offset 0, so it is the plain objectActions value 0x400.
			/// </summary>
			IHEEvent = objectActions | 0x0,

			// Added in 5.3 for RFC configuration

			CutAndPaste = objectActions2 | 0x0,
			/// <summary>
			/// objectActions2 codes follow LogAction2Type, so CheckInDocument is 0x800 | 2 = 0x802
			/// and PrintSubCheck is 0x80F.
			/// </summary>
			CheckOutDocument = objectActions2 | 0x1,
			CheckInDocument = objectActions2 | 0x2,
			UndoCheckOutDocument = objectActions2 | 0x3,
			UndeleteDocument = objectActions2 | 0x4,
			AddElectronicSig = objectActions2 | 0x5,
			DeleteElectronicSig = objectActions2 | 0x6,
			CreateRedactedImage = objectActions2 | 0x7,
			AppendBarCodePage = objectActions2 | 0x8,
			ChangedFileType = objectActions2 | 0x9,
			PagesCopiedNew = objectActions2 | 0xA,
			VerityFullText = objectActions2 | 0xB,
			VerityRemove = objectActions2 | 0xC,
            AddedOCR = objectActions2 | 0xD,

            // Added in 5.X for manual addition of pages to document
            AddPageToDocument = objectActions2 | 0xE,

            // Added in 8.0 for Check21 "Print SubCheck"
            PrintSubCheck = objectActions2 | 0xF,

			// These are entry and exit events, may need to be logged manually for each html module we have.
			Login = moduleEntry,
			/// <summary>
			/// Login is the bare moduleEntry value 0x20000, and LoginFailure adds 0xB to give
			/// 0x2000B.
			/// </summary>
			LoginFailure = moduleEntry | 0xB,
			EmergencyOverride = moduleEntry | 0xE,

			Logout = moduleExit,

			// Admin Events

			UserPasswordChanged = objectConfig | 0x2,

			/// <summary>
			/// Report codes take their offsets from ReportCreated, so DocHistoryReportCreated is
			/// 0x4000 | 5 = 0x4005.
			/// </summary>
			DocHistoryReportCreated = reportCreated | 0x5,
			TransactionReportCreated = reportCreated | 0x6,

			/// <summary>
			/// Retention codes are literals equal to objectRetention ORed with 1 to 9, in the same
			/// order as RetentionAction.
			/// </summary>
			RemovedFromDocRetention = 0x04000001,
			AddedToDocRetention = 0x04000002,
			DocumentProcessRetentionAdminReindex = 0x04000003,
			DocumentProcessRetentionAdminDelete = 0x04000004,
			DocRetentionDestroyed = 0x04000005,
			DocRetentionPurged = 0x04000006,
			UpdatedDocRetentionStatus = 0x04000007,
			MarkedForPurging = 0x04000008,
			DocRetentionEvaluated = 0x04000009,

			// Added for folder item events
			AddRemoveItemsFolder = 0x00000200,
			/// <summary>
			/// Folder item codes sit under 0x200: AddRemoveItemsFolder is the base and these add 1
			/// to 3.
			/// </summary>
			AddItemsFolder = 0x00000201,
			RemoveItemsFolder = 0x00000202,
			AddItemsToMgdFolder = 0x00000203,

			// User Create and Delete
			UserCreated = 0x00080006,
			/// <summary>
			/// UserCreated and UserDeleted equal objectConfig | 6 and objectConfig | 7, next to
			/// UserPasswordChanged at objectConfig | 2.
			/// </summary>
			UserDeleted = 0x00080007,

			// Classic Workflow Events.  Existed in events per action and sub action - not converted to full transaction log events.
			AddRefDocToBriefcase = 0x00800000,
			/// <summary>
			/// These literals equal objectActions3 ORed with the LogAction3Type values 0 to 3.
			/// </summary>
			AddDocToWorkspace = 0x00800001,
			RemoveDocFromWorkspace = 0x00800002,
			PostedToDocument = 0x00800003,

			// Add back in the following event types that were defined at one point during transaxlog
			// development but are not used.
            FHIREvent = 0x400,
            /// <summary>
            /// FHIREvent, EpicFhirEvent and PhysicianAcknowledgmentEvent all equal 0x400, the same
            /// value as IHEEvent, so they are aliases of one code.
            /// </summary>
            EpicFhirEvent = 0x400,
			PhysicianAcknowledgmentEvent = 0x400,
		}

		/// <summary>
		/// The enums from here on hold the low offsets used inside OldEvents codes. ReportCreated
		/// pairs with reportCreated, ConfigAction with objectConfig, and RetentionAction with
		/// objectRetention.
		/// </summary>
		private enum ReportCreated : long
		{
			LogItemReportDocHistory = 5,
			LogItemReportTransaction = 6,
		}

		private enum ConfigAction : long
		{
			LogItemActionChangedUserPassword = 2,
		}

		private enum RetentionAction : long
		{
			RemoveFromDocRetention = 1,
			AddToDocRetention = 2,
			DocRetentionReindex = 3,
			DocRetentionDelete = 4,
			DocRetentionDestroy = 5,
			DocRetentionPurge = 6,
			UpdateDocRetentionStatus = 7,
			MarkForPurging = 8,
			DocRetentionEvaluate = 9
		}

		/// <summary>
		/// LogActionType numbers the objectActions offsets, LogType the objectCreated and
		/// objectViewed offsets, LogAction2Type the objectActions2 offsets, and LogAction3Type the
		/// classic workflow offsets.
		/// </summary>
		private enum LogActionType : long
		{
			ActionPrint = 1,
			ActionMail = 2,
			ActionExport = 3,
			ActionChangedDocumentPassword = 4,
			ActionModifyKeywords = 5,
			ActionDropPageInto = 6,
			ActionDragPageFrom = 7,
			ActionKWUpdate_DT = 8,
			ActionKWUpdate_Gbl = 9,
			ActionDeleteKeyword = 10,
			ActionAddKeyword = 11,
			ActionReindexDocument = 12,
			ActionFullTextDocument = 13,
			ActionRotationSaved = 14,
			ActionDocDateChanged = 15
		}

		private enum LogType : long
		{
			TypeDocument = 0,
			TypeFolder = 1,
			TypeNote = 2,
			TypeDocumentKeywords = 3,
			TypeFolderKeywords = 4,
			TypeRevision = 5,
			TypeRendition = 6,
			TypeRedaction = 7,
			TypePageFromExisting = 8
		}

		private enum LogAction2Type : long
		{
			Action2CutPaste = 0,
			Action2CheckOut = 1,
			Action2CheckIn = 2,
			Action2CheckOutUndo = 3,
			Action2Undelete = 4,
			Action2AddElectronicSig = 5,
			Action2DeleteElectronicSig = 6,
			Action2CreateReactedImage = 7,
			Action2BarCodePageAppend = 8,
			Action2FileTypeChanged = 9,
			Action2PagesCopiedNew = 10,
			Action2VerityFullText = 11,
			Action2VerityRemove = 12,
			Action2DocumentOCR = 13,
			Action2AddPageToDocument = 14,
			Action2PrintSubCheck = 15
		}

		private enum LogAction3Type : long
		{
			Action3AddRefDocToBriefcase = 0,
			Action3AddDocToWorkspace = 1,
			Action3RemoveDocFromWorkspace = 2,
			Action3PostToDocument = 3,
		}

		/// <summary>
		/// Write-only path to the legacy action column, which OnBeforeSave sets only for events
		/// found in the map.
		/// </summary>
		private long OldAction
		{
			set
			{
				DataObject.action = value;
			}
		}

		/// <summary>
		/// The sealed overrides below write audit values straight into the data object's columns,
		/// so subclasses cannot send them elsewhere.
		/// </summary>
		protected sealed override long UserId
		{
			set
			{
				DataObject.usernum = value;
			}
		}

		protected sealed override long WorkstationId
		{
			set
			{
				DataObject.registernum = value;
			}
		}

		protected sealed override DateTime LogTime
		{
			set
			{
				DataObject.logdate = value;
			}
		}

		protected sealed override long SeverityFlag
		{
			set
			{
				DataObject.severityflag = value;
			}
		}

		protected sealed override long TraceLvl
		{
			set
			{
				DataObject.tracelvl = value;
			}
		}

		/// <summary>
		/// Action and SubAction read back from the data object, and LogAction's getter relies on
		/// this to rebuild the event.
		/// </summary>
		protected sealed override long Action
		{
			get
			{
				return DataObject.actionnum;
			}
			set
			{
				DataObject.actionnum = value;
			}
		}

		protected sealed override long SubAction
		{
			get
			{
				return DataObject.subactionnum;
			}
			set
			{
				DataObject.subactionnum = value;
			}
		}

		/// <summary>
		/// Additional information that can be logged based on transaction log action. (Optional)
		/// </summary>
		protected long ExtraInfo1
		{
			// Held in a field rather than in the data object, and OnBeforeSave copies it only when
			// it is non-zero.
			get { return _extraInfo1; }
			set { _extraInfo1 = value; }
		}

		/// <summary>
		/// Additional information that can be logged based on transaction log action. (Optional)
		/// </summary>
		protected long ExtraInfo2
		{
			// Held the same way as ExtraInfo1 and copied to extrainfo2.
			get { return _extraInfo2; }
			set { _extraInfo2 = value; }
		}

		/// <summary>
		/// Specify the transactionxlog event to be logged.
		/// </summary>
		public virtual TransactionLogEvent LogAction
		{
			// Rebuilds the event from the stored columns by shifting the action up 16 bits and
			// ORing in the subaction, so the cast can yield a value that TransactionLogEvent does
			// not name.
			get { return (TransactionLogEvent)((this.Action << 16) | this.SubAction); }
			set
			{
				// Splits the event, so a value of 0x00030005 gives actionnum 3 and subactionnum 5.
				// The columns are written directly, which are the same columns the sealed Action
				// and SubAction setters write.
				long action = (Convert.ToInt64(value) >> 16);
				DataObject.actionnum = action;

				long subAction = Convert.ToInt64(value) & 0xFFFF;
				DataObject.subactionnum = subAction;
			}
		}

		/// <summary>
		/// Prepares the data object. Because LogAction is virtual, an override's getter value is
		/// passed to the setter first, so the action columns and the map lookup use the same event.
		/// After that, the legacy action and any non-zero extra info are copied over.
		/// </summary>
		protected override void OnBeforeSave()
		{
			//Make sure we know what the LogAction is for this object type
			this.LogAction = this.LogAction;

			//Copy the legacy action info to the correct 6.4 database table.
			if (_newToOldActionMap.ContainsKey((long)this.LogAction))
			{
				// Events missing from the map leave the legacy action column untouched.
				this.OldAction = _newToOldActionMap[(long)this.LogAction];
			}

			// A zero ExtraInfo1 counts as not set and leaves extrainfo1 as the data object already
			// holds it; ExtraInfo2 below follows the same rule.
			if (this.ExtraInfo1 != 0)
			{
				DataObject.extrainfo1 = this.ExtraInfo1;
			}

			if (this.ExtraInfo2 != 0)
			{
				DataObject.extrainfo2 = this.ExtraInfo2;
			}
		}

		private static void AddOldActionToMap(long newAction, long oldAction)
		{
			// Add is used rather than the indexer, so a repeated key throws instead of quietly
			// replacing an earlier mapping.
			_newToOldActionMap.Add(newAction, oldAction);
		}
	}

	/// <summary>
	/// A list of transaction log entries
	/// </summary>
	public class TransactionLogAuditEntryList : List<TransactionLogAuditEntry>
	{
		/// <summary>
		/// Saves a list of transactionxlog entries to the dataSource specified
		/// </summary>
		/// <param name="dataSourceName">dataSource to write the transactionxlog entries to</param>
		public void Save(string dataSourceName)
		{
			// An empty list skips SaveList entirely.
			if (this.Count > 0)
			{
				// The whole list goes to SaveList in one call, together with the data source name.
				DBAuditBase<FenteLor.transactionxlog>.SaveList(this, dataSourceName);
			}
		}
	}
}
