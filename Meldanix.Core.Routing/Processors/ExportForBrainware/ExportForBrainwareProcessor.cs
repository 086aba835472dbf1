/*
 * Exports each document of a batch document set to a file for Brainware processing, one
 * transaction per document. ExecuteProcess loads the set's documents, picks the first
 * SendToFileConfiguration from the set's status step and hands both to DoExport. DoExport checks
 * the configuration and folder once. It then runs a persistent checkout, creation of page tracking
 * entries and the file write for each document, so a failure rolls back in reverse order: the file
 * is deleted, the tracking entries are removed and the checkout is undone. A document that fails
 * is logged and skipped, and the rest still export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Routing.Processors.ProcessorTasks;
using Meldanix.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Routing.Processors.ExportForBrainware
{
    /// <summary>
    /// Exports a document set to a configured format for use by a Brainware off platform process. Once this has been done
    /// the documents are moved to the queue configured for the off platform process and held until the results of the off
    /// platform process have been determined.
    /// </summary>
    public class ExportForBrainwareProcessor : ScanProcessorBase
    {
        /// <summary>
        /// Rendition file type whose page IDs are read directly from its Pages collection; every
        /// other type has its page count queried instead.
        /// </summary>
        private const long SingleFileTypeID = 2;

        /// <inheritdoc/>
        public ExportForBrainwareProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        /// <inheritdoc/>
        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
            Guard.VerifyArgumentNotNull(session);
            Guard.VerifyArgumentNotNull(documentSet);

            try
            {
                var documents = BatchDocumentSet.GetBatchDocumentsByBatchDocumentSetID(session, documentSet.DocumentSetID);

                // No docs for some reason, just exit
                if (documents.Any())
                {
                    // Only the first SendToFileConfiguration is used. When there is no status step
                    // or no such configuration, nothing is exported and no error is raised.
                    var defaultExportConfig = documentSet?.StatusStep?
                        .Settings
                        .Configurations
                        .FirstOrDefault(match => match is SendToFileConfiguration);

                    if (defaultExportConfig != null)
                    {
                        DoExport(session, documents, (SendToFileConfiguration)defaultExportConfig);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, then passed on to the routing caller.
                Meldanix.Logging.DiagnosticsLogger.WriteError(ex);
                throw;
            }
        }

        /// <inheritdoc/>
        public override void ValidateCurrentSettings()
        {
        }

        /// <summary>
        /// Requires a non-empty document list. The path, the file name parts and the folder are
        /// checked once here, before any document is touched, so a bad configuration stops the
        /// whole export instead of failing each document in turn.
        /// </summary>
        internal static void DoExport(
            Session session,
            IEnumerable<Document> documents,
            SendToFileConfiguration sendToFileConfig)
        {
            Guard.VerifyArgumentNotNull(session);
            Guard.VerifyArgumentNotNull(documents);
            Guard.VerifyArgumentNotFalse(documents.Any(), nameof(documents));
            Guard.VerifyArgumentNotNull(sendToFileConfig);

            if (string.IsNullOrWhiteSpace(sendToFileConfig.FilePath))
            {
                var message = "Export file path is missing from the Brainware Integration configuration.";
                Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage(message);

                throw new Exception(message);
            }

            if (sendToFileConfig.FileNameParts == null || !sendToFileConfig.FileNameParts.Any())
            {
                var message = "File name parts are missing from the Brainware Integration configuration.";
                Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage(message);

                throw new Exception(message);
            }

            if (!System.IO.Directory.Exists(sendToFileConfig.FilePath))
            {
                Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage("The path " + sendToFileConfig.FilePath + " does not exist.");
                throw new System.IO.DirectoryNotFoundException();
            }

            // One tracking data access instance, bound to the session's data source, is shared by
            // the tracking task of every document.
            var dataAccess = BWPageProcessTrackingDataAccessRegistry.Instance.GetService().Create(new DatabaseContext(session.DataSourceName));

            foreach (var doc in documents)
            {
                try
                {
                    // Task order matters here. ProcessorTransaction rolls back from the failing
                    // task down to the first, so a failed write deletes the file, then removes the
                    // tracking entries, then undoes the checkout.
                    var tasks = new List<IProcessorTask>
                    {
                        new DocumentPersistentCheckoutTask(doc, "Checked out for Brainware processing."),
                        new ExportForBrainwareTrackPagesTask(doc.ID, GetPageIds(doc, session), dataAccess),
                        new SendToFileTask(doc, session, sendToFileConfig)
                    };

                    new ProcessorTransaction()
                    {
                        Name = "Export for Brainware"
                    }.Execute(tasks);
                }
                catch (Exception ex)
                {
                    // ProcessorTransaction.Execute catches task failures itself and only logs
                    // them, so this catch sees exceptions raised while the tasks are built, such
                    // as from GetPageIds or a task constructor's checks. The loop then moves on to
                    // the next document.
                    Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage($"Unable to export document ID {doc.ID}: {Environment.NewLine} {ex}");
                    continue;
                }
            }
        }

        /// <summary>
        /// Returns page IDs for the default rendition of the latest revision. For non-single-file
        /// types the IDs are zero-based positions: a reported page count of 3 gives 0, 1, 2, and
        /// missing properties or rendering info give an empty list.
        /// </summary>
        private static IReadOnlyCollection<long> GetPageIds(Document document, Session session)
        {
            IEnumerable<long> pageIds = null;
            var rendition = document.DefaultRenditionOfLatestRevision;

            if (rendition.FileTypeID == SingleFileTypeID)
            {
                pageIds = rendition.Pages.Select(p => p.Page);
            }
            else
            {
                var parameters = new DocumentProperties.QueryParameters
                {
                    GetPageCountForOLE = true,
                    GetPageCountForText = true
                };
                var flags = DocumentProperties.QueryFlags.Rendering;
                var docProperties = DocumentProperties.GetDocumentProperties(session, rendition, flags, parameters);
                pageIds = CreateRangeOfLongs(start: 0, count: docProperties?.RenderingInfo?.PageCount ?? 0);
            }

            return pageIds.ToReadOnlyCollection();
        }

        private static IEnumerable<long> CreateRangeOfLongs(long start, long count)
        {
            // Lazily yields from start up to end, exclusive. Start 0 with count 3 gives end 3 and
            // yields 0, 1, 2; a count of zero or less yields nothing.
            var end = start + count;
            while (start < end)
            {
                yield return start;
                start++;
            }
        }
    }
}
