/*
 * Runs a union of document queries and wraps the rows in a document results object, copying the
 * compound query's security and distinct flags and a clone of the query onto the results. There
 * are two paths: the base Execute calls executeSQL with SQL it has already built, while Execute<T>
 * builds the SQL itself for a results type the caller chooses.
 */
using System;
using System.Text;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class CompoundDocumentQuery : CompoundQuery<DocumentQueryState, DocumentResults>, ISortableDocumentQuery
    {
        public CompoundDocumentQuery(Session session) : base (session) { }

        protected override DocumentResults executeSQL(CompiledOperation cop)
        {
            DocumentDataAccess dataAccess = new DocumentDataAccess(Session);
            // Secure and ForceDistinctResults are read after GenerateQuery has refreshed them,
            // because the base Execute builds the SQL before calling here.
            var results = dataAccess.GetDocumentResults<DocumentResults>(cop, State.DisplayItems);
            results.Secure = Secure;
            results.ForceDistinctResults = ForceDistinctResults;
            results.DocumentQuery = Clone() as CompoundDocumentQuery;
            return results;
        }

        public override TcustomResults Execute<TcustomResults>()
        {
            // This is null when every sub-query produced empty SQL; otherwise the results get a
            // fresh clone here, even though InternalExecute has already attached one.
            var cust = ((ISortableDocumentQuery)this).InternalExecute<TcustomResults>();
            if (cust != null)
                cust.DocumentQuery = this.Clone() as CompoundDocumentQuery;

            return cust;
        }

        TcustomResults ISortableDocumentQuery.InternalExecute<TcustomResults>()
        {
            StringBuilder queryString = new StringBuilder(128);
            var ps = GenerateQuery(queryString);
            if (queryString.Length == 0)
                return null;

            var dataAccess = new DocumentDataAccess(Session);
            CompiledOperation cop = new CompiledOperation(queryString, ps);
            cop.SuppressParameterization = true;
            var results = dataAccess.GetDocumentResults<TcustomResults>(cop, State.DisplayItems);
            results.Secure = Secure;
            results.ForceDistinctResults = ForceDistinctResults;
            results.DocumentQuery = this.Clone() as CompoundDocumentQuery;
            return results;
        }

        public override void GenerateDynamicQuery(DynamicQuery query)
        {
            throw new NotImplementedException();
        }
    }
}
