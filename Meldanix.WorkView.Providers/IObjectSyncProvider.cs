/*
 * Declares one internal lookup of object sync data by object ID within a data source.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Providers
{
    internal interface IObjectSyncProvider
    {
        IObjectSync GetObjectSyncByObjectID(string datasourceName, long objectId);
    }
}
