/*
 * Mutable link between an object ID and a sync object ID over rmobjectsync, with last-modified
 * held as a string.
 */
namespace Meldanix.WorkView
{
    public interface IObjectSync : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmobjectsync>
    {
        long ObjectID { get; set; }
        long ObjectSyncID { get; set; }
        string SyncLastModified { get; set; }
        string SyncObjectID { get; set; }
    }
}
