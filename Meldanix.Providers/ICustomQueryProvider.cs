/*
 * Returns a data source's custom queries, or those in a session that pass a caller's predicate.
 */
using System;

namespace Meldanix.Providers
{
    public interface ICustomQueryProvider
    {
        ICoreObjectList<ICustomQuery> GetCustomQueries(string dataSourceName);

        ICoreObjectList<ICustomQuery> GetCustomQueries(ISession session, Predicate<ICustomQuery> fnFilter);
    }
}
