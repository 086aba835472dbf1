using Meldanix.Core;
using Meldanix.Types;
using System.Collections.Generic;

namespace Meldanix.Entity
{
    /// <summary>
    /// A List of queries
    /// </summary>
    public class QueryList : List<Query>
    {
        /// <summary>
        /// Creates a QueryList from a list of queryNames
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="queryList">The query list.</param>
        /// <returns></returns>
        public static QueryList FromElementList(Session session, ElementList queryList)
        {
            return FromElementList(session, queryList, null);
        }

        /// <summary>
        /// Creates a QueryList from a list of queryNames
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="queryList">The query list.</param>
        /// <param name="namedParameters">The named parameters.</param>
        /// <returns></returns>
        public static QueryList FromElementList(Session session, ElementList queryList, Dictionary<string, string> namedParameters)
        {
            TypeRepository repo = TypeRepository.GetRepository(session.DataSourceName, "");
            QueryList ret = new QueryList();
            foreach (Element item in queryList)
            {
                Query query = null;
                string queryName = item["name"].ToString();
                // A name starting with '@' carries an inline query definition rather than the name
                // of a stored query. An empty name throws here, because index 0 does not exist.
                if (queryName[0] == '@')
                {
                    query = repo.CreateQueryFromInlineDefinition(session, queryName);
                }
                else
                {
                    query = repo.CreateQuery(session, queryName);
                }
                // When named parameters are given, every query in the list receives the same
                // dictionary instance rather than a copy of it.
                if (namedParameters != null)
                {
                    query.NamedParameters = namedParameters;
                }
                // The constraints entry is optional; a missing entry or a non-list value adds no
                // constraints.
                ElementList constraints = item["constraints"] as ElementList;
                if (constraints != null)
                {
                    foreach (Element constraint in constraints)
                    {
                        query.AddConstraint(constraint);
                    }
                }
                ret.Add(query);
            }
            return ret;
        }
    }
}
