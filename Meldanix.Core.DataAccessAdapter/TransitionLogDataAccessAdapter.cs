/*
 * Reads and saves document transition log entries through a transition-log context, either created
 * from a data source name or given to the factory. Reads convert batchdoclog rows into log entry
 * objects. Save maps an entry back to a batchdoclog row for insert or update.
 */
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using System;

namespace Meldanix.Core.DataAccessAdapter
{
	public class TransitionLogDataAccessAdapterFactory : ITransitionLogDataAccessFactory
	{
		public ITransitionLogDataAccess Create(string dataSourceName)
		{
			return this.Create(dataSourceName, TransitionLogContext.Create(dataSourceName));
		}

		public ITransitionLogDataAccess Create(string dataSourceName, ITransitionLogContext context)
		{
			return new TransitionLogDataAccessAdapter(dataSourceName, context);
		}
	}

	internal class TransitionLogDataAccessAdapter : ITransitionLogDataAccess
	{
		private String _dataSourceName;
		private ITransitionLogContext _context;

		internal TransitionLogDataAccessAdapter(String dataSourceName, ITransitionLogContext context)
		{
			this._dataSourceName = dataSourceName;
			this._context = context;
		}

		/// <summary>
		/// Gets all document transition log entries for a specific document
		/// </summary>
		/// <param name="documentID">The document whose log entries should be retrieved.</param>
		/// <returns>A <see cref="DataObjectList&lt;DocumentTransitionLogEntry&gt;"/> of the transition log entries for the specified document.</returns>
		public DataObjectList<DocumentTransitionLogEntry> GetDocumentLogEntriesByDocument(Int64 documentID)
		{
			var logEntries = this._context.GetDocumentLogEntriesByDocument(documentID);
			// Only the data source name is passed to ConvertTo; the session argument is null.
			return logEntries.ConvertTo<batchdoclog, DataObjectList<DocumentTransitionLogEntry>>(this._dataSourceName, null, null);
		}

		public DocumentSetTransitionLogAuditEntry GetTransitionLogEntryByID(long documentLogID) => new DocumentSetTransitionLogAuditEntry(this._context.GetTransitionLogEntryByID(documentLogID));

		public Boolean Save(DocumentTransitionLogEntry documentTransitionLogEntry)
		{
			// New entries are always inserted and the insert's result is returned, whether or not
			// they are dirty.
			if (documentTransitionLogEntry.IsNew)
			{
				return this._context.InsertBatchDocLog(documentTransitionLogEntry.As<DocumentTransitionLogEntry, batchdoclog>());
			}

			// For an existing entry, a clean one returns false without calling the database,
			// because && short-circuits. A dirty one returns true only when UpdateBatchDocLog
			// reports a non-zero count.
			return documentTransitionLogEntry.IsDirty &&
					this._context.UpdateBatchDocLog(documentTransitionLogEntry.As<DocumentTransitionLogEntry, batchdoclog>()) != 0L;
		}
	}
}
