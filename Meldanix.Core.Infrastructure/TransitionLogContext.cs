/*
 * Reads and writes document log entries through a DatabaseContext. Create either builds a new
 * context from a data source name or wraps an existing one. A document's batchdoclog rows come
 * back in BATCHDOCLOGNUM order, and a log's transition number can then be passed to
 * GetTransitionLogEntryByID to fetch its transitionlog row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class TransitionLogContext : ITransitionLogContext
    {
        private Meldanix.Data.DatabaseContext _context;

        internal TransitionLogContext(Meldanix.Data.DatabaseContext context)
        {
            _context = context;
        }
        
        public static ITransitionLogContext Create(string dataSourceName)
        {
           return Create(new DatabaseContext(dataSourceName));
        }

        public static ITransitionLogContext Create(Meldanix.Data.DatabaseContext context)
        {
           return new TransitionLogContext(context);
        }

        private static readonly IQuery _getDocumentLogEntriesByDocument =
                        Select.From<batchdoclog>()
                        .Where.Column(batchdoclog.Columns.ITEMNUM).Equals.Value
                        .OrderAscendingBy.Column(batchdoclog.Columns.BATCHDOCLOGNUM)
                        .EndQuery;

        private static readonly IQuery _getTransitionLogEntryByDocumentLog =
            Select.From<transitionlog>()
                .Where.Column(transitionlog.Columns.TRANSITIONLOGNUM).Equals.Value
                .EndQuery;

        public IEnumerable<batchdoclog> GetDocumentLogEntriesByDocument(Int64 documentID)
        {
            return _context.Execute(_getDocumentLogEntriesByDocument, documentID).Select(x => x.GetDataObject<batchdoclog>());
        }

        /// <summary>
        /// The value is matched against TRANSITIONLOGNUM, not a batchdoclog number, whatever the
        /// parameter name says; null when no row matches.
        /// </summary>
        public transitionlog GetTransitionLogEntryByID(Int64 documentLogID)
        {
            return _context.Execute(_getTransitionLogEntryByDocumentLog, documentLogID)
                .Select(x => x.GetDataObject<transitionlog>())
                .FirstOrDefault();
        }

        /// <summary>
        /// Returns the context's Int64 update result.
        /// </summary>
        public Int64 UpdateBatchDocLog(batchdoclog bdl)
        {
            return _context.Update(bdl);
        }

        /// <summary>
        /// Returns the context's Boolean insert result.
        /// </summary>
        public Boolean InsertBatchDocLog(batchdoclog bdl)
        {
            return _context.Insert(bdl);
        }

    }
}
