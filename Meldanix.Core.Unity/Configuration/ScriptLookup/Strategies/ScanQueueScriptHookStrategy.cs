/*
 * Turns each script hook key attached to a script into a scan queue location. The key -1 stands
 * for every scan queue and is reported with the localized "all" label. Any other key is loaded as
 * a scan queue, and a missing queue throws during enumeration, after any earlier locations have
 * been yielded.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Localization;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class ScanQueueScriptHookStrategy : ScriptHookLookupStrategy
    {
        /// <summary>
        /// Hook key value meaning the hook applies to every scan queue; it is also used as that
        /// location's id.
        /// </summary>
        private const long ALL_SCAN_QUEUES = -1;

        public ScanQueueScriptHookStrategy(Session session) : base(session) { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<long> scanQueueIDs = GetLocationKeys(scriptID);
            foreach (long queueID in scanQueueIDs)
                yield return getScriptLocation(queueID);
        }

        private ScriptLocation getScriptLocation(long scanQueueID)
        {
            // Checked before any lookup, so the -1 key never reaches ScanQueue.FromID.
            if (scanQueueID == ALL_SCAN_QUEUES)
                return new ScriptLocation(LocationType.ScanQueue, ALL_SCAN_QUEUES, Strings.GetString("STR_RC_ALL"));

            ScanQueue scanQueue = ScanQueue.FromID(Session.DataSourceName, scanQueueID);
            // An unknown queue id throws instead of being skipped.
            if (scanQueue == null)
                throw new InvalidOperationException(string.Format("Could not find a Scan Queue with ID {0}.", scanQueueID));

            return new ScriptLocation(LocationType.ScanQueue, scanQueue.ID, scanQueue.NameLocalized);
        }
    }
}
