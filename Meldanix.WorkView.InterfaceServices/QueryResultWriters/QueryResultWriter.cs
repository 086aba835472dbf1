/*
 * Defines the callback sequence a query-result writer implements: paired start and end calls for
 * display columns, query results and result rows, plus per-row ID and value writes and filter
 * paging info. It keeps the session given at construction, a settable class ID, and a map from
 * filter view attribute ID to attribute type for subclasses to read.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.QueryResultWriters
{
    public abstract class QueryResultWriter : IQueryResultWriter
    {
        /// <summary>
        /// Created with each writer and exposed by reference through TypesByFilterViewAttributeID;
        /// JsonQueryResultWriter2 reads it with TryGetValue.
        /// </summary>
        private Dictionary<long, AttributeType>
            _typesByFilterViewAttributeID = new Dictionary<long, AttributeType>();

        private long _classID;
        private Meldanix.Core.Session _session;

        protected QueryResultWriter(Meldanix.Core.Session session)
        {
            _session = session;
        }

        protected long ClassID
        {
            get { return _classID; }
            set { _classID = value; }
        }

        protected Meldanix.Core.Session Session
        {
            get { return _session; }
        }

        protected Dictionary<long, AttributeType> TypesByFilterViewAttributeID
        {
            get { return _typesByFilterViewAttributeID; }
        }

        public abstract void WriteEndDisplayColumns();
        public abstract void WriteEndQueryResults();
        public abstract void WriteEndResultRow();

        public abstract void WriteFilterClassInformation(long filterID, long classID, string className);
        public abstract void WriteFilterClassInformation(IFilter filter);
        public abstract void WriteDisplayColumn(IFilterDisplayColumn column);

        public abstract void WriteResultObjectID(object objectID);
        public abstract void WriteResultCompositeKey(object compositeKey);
        public abstract void WriteResultDeleteObjectID(object objectID);
        /// <summary>
        /// Two overloads let string values bind to their own override; implementations may still
        /// send both to one method.
        /// </summary>
        public abstract void WriteResultValue(long columnID, object value);
        public abstract void WriteResultValue(long columnID, string value);
        public abstract void WriteFilterQueryInfo(long resultCount, long pageSize, long currrentPage,
            bool showingfulltextattributes);

        public abstract void WriteStartDisplayColumns();
        public abstract void WriteStartQueryResults();
        public abstract void WriteStartResultRow();
    }
}
