using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// This is a structure used to build up a query statement.
    /// It wraps the query information in a single object rather than from multiple arrays.
    /// </summary>
    public class KeywordClause {

        /// <summary>
        /// Clauses are kept in the order they were added, which is the order the query is built in.
        /// </summary>
        private List<QueryKeyword> _relations = new List<QueryKeyword>();

        #region Internal Property/Method

        /// <summary>
        /// No duplicate check is made, so adding the same keyword twice yields two clauses.
        /// </summary>
        internal void AddKeyword(Session session, Keyword key, KeywordOperator op, KeywordRelation relation, KeyQueryType queryType) {
            _relations.Add(new QueryKeyword(session, key, op, relation, queryType));
        }

        /// <summary>
        /// Returns the live list, not a copy; callers that change it change this clause.
        /// </summary>
        internal List<QueryKeyword> KeywordRelations {
            get { return _relations; }
        }
        #endregion
    }
}
