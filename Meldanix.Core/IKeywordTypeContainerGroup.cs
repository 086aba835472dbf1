/*
 * A data-indexed group, reachable by ID or by name, that lists its keyword type containers,
 * optionally for a given session.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public interface IKeywordTypeContainerGroup :
        IDataIndexed      , IDataIndexedById  , IDataIndexedByName
      , ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
      , IDatasourceState
    {
        KeywordTypeContainerList GetKeywordTypeContainers();
        KeywordTypeContainerList GetKeywordTypeContainers(Session session);
    }
}
