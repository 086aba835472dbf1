/*
 * Runs the download side of sync for the manager's field application: the license check, the
 * configuration download and the instance data download. Each download builds a new manager,
 * forwards its item and file-transfer events to the SynchronizationManager under the matching
 * stage, attaches the options logger, and then downloads. DataDownSync also tells the server which
 * documents the client already holds, by remote ID, version and type, unless the application is
 * the purge ID. It returns the change set of the conflict manager, which is built lazily, so the
 * document comparisons run only when the caller enumerates it.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Sync.Conflict;
using Meldanix.Disconnected.Core.Sync.Managers;
using Meldanix.Localization;

namespace Meldanix.Disconnected.Core.Sync.Stages
{
    /// <summary>
    /// Coordinates DownSync stages of Synchronization.
    /// </summary>
    internal class DownSyncStages : SynchronizationStages
    {
        /// <summary>
        /// Must match the purge ID in ConfigurationDownSyncManager; for this application no
        /// existing documents are reported.
        /// </summary>
        private const long PurgeFieldApplicationId = 4;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownSyncStages"/> class.
        /// </summary>
        /// <param name="manager">The synchronization manager.</param>
        internal DownSyncStages(SynchronizationManager manager)
            : base(manager)
        {
        }

        /// <summary>
        /// Downloads instance data and returns the changes found for known documents.
        /// </summary>
        internal IEnumerable<IDocumentChange> DataDownSync(IEnumerable<SyncQuery> queries, IEnumerable<IncrementSyncItem> additionalExistingSyncItems)
        {
            Manager.OnSyncProgressChanged(
                SyncStage.InstanceData,
                Meldanix.Localization.Strings.GetString("STR_UC_FAPPSYNCCONTACTINGSERVER"),
                null);

            ConflictDownSyncManager downSyncManager = new ConflictDownSyncManager(Manager.Options, Manager.ServiceConnection);
            // Only the item name is forwarded; progress is passed as null, so the index and length
            // from the event are dropped.
            downSyncManager.ProcessingItem += (s, args) =>
                {
                    Manager.OnSyncProgressChanged(
                        SyncStage.InstanceData,
                        args.Item,
                        null);
                };
            downSyncManager.FileTransferProgressChanged += (s, args) =>
                {
                    Manager.OnFileTransferProgressChanged(args.FileId, args.TotalBytesTransferred, args.TransferRate, args.TotalByteLength);
                };
            // Set before Download, so the download's logging goes to the options logger instead of
            // the default null logger.
            downSyncManager.WithLogger(Manager.Options.Logger);

            IEnumerable<IncrementSyncItem> existingItems = GetExistingDocumentSyncItems();
            if (additionalExistingSyncItems != null)
            {
                // Concat is deferred, so the extra items follow the local documents and nothing is
                // read until Download enumerates the sequence.
                existingItems = existingItems.Concat(additionalExistingSyncItems);
            }

            // Configuration data is skipped here because ConfigurationDownSync fetches it
            // separately.
            downSyncManager.Download(queries, existingItems, SyncOptions.SkipConfigurationData);
            // GatherChanges is an iterator, so each local document is loaded and compared only
            // when the returned sequence is enumerated.
            return downSyncManager.GatherChanges();
        }

        /// <summary>
        /// Downloads the configuration data of the field application.
        /// </summary>
        internal void ConfigurationDownSync(IEnumerable<SyncQuery> additionalConfigQueries)
        {
            Manager.OnSyncProgressChanged(
                SyncStage.ConfigurationData,
                Meldanix.Localization.Strings.GetString("STR_UC_FAPPSYNCCONTACTINGSERVER"),
                null);

            // Constructing this manager already contacts the server and stores user information,
            // so the handlers attached below see only the later Download.
            ConfigurationDownSyncManager configurationManager = new ConfigurationDownSyncManager(Manager.ServiceConnection, Manager.FieldApplicationId, additionalConfigQueries);
            configurationManager.ProcessingItem += (s, args) =>
                {
                    Manager.OnSyncProgressChanged(
                        SyncStage.ConfigurationData,
                        args.Item,
                        null);
                };
            configurationManager.FileTransferProgressChanged += (s, args) =>
                {
                    Manager.OnFileTransferProgressChanged(args.FileId, args.TotalBytesTransferred, args.TransferRate, args.TotalByteLength);
                };
            configurationManager.WithLogger(Manager.Options.Logger);
            configurationManager.Download();
        }

        private IEnumerable<IncrementSyncItem> GetExistingDocumentSyncItems()
        {
            IEnumerable<DocumentDataObject> documents = Enumerable.Empty<DocumentDataObject>();
            // For the purge application the sequence stays empty, so the server is told that the
            // client holds no documents.
            if (Manager.FieldApplicationId != PurgeFieldApplicationId)
            {
                documents = GetDocumentsForExistingSyncCollection();
            }

            return EnumerableUtils.Convert<DocumentDataObject, IncrementSyncItem>(
                documents,
                doc => new IncrementSyncItem(doc.RemoteID, doc.VersionNum, doc.DocumentTypeID, Enumerable.Empty<long>()));
        }

        private IEnumerable<DocumentDataObject> GetDocumentsForExistingSyncCollection()
        {
            // Being an iterator, this method defers the GetCurrentFieldAppDocuments call until
            // enumeration begins.
            foreach (DocumentDataObject document in SyncUtility.GetCurrentFieldAppDocuments(Manager.FieldApplicationId))
            {
                yield return document;
            }
        }

        /// <summary>
        /// Checks whether a license is available for the field application.
        /// </summary>
        internal bool CheckLicense()
        {
            Manager.OnSyncProgressChanged(
                SyncStage.ConfigurationData,
                Meldanix.Localization.Strings.GetString("STR_UC_CHECKINGFORLICENSE"),
                null);

            // The using block disposes the license manager as soon as the result has been read.
            using (DefaultDownSyncManager licenseManager = new DefaultDownSyncManager(Manager.ServiceConnection))
            {
                return licenseManager.CheckLicense(Manager.FieldApplicationId);
            }
        }
    }
}
