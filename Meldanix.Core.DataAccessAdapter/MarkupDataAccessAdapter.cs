/*
 * Implements IMarkupDataAccess by passing each markup query and write to an injected
 * IMarkupContext. The session and its data source name are captured when the adapter is built.
 * Most members are one-line pass-throughs. The five-argument NewMarkupCheck takes the markupitem
 * out of an aggregate result, and the object overload of DeleteMarkup groups two context calls in
 * one transaction.
 */
using System.Collections.Generic;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    internal class MarkupDataAccessAdapter
        : IMarkupDataAccess
    {
        private string _dataSourceName;
        private Session _session;
        private IMarkupContext _context;

        #region Constructors

        /// <summary>
        /// Reads session.DataSourceName at once, so a null session throws here rather than on a
        /// later call.
        /// </summary>
        internal MarkupDataAccessAdapter(Session session, IMarkupContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        #endregion Constructors

        public AggregateDataObject GetMarkup(long markupId)
        {
            return _context.GetMarkup(markupId);
        }

        public IEnumerable<AggregateDataObject> GetMarkups(long ID)
        {
            return _context.GetMarkups(ID);
        }

        public long GetNumberOfMarkups(long documentID)
        {
            return _context.GetNumberOfMarkups(documentID);
        }

        public long GetNumberOfMarkupsForRevision(long documentID, long revisionID)
        {
            return _context.GetNumberOfMarkupsForRevision(documentID, revisionID);
        }

        public markupitem NewMarkupCheck(long docID, long pageID, long layerID)
        {
            return _context.NewMarkupCheck(docID, pageID, layerID);
        }

        /// <summary>
        /// Unlike the three-argument overload, the context returns an aggregate here. Only its
        /// markupitem part is handed back, and a null aggregate yields null.
        /// </summary>
        public markupitem NewMarkupCheck(long docId, long pageID, long layerID, long revisionID, long userID)
        {
            AggregateDataObject ado = _context.NewMarkupCheck(docId, pageID, layerID, revisionID, userID);
            markupitem mi = null;
            if (ado != null)
            {
                mi = ado.GetDataObject<markupitem>();
            }
            return mi;
        }

        public void DeleteMarkup(markupitem mi)
        {
            // DeleteMarkup and UpdateMarkup run in one transaction. Commit is reached only when
            // both calls return, so an exception from either leaves the transaction to be disposed
            // without a commit.
            using (var transaction = _context.BeginTransaction())
            {
                _context.DeleteMarkup(mi);
                _context.UpdateMarkup(mi);
                transaction.Commit();
            }
        }

        public void DeleteMarkup(long documentID, long markupDocumentID)
        {
            _context.DeleteMarkup(documentID, markupDocumentID);
        }

        public void UpdateMaxDocRevisionForMarkup(long documentID, long maxDocRevision)
        {
            _context.UpdateMaxDocRevisionForMarkup(documentID, maxDocRevision);
        }

        public long Update(markupitem markupItem)
        {
            return _context.Update(markupItem);
        }
        
        public bool Insert(markupitem markupItem)
        {
            return _context.Insert(markupItem);
        }
    }
}
