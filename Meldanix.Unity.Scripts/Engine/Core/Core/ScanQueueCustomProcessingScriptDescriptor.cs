/*
 * Sends a scan queue ID, a scan batch ID and a list of document IDs to a scan queue custom
 * processing script. The script's per-document answers come back as a map from document ID to a
 * numeric result code, which is not interpreted here.
 */
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Scanning;
using System.Globalization;
using System.Linq;

namespace Meldanix.Unity.Scripts.Engine.Core.Core
{
    public class ScanQueueCustomProcessingScriptDescriptor : CoreScriptDescriptor
    {
        public long ScanQueueID { get; set; }
        public long ScanBatchID { get; set; }
        public IList<long> DocumentIDs { get; set; }

        public IDictionary<long, long> DocumentResults { get; private set; }

        public override string EventExecutorName
        {
            get { return EventExecutorNames.IScanQueueCustomProcessingScript; }
        }

        public ScanQueueCustomProcessingScriptDescriptor(Session session)
            : base(session)
        {
        }

        public override void GetParameters(IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);
            parameters.SetParameter<long>("ScanQueueID", ScanQueueID);
            parameters.SetParameter<long>("ScanBatchID", ScanBatchID);
            // The IDs go out as a new IList<object> of boxed values copied from the input. A null
            // list is passed as null.
            IList<object> documentIDs = DocumentIDs != null ? DocumentIDs.Cast<object>().ToList() : null;
            parameters.SetParameter("DocumentIDs", documentIDs);
        }

        public override void SetResults(ISetResultsCollection results)
        {
            base.SetResults(results);
            IDictionary<long, long> docResults;
            results.TryGetResult("DocumentResults", out docResults);
            // A missing result gives an empty dictionary, so DocumentResults is never null after
            // this call.
            DocumentResults = docResults ?? new Dictionary<long, long>();
        }

        public override string GetIdentityString()
        {
            // Zero IDs show as "<unknown>", and the documents appear only as a count (0 when the
            // list is null). For example, queue 3, batch 0 and two documents gives "ScanQueue: 3,
            // ScanBatch: <unknown>, Document Count: 2".
            var scanBatchID = ScanBatchID != 0
                ? ScanBatchID.ToString(CultureInfo.CurrentCulture)
                : "<unknown>";

            var scanQueueID = ScanQueueID != 0
                ? ScanQueueID.ToString(CultureInfo.CurrentCulture)
                : "<unknown>";

            var documentIDs = (DocumentIDs != null
                ? DocumentIDs.Count
                : 0).ToString(CultureInfo.CurrentCulture);

            return string.Format(
                CultureInfo.CurrentCulture,
                "ScanQueue: {0}, ScanBatch: {1}, Document Count: {2}",
                scanQueueID,
                scanBatchID,
                documentIDs
            );
        }
    }
}
