/*
 * Streams configuration objects for one field application and folds them into a hash code as they
 * pass. The hash is stored for the data source, field application and user, then sent as a
 * trailing integer setting. When there are no queries, nothing is produced and no hash is stored.
 */
using System.Collections.Generic;
using Meldanix.Core.Disconnected;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Types;
using Meldanix.Core.Briefcase.Modules;

namespace Meldanix.Core.Briefcase.Sync.QueryExecutor
{
    internal class ConfigQueryExecutor : AbstractQueryExecutor
    {
        private readonly long _fieldApplicationID;
        private readonly string _dataSourceName;
        private readonly long _userID;

        public ConfigQueryExecutor(Session session, long fieldApplicationID, string offlineDatabaseId) : base(session, SyncOptions.Configuration, offlineDatabaseId, null)
        {
            _fieldApplicationID = fieldApplicationID;
            _dataSourceName = session.DataSourceName;
            _userID = session.User.ID;
        }

        public override IEnumerable<DisconnectedObject> GetDisconnectedObjects(ElementList syncQueries)
        {
            if (syncQueries.Count > 0)
            {
                int code = 0;
                int primePower = 1;
                foreach (DisconnectedObject o in GetDisconnectedObjectsRaw(syncQueries))
                {
                    // Each hash is multiplied by 29 raised to its position and XORed in, so order
                    // counts: hashes 5 then 7 give 5 ^ 203 = 206. Overflow wraps in the default
                    // unchecked context.
                    code = code ^ (o.GetHashCode() * primePower);
                    primePower = primePower * 29; // Prime number... because logic.
                    yield return o;
                }

                // This runs only after the caller has enumerated every object; stopping the loop
                // early leaves the stored hash unchanged, and the setting is never sent.
                FieldApplicationUtility.SetConfigurationHashCode(_dataSourceName, _fieldApplicationID, _userID, code);

                Meldanix.Disconnected.Core.FieldApplicationSetting setting = new Meldanix.Disconnected.Core.FieldApplicationSetting();
                setting.Setting = Meldanix.Common.Core.Briefcase.FieldApplicationSettingType.SynchronizationHashCode;
                setting.DataType = Meldanix.Common.Core.Briefcase.FieldApplicationSettingDataType.Integer;
                setting.FieldAppID = _fieldApplicationID;
                setting.IntValue = code;
                yield return setting;
            }
        }

        protected override RemoteType RemoteType
        {
            get { return RemoteType.Unity; }
        }
    }
}
