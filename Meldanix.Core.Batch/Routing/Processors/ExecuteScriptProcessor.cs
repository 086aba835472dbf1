/*
 * Runs a configured script against the documents of a batch document set through the client event
 * handler, then marks the documents the script cancelled. The script receives a
 * ScanQueueCustomProcessingArguments object whose Results, a map from document ID to result, is
 * read back once the event returns. Configure supplies the script ID and process settings;
 * ValidateCurrentSettings needs an ID of at least 1 and settings other than Unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.UnityAPI;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class ExecuteScriptProcessor : ScanProcessorBase
    {
        private long _scriptID;

        private ProcessSettings _processSettings;

        public ExecuteScriptProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
            ICollection<BatchDocument> documents = documentSet.GetDocuments(session);
            // An empty set returns before any script runs.
            if (documents.Count <= 0)
            {
                return;
            }
            List<long> batchDocIDs = documents.Select((BatchDocument doc) => doc.DocumentID).ToList();
            ScanQueueCustomProcessingArguments args = new ScanQueueCustomProcessingArguments(ScanQueue.FromID(session.DataSourceName, documentSet.ScanQueueID), documentSet.BatchID, batchDocIDs);
            UnityClientEventArguments e = new UnityClientEventArguments(_scriptID, args);
            UnityClientEventHandler.Instance.ExecuteScanQueueEvent(session, e);
            // Only entries with the Cancel value count as failed; documents with any other result
            // are left untouched. The query is deferred, so it reads Results again each time
            // Contains enumerates it.
            IEnumerable<long> failedDocIDs = from result in args.Results
                where result.Value == ScanQueueCustomProcessingArguments.DocumentResults.Cancel
                select result into result
                select result.Key;
            // Each cancelled document gets the PushedToCustomStatus sub-status and is saved on its
            // own through SafeForEach.
            documents.Where((BatchDocument doc) => failedDocIDs.Contains(doc.DocumentID)).SafeForEach(delegate(BatchDocument batchDoc)
            {
                batchDoc.BatchDocSubStatus = BatchDocumentSubStatus.PushedToCustomStatus;
                batchDoc.Save(session);
            });
        }

        public override void ValidateCurrentSettings()
        {
            if (_scriptID < 1)
            {
                throw new InvalidConfigurationException("Script ID must be greater than 0");
            }
            if (_processSettings == ProcessSettings.Unknown)
            {
                throw new InvalidOperationException("Process Settings must be configured.");
            }
        }

        public void Configure(long scriptID, ProcessSettings processSettings)
        {
            _scriptID = scriptID;
            _processSettings = processSettings;
        }
    }
}
