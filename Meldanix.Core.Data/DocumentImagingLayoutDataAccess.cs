/*
 * Reads and saves a user's chosen imaging layout for a given context. A lazily created singleton
 * registry hands out a factory, falling back to the default factory when none has been injected.
 * The factory builds the data access object from either a session or a bare data source name. Both
 * the read and the save filter the layout rows by user number and context type.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using System;

namespace Meldanix.Core.Data
{
    public class DocumentImagingLayoutDataAccessRegistry
    {
        private DocumentImagingLayoutDataAccessRegistry()
        { }

        public static DocumentImagingLayoutDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }
        public void InitializeFactory(IDocumentImagingLayoutDataAccessFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Returns the injected factory when InitializeFactory has set one, and otherwise a new
        /// default factory on each call; passing null to InitializeFactory brings the fallback
        /// back.
        /// </summary>
        internal IDocumentImagingLayoutDataAccessFactory GetService()
        {
            return _factory ?? new DocumentImagingLayoutDataAccessFactory();
        }

        /// <summary>
        /// Lazy&lt;T&gt; with its default mode creates the registry once, on first use of Instance,
        /// even when several threads ask at once.
        /// </summary>
        private static Lazy<DocumentImagingLayoutDataAccessRegistry> _instance = new Lazy<DocumentImagingLayoutDataAccessRegistry>(() => new DocumentImagingLayoutDataAccessRegistry());
        private IDocumentImagingLayoutDataAccessFactory _factory;
    }

    internal class DocumentImagingLayoutDataAccessFactory : IDocumentImagingLayoutDataAccessFactory
    {
        public IDocumentImagingLayoutDataAccess Create(Session session)
        {
            return new DocumentImagingLayoutDataAccess(session);
        }

        public IDocumentImagingLayoutDataAccess Create(string datasourceName)
        {
            return new DocumentImagingLayoutDataAccess(datasourceName);
        }
    }

    internal class DocumentImagingLayoutDataAccess : DataAccessBase, IDocumentImagingLayoutDataAccess
    {
        private Session _session;
        private string _datasourceName;

        /// <summary>
        /// No session exists on this path, so the base class connects by the data source name
        /// alone.
        /// </summary>
        internal DocumentImagingLayoutDataAccess(string datasourceName) : base(datasourceName)
        {
            _session = null;
            _datasourceName = datasourceName;
        }

        internal DocumentImagingLayoutDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
            _datasourceName = session.DataSourceName;
        }

        public DocumentImagingLayout GetSelectedLayoutByContext(long userNum, long layoutContext)
        {
            WhereClause where = new WhereClause();
            where.Add(unityimglayouts.Columns.USERNUM, userNum);
            where.Add(unityimglayouts.Columns.CONTEXTTYPE, layoutContext);

            DataOperation dao = NewDataOperation();
            return dao.Select<DocumentImagingLayout>(where);
        }

        public bool SaveSelectedLayoutByContext(DocumentImagingLayout layoutByContext)
        {
            WhereClause where = new WhereClause();
            where.Add(unityimglayouts.Columns.USERNUM, layoutByContext.UserID);
            where.Add(unityimglayouts.Columns.CONTEXTTYPE, layoutByContext.Context);

            DataOperation dao = NewDataOperation();

            // Works as an upsert: when a matching row is counted it is updated, and true means at
            // least one row changed; otherwise the insert's own result is returned.
            if (dao.SelectCount<DocumentImagingLayout>(where) > 0)
            {
                return (dao.Update(layoutByContext, where) > 0);
            }
            return dao.Insert(layoutByContext);
        }
    }
}
