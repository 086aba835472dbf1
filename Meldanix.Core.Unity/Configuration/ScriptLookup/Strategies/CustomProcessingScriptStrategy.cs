/*
 * Lists the custom processing steps that call a script, nesting each one inside the scan queue it
 * belongs to when that queue can be loaded. Queues are fetched by ID on demand and cached in this
 * instance, so several steps in one queue cost a single lookup.
 */
using System.Collections.Generic;
using Meldanix.Core.Batch;
using FenteLor;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class CustomProcessingScriptStrategy : ScriptLookupStrategy
    {
        /// <summary>
        /// Keyed by queue number; a null result is stored too, so a queue that cannot be found is
        /// not queried again.
        /// </summary>
        private readonly Dictionary<long, ScanQueue> _scanQueues = new Dictionary<long, ScanQueue>();

        public CustomProcessingScriptStrategy(Session session) : base(session)
        {}

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<sqbatchcustom> customProcesses = GetQueues(scriptID);
            foreach (sqbatchcustom customProcess in customProcesses)
            {
                // The step location uses seqnum plus one, so a row with seqnum 0 is shown as step
                // 1.
                var processLocation = new ScriptLocation(LocationType.ScanQueueProcessingStepPage, customProcess.seqnum + 1, customProcess.sqprocessname);

                ScanQueue queue = GetScanQueue(customProcess.queuenum);
                // When the queue cannot be found, the step location is yielded on its own rather
                // than dropped.
                if (queue != null)
                {
                    yield return new ScriptLocation(LocationType.ScanQueuePage, queue.ID, queue.NameLocalized, processLocation);
                }
                else
                {
                    yield return processLocation;
                }
            }
        }

        protected virtual IEnumerable<sqbatchcustom> GetQueues(long scriptID)
        {
            var dataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
            return dataAccess.GetCustomProcessesUsingScript(scriptID);
        }

        private ScanQueue GetScanQueue(long scanQueueID)
        {
            ScanQueue scanQueue;
            if (!_scanQueues.TryGetValue(scanQueueID, out scanQueue))
            {
                scanQueue = ScanQueue.FromID(Session.DataSourceName, scanQueueID);
                _scanQueues[scanQueueID] = scanQueue;
            }

            return scanQueue;
        }
    }
}
