using System;
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Core.ObjectSync
    /// </summary>
    public class ObjectSync : BasicDataObjectContainer<rmobjectsync>, IObjectSync
    {
        internal ObjectSync(string dataSourceName, rmobjectsync dataObject)
            : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Gets the data source name.
        /// </summary>
        /// <value>The name of the data source.</value>
        public string DataSourceName { get; private set; }

        #region IObjectSync Members
        /// <summary>
        /// Gets or sets the ObjectID.
        /// </summary>
        /// <value>Object ID.</value>
        public Int64 ObjectID
        {
            get { return DataObject.objectid; }
            set { DataObject.objectid = value; }
        }

        /// <summary>
        /// Gets or sets the ObjectSyncID.
        /// </summary>
        /// <value>Object sync ID.</value>
        public Int64 ObjectSyncID
        {
            get { return DataObject.objectsyncid; }
            set { DataObject.objectsyncid = value; }
        }

        /// <summary>
        /// Gets or sets the SyncLastModified.
        /// </summary>
        /// <value>Object sync last modification.</value>
        public string SyncLastModified
        {
            get { return DataObject.synclastmodified; }
            set { DataObject.synclastmodified = value; }
        }

        /// <summary>
        /// Gets or sets the SyncObjectID.
        /// </summary>
        /// <value>The object sync object ID.</value>
        public string SyncObjectID
        {
            get { return DataObject.syncobjectid; }
            set { DataObject.syncobjectid = value; }
        }

        public long ID
        {
            get { return DataObject.objectsyncid; }
        }
        #endregion
    }
}
