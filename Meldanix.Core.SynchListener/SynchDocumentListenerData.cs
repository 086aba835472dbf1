using System;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.SynchListener
{
	/// <summary>
	/// Keeps one transfer event row per document and type, with the actions merged as bit flags.
	/// </summary>
	internal class SynchDocumentListenerData : DataAccessBase
	{
		internal SynchDocumentListenerData(String datasource) :
			base(datasource)
		{
		}

		private static IQuery _evQuery = Select.From<xferevents>()
			.Where.Column(xferevents.Columns.ITEMNUM).Equals.Value
			.And.Column(xferevents.Columns.ITEMTYPENUM).Equals.Value
			.EndQuery;

		internal void InsertOrUpdateItem(long docId, long docTypeId, long action, DocumentStatus status)
		{
			// Temporary documents are never recorded.
			if (!FlagUtility.IsFlagSet(status, DocumentStatus.DocumentIsTemporary))
			{
				xferevents evRecord = _evQuery.Execute<xferevents>(NewDataOperation(), docId, docTypeId);

				if (evRecord == null)
				{
					// If the record doesn't exist, insert it
					evRecord = new xferevents();

					evRecord.actionnum = action;
					evRecord.itemnum = docId;
					evRecord.lastmodifieddate = DataSource.GetDataSourceTime(DataSourceName);
					evRecord.itemtypenum = docTypeId;

					Insert(evRecord);
				}
				else
				{
					// There is already a record for this event, so we're going to determine what the final state should be
					EventManager.DocumentEventType eventType = (EventManager.DocumentEventType)action;

					// Undelete or update clears a pending delete. Only update adds its own bit, so
					// a row that held only delete ends up at 0.
					if ((eventType == EventManager.DocumentEventType.UndeleteDocument ||
						eventType == EventManager.DocumentEventType.UpdateDocument) &&
                        FlagUtility.IsFlagSet((EventManager.DocumentEventType)evRecord.actionnum, EventManager.DocumentEventType.DeleteDocument))
					{
						// We want to remove the delete flag in case this is an update
						evRecord.actionnum &= ~(long)EventManager.DocumentEventType.DeleteDocument;

                        if (eventType == EventManager.DocumentEventType.UpdateDocument)
                        {
                            // Set the update flag
                            evRecord.actionnum |= action;
                        }
					}
					else
					{
						evRecord.actionnum |= action;
					}

					// A zero action removes the row instead of storing an empty state.
					if (evRecord.actionnum == 0)
					{
						// We're removing the last component of our state
						WhereClause where = CreateWhereClause(docId, docTypeId);

						NewDataOperation().Delete(evRecord, where);
					}
					else
					{
						// We have component(s) remaining, so updating the data
                        evRecord.lastmodifieddate = DataSource.GetDataSourceTime(DataSourceName);

						WhereClause where = CreateWhereClause(docId, docTypeId);

						NewDataOperation().Update(evRecord, where);
					}
				}
			}
		}

		private static WhereClause CreateWhereClause(long docID, long docTypeID)
		{
			WhereClause where = new WhereClause();

			where.Add(xferevents.Columns.ITEMNUM, docID);
			where.Add(xferevents.Columns.ITEMTYPENUM, docTypeID);

			return where;
		}
	}
}
