/*
 * Declares an object sync read by object id, and insert and update through an rmobjectsync
 * container.
 */
using FenteLor;

namespace Meldanix.WorkView.Data
{
    internal interface IObjectSyncDataAccess
    {
        IObjectSync GetObjectSyncByObjectID(string dataSourceName, long objectID);
        void Insert(IDataObjectContainer<rmobjectsync> objectContainer);
        void Update(IDataObjectContainer<rmobjectsync> objectContainer);
    }
}
