/*
 * Generic base for license entries that wrap a data object of type T and insert it into the data
 * source. Subclasses map the abstract setters onto T's fields. Save stamps the data source time, a
 * process flag of 1, the workstation and the usage onto the object. It then runs OnBeforeSave,
 * inserts the object and runs OnAfterSave.
 */
using System;

using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Common.Core;

namespace Meldanix.Core.License
{
    public abstract class LicenseEntryBase<T> : IDatasourceState
         where T: DataObject, new()
    {
        private long _usage;
        /// <summary>
        /// Created once with the entry, so every setter and Save act on this same object.
        /// </summary>
        protected T _dataObject = new T();

        protected LicenseEntryBase()
        {
        }

        #region Local Properties

        protected abstract long LicenseType {get; set;}
        protected abstract long WorkstationId { set; }
        protected abstract DateTime LogTime { set; }
        protected abstract long UsageCount { set; }
        protected abstract long ProcessFlag { set; }
        protected abstract string Hashcode { set; }
        protected abstract long CryptoType { set; }

        public abstract long BillingType { set; }
        public abstract long PortalId { set; }
        public abstract long UserId { set; }

        #endregion

        #region Local Methods

        protected virtual void OnAfterSave()
        {
        }

        protected virtual void OnBeforeSave()
        {
        }

        /// <summary>
        /// Saves the entry to the database.
        /// </summary>
        public void Save()
        {
            IEISGatewayDataAccess da = EISGatewayDataAccessRegistry.Instance.GetService().Create(DataSourceName);

            save(da);
        }

        private void save(IEISGatewayDataAccess dataAccess)
        {
            // These stamps are set before OnBeforeSave, so a subclass hook can read or overwrite
            // them before the insert.
            LogTime = DataSource.GetDataSourceTime(DataSourceName);
            ProcessFlag = 1;
            WorkstationId = WorkStation;
            UsageCount = Usage;

            OnBeforeSave();

            dataAccess.InsertObject(_dataObject);

            OnAfterSave();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Must be set before Save because both the data access and the log time are resolved from
        /// it; entries built by LicenseManagerEntry.CreateNewEntry get it there.
        /// </summary>
        public string DataSourceName { get; set; }

        public long Usage
        {
            get { return _usage; }
            set { _usage = value; }
        }

        public long WorkStation { get; set; }

        #endregion
    }
}
