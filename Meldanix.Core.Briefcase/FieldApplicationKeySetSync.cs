/*
 * Wraps a fappfeaturesync row that ties a field application to a keyset object number and a sync
 * frequency. It also loads one field application's rows through BriefcaseDataAccess for the
 * session's data source.
 */
using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.Core.Briefcase.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Briefcase
{
    public sealed class FieldApplicationKeySetSync : DataObjectContainer<Schema.fappfeaturesync>
    {
        public FieldApplicationKeySetSync()
        {
            // We are currently only storing keyset resourcetype configs for syncing
            dataObject.featuretype = 0;
        }

        public long FieldAppID
        {
            get => dataObject.fieldappid;

            set => dataObject.fieldappid = value;
        }

        public long KeySetID
        {
            get => dataObject.objectnum;

            set => dataObject.objectnum = value;
        }

        public long SyncFrequency
        {
            get => dataObject.syncfrequency;

            set => dataObject.syncfrequency = value;
        }

        /// <summary>
        /// Each call creates a new data access object for the session's data source and returns its
        /// list for the given field application ID.
        /// </summary>
        public static FieldApplicationKeySetSyncList GetSyncKeySets(Session session, long fieldApplicationID)
        {
            var briefcaseDataAccess = new BriefcaseDataAccess(session.DataSourceName);
            return briefcaseDataAccess.GetSyncKeySets(fieldApplicationID);
        }
    }
}
