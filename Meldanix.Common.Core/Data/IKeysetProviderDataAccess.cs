/*
 * Returns keyset data objects in two scopes: those for the user, and the set data objects for the
 * data source.
 */
namespace Meldanix.Common.Core.Data
{
    public interface IKeysetProviderDataAccess
    {
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Data.IKeysetDataObject> GetKeysetDataObjectsForUser();
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Data.IKeysetDataObject> GetSetDataObjectsForDataSource();
    }
}
