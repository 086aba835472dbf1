/*
 * Syncs a field application's keyword-driven document query. The query step turns the sync query
 * into one FieldApplicationDocumentQuery for the query's field application. The disconnected
 * object is that query's keyword set data, and an audit entry is saved as it is built.
 * Dependencies add the field application's keyword set, keyset values with their keyword types
 * when the sync tokens differ, and each returned document that CanSyncDocument accepts, with each
 * one audited as taken offline.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Core.Audit;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Disconnected.Core.Sync.Actions;
using Meldanix.Logging;
using FieldApplicationDB=Meldanix.Core.Briefcase.FieldApplication;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
	internal sealed class FieldApplicationDocumentQuerySyncTypeProcessor : AbstractSyncTypeProcessor<FieldApplicationDocumentQuery, FieldApplicationKeywordSetData>
	{
		public FieldApplicationDocumentQuerySyncTypeProcessor() : base(WrappedObjectType.FieldApplicationDocumentQuery)
		{
		}

		public override bool ShouldBeCached
		{
			get { return true; }
		}

		protected override IEnumerable<FieldApplicationDocumentQuery> InnerExecuteQuery(SyncQuery query)
		{
			var q = new FieldApplicationDocumentQuerySyncQuery(query);
			FieldApplicationDB fieldApplicationDB = Factory.GetFieldApplication(query);
			// Without a field application, the warning is written and the sequence is empty.
			if ( fieldApplicationDB == null )
			{
				WarningLogWriter.Write("No field application was found to back the field application document query.");
				yield break;
			}

			long faId = fieldApplicationDB.ID;

			// Choosing the factory method: a KeywordTypeID of 12 with a SecondaryKeywordTypeID of
			// 3 uses both types; 12 with 0 uses the single keyword type and value; a KeywordTypeID
			// of 0 falls back to the field application's query type with just the value.
			if ( q.KeywordTypeID != 0 )
			{
				if ( q.SecondaryKeywordTypeID != 0 )
				{
					yield return FieldApplicationDocumentQuery.CreateUsingPrimaryAndSecondaryKeywordType(this.Session, faId, q);
				}
				else
				{
					yield return FieldApplicationDocumentQuery.CreateWithSpecifiedKeywordType(this.Session, faId, q.KeywordTypeID, q.KeywordValue);
				}
			}
			else
			{
				yield return FieldApplicationDocumentQuery.CreateUsingFieldApplicationQueryType(this.Session, faId, q.KeywordValue);
			}
		}

		protected override FieldApplicationKeywordSetData InnerBuildDisconnectedObject(SyncQuery query, FieldApplicationDocumentQuery dq)
		{
			FieldApplicationDB fieldApplicationDB = this.Factory.GetFieldApplication(query);

			// The audit entry is saved before the data object is returned, and it records the
			// field application along with the primary key type and value.
			FieldApplicationKeywordSetData kws = dq.CreateFieldApplicationKeywordSetData(this.Session);
			BriefcaseFieldApplicationKeywordSetDataSyncedLogItem logItem =
				new BriefcaseFieldApplicationKeywordSetDataSyncedLogItem(Session,
					new AuditBriefcaseFieldApplication(fieldApplicationDB.ID, fieldApplicationDB.Name),
					kws.PrimaryKeyTypeID, kws.PrimaryKeyValue);
			logItem.Save();

			return kws;
		}

		protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, FieldApplicationDocumentQuery fieldAppliationKeywordSet)
		{
			yield return this.Factory.GetFieldApplicationKeywordSet(query);
		}

		protected override IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query, FieldApplicationDocumentQuery fieldApplicationDocumentQuery)
		{
			var q = new FieldApplicationDocumentQuerySyncQuery(query);
			FieldApplicationDB fieldApp = Factory.GetFieldApplication(query);

			// probably a duplicate, but easier than tracking it somewhere else...
			if (q.KeysetSyncToken != fieldApplicationDocumentQuery.KeysetSyncToken)
			{
				// These rows are emitted only when the incoming query's keyset token differs from
				// the document query's own token, and each value row is followed by its keyword
				// type.
				foreach (var kwr in fieldApplicationDocumentQuery.KeysetData.KeysetValues)
				{
					yield return new KeySetValue
								 {
									 LocalID = fieldApplicationDocumentQuery.KeysetData.ID,
									 KeySetID = fieldApplicationDocumentQuery.Keyset.ID,
									 PrimaryKeyValue = fieldApplicationDocumentQuery.KeysetData.PrimaryValue.GetNormalizedString(),
									 KeywordTypeID = kwr.KeywordType.ID,
									 KeywordTypeName = kwr.KeywordType.Name,
									 Value = kwr.GetNormalizedString()
								 };
					yield return kwr.KeywordType;
				}
			}

			// Because this is an iterator, each audit entry is saved only when the caller advances
			// to that document, just before it is yielded, so documents the caller never reaches
			// are not logged.
			foreach (var document in fieldApplicationDocumentQuery.Execute(this.Session))
			{
				if (CanSyncDocument(fieldApp, document))
				{
					AuditBriefcaseFieldApplication auditFieldApplication = new AuditBriefcaseFieldApplication(fieldApp.ID, fieldApp.Name);
					BriefcaseDocumentTakenOfflineLogItem logItem = new BriefcaseDocumentTakenOfflineLogItem(Session, auditFieldApplication, document);
					logItem.Save();

					yield return document;
				}
			}
		}
	}
}
