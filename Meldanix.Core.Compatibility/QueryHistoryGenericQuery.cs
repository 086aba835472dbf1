/*
 * Runs a query taken from the session's document query history. AddCategoryItem with category
 * index picks an entry by position, and Execute or ExecuteCount then runs that stored
 * DocumentQuery. CreateResults wraps any document result set so that each Document is converted
 * into a Telement during enumeration. CreateResults is internal and static and needs no query
 * instance.
 */
#region Namespaces
using Meldanix.Data.Legacy;
#endregion // Namespaces

namespace Meldanix.Core.Compatibility
{
    class QueryHistoryGenericQuery<Telement, TelementList> : GenericQuery<Telement, TelementList>
                                                             where Telement : class, ICompatibleElement, new()
                                                             where TelementList : class, ICompatibleElementList, new()
    {
        private Session _session;
        /// <summary>
        /// Stays null until AddCategoryItem selects a history entry, so that call must come before
        /// Execute or ExecuteCount.
        /// </summary>
        private DocumentQuery _query;

        public QueryHistoryGenericQuery(Session session)
            : base(session)
        {
            _session = session;
        }

        public override IGenericResults<Telement, TelementList> Execute()
        {
            return CreateResults(this.Session, _query.Execute());
        }

        public override long ExecuteCount()
        {
            return _query.ExecuteCount();
        }

        private static Telement results_CreateElement(Session session, Document obj)
        {
            // Documents use CreateElementForResults rather than CreateElement.
            return ElementProviderUtility<Telement, TelementList>.CreateElementForResults(session, obj);
        }

        internal static IGenericResults<Telement, TelementList> CreateResults<TResults>(Session session,
                                                                                        TResults results)
                                                                                        where TResults : DataObjectResultsBase<Document>
        {
            GenericResults<TResults, Document, Telement, TelementList> genericResults =
                new GenericResults<TResults, Document, Telement, TelementList>(session, results, null);
            // The static handler is attached before the results are returned, because MoveNext
            // raises CreateElement for each accepted document.
            genericResults.CreateElement += results_CreateElement;
            return genericResults;
        }

        #region GenericQuery<Telement, TelementList> Members

        public override void AddCategoryItem(string category, long? id, string name)
        {
            // Only the index category selects an entry; any other category leaves the query unset.
            if (category.ToLower() == "index")
            {
                if (id.HasValue)
                {
                    DocumentQueryList histories = QueryHistory.GetDocumentQueryHistory(_session);
                    // The id is converted to an int position, so a value outside the int range
                    // throws OverflowException. For example, id 2 selects histories[2].
                    _query = histories[System.Convert.ToInt32(id.Value)];
                }
                else
                {
                    DocumentQueryList histories = QueryHistory.GetDocumentQueryHistory(_session);

                    // Without an id, the name must be the position written as digits, for example
                    // "0" for histories[0]; other text throws FormatException.
                    _query = histories[System.Convert.ToInt32(name)];
                }
            }
        }

        public override void LoadConstraint(string name, string value)
        {
            throw new System.NotSupportedException();
        }

        public override void AddKeyword(QueryKeyword keyword)
        {
            throw new System.NotSupportedException();
        }

        public override void AddKeywordRecord(QueryRecord record)
        {
            throw new System.NotSupportedException();
        }

        public override void LoadSortItemFromXML(System.Xml.XmlReader reader)
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
