/*
 * Creates, inserts and updates object-sync records for one data source through the object-sync
 * data access layer. A caller gets an empty record from CreateObjectSyncInstance, which wraps a
 * new rmobjectsync data object, fills it in, and then passes it to InsertObjectSync for a new row
 * or to UpdateObjectSync for an existing one. Both write methods cast the IObjectSync to
 * IDataObjectContainer<rmobjectsync>, so any implementation without that interface fails with
 * InvalidCastException.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
    internal class ObjectSyncService : IObjectSyncService
    {
        private readonly IDataAccessFacade _dataAccess;
        private readonly IProviderAccess _providerAccess;
        private readonly IDataObjectHelper _dataObjectHelper;

        public ObjectSyncService(
            IDataAccessFacade dataAccess,
            IProviderAccess providerAccess,
            IDataObjectHelper dataObjectHelper)
        {
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

            _dataAccess = dataAccess;
            _providerAccess = providerAccess;
            _dataObjectHelper = dataObjectHelper;
        }

        /// <summary>
        /// Looked up through the facade on every use instead of being held in a field.
        /// </summary>
        private IObjectSyncDataAccess ObjectSyncDataAccess => _dataAccess.ObjectSyncDataAccess;

        public IObjectSync CreateObjectSyncInstance(string dataSourceName)
        {
            rmobjectsync objectSyncDO = new rmobjectsync();
            return new ObjectSync(dataSourceName, objectSyncDO);
        }

        public void InsertObjectSync(string dataSourceName, IObjectSync objectSync)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(objectSync, nameof(objectSync));

            // The key comes from the key generator for this data source and the object-sync table
            // name. It replaces any ObjectSyncID already set, so a record is always inserted under
            // a freshly generated key.
            objectSync.ObjectSyncID = KeyGenerator.GenerateKey<rmkey>(dataSourceName, rmobjectsync.TableName);
            ObjectSyncDataAccess.Insert((IDataObjectContainer<rmobjectsync>)objectSync);
        }

        public void UpdateObjectSync(IObjectSync objectSync)
        {
            Guard.VerifyArgumentNotNull(objectSync, nameof(objectSync));

            // No key is generated here, so the record must already carry the ID it was inserted
            // with.
            ObjectSyncDataAccess.Update((IDataObjectContainer<rmobjectsync>)objectSync);
        }
    }
}
