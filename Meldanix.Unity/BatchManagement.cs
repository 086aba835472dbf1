using System.Globalization;

using Meldanix.Types;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a batch for editing properties.
    /// </summary>
    public sealed class EditableScanBatchProperties : ScanBatchProperties
    {
        /// <summary>
        /// The batch whose Name and ScanQueue are written back after a successful update.
        /// </summary>
        internal ScanBatch Batch { get; }



        /// <summary>
        /// Starts from the batch's current name and queue, so callers change only what they set.
        /// </summary>
        internal EditableScanBatchProperties(ScanBatch batch)
            : base(batch.Name, batch.ScanQueue)
        {
            Batch = batch;
        }
    }



    /// <summary>
    /// Provides get, create, and edit functionality on batch objects.
    /// </summary>
    public sealed class BatchManagement : UnityObject
    {
        private IndexableBatchStatusList _indexableBatchStatusList;
        /// <summary>
        /// Gets the list of batch statuses that are deemed to be indexable.
        /// </summary>
        public IndexableBatchStatusList indexableBatchStatusList
        {
            get
            {
                // Built on first use; the list always holds the same two statuses.
                return _indexableBatchStatusList ?? (_indexableBatchStatusList = new IndexableBatchStatusList());
            }
        }


        private ScanFormatList _scanFormats;
        
        /// <summary>
        /// List containing all the scan formats that are on this Unity Server.
        /// </summary>
        public ScanFormatList ScanFormats
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_scanFormats == null)
                {
                    _scanFormats = new ScanFormatListImplementation(Application);
                }
                return _scanFormats;
            }
        }

        private ScanQueueList _scanQueues;

        /// <summary>
        /// List containing all the scan queues that are on this Unity Server.
        /// </summary>
        public ScanQueueList ScanQueues
        {
            get
            {
                if (_scanQueues == null)
                {
                    _scanQueues = new ScanQueueListImplementation(Application);
                }
                return _scanQueues;
            }
        }

        internal BatchManagement(Application app) : base(app)
        {
        }


        /// <summary>
        /// Creates a new <see cref="EditableScanBatchProperties"/> object.
        /// </summary>
        /// <param name="scanBatch">The <see cref="ScanBatch"/> to create properties for.</param>
        /// <see cref="EditableScanBatchProperties"/>
        /// <returns>A <see cref="EditableScanBatchProperties"/> object.</returns>
        public EditableScanBatchProperties CreateEditableScanBatchProperties(
            ScanBatch scanBatch)
        {
            if (scanBatch == null)
                throw ArgumentExceptions.ObjectNull(nameof(scanBatch));

            return new EditableScanBatchProperties(scanBatch);
        }

        /// <summary>
        /// Creates a new <see cref="ScanBatchProperties"/> object.
        /// </summary>
        /// <param name="queue">
        /// The <see cref="ScanQueue"/> to associate
        /// the batches created with these properties to.
        /// </param>
        /// <returns>A <see cref="ScanBatchProperties"/> object.</returns>
        public ScanBatchProperties CreateNewScanBatchProperties(ScanQueue queue)
        {
            if (queue == null)
                throw ArgumentExceptions.ObjectNull(nameof(queue));

            return new ScanBatchProperties(queue);
        }


        /// <summary>
        /// Creates a new <see cref="ScanBatchProperties"/> object.
        /// </summary>
        /// <param name="batchName">Name of the batch.</param>
        /// <param name="queue">
        /// The <see cref="ScanQueue"/> to associate
        /// the batches created with these properties to.
        /// </param>
        /// <returns>A <see cref="ScanBatchProperties"/> object.</returns>
        public ScanBatchProperties CreateNewScanBatchProperties(
            string batchName,
            ScanQueue queue)
        {
            if (string.IsNullOrEmpty(batchName))
                throw ArgumentExceptions.StringNullOrEmpty(nameof(batchName), batchName);

            if (queue == null)
                throw ArgumentExceptions.ObjectNull(nameof(queue));

            return new ScanBatchProperties(batchName, queue);
        }


        /// <summary>
        /// Creates a <see cref="ScanBatch"/> object.
        /// </summary>
        /// <param name="props">The properties of the batch to create.</param>
        /// <returns>A <see cref="ScanBatch"/> object.</returns>
        /// <exception cref="ArgumentException">
        /// Thrown when <see cref="ScanBatchProperties.ScanQueue"/> does not contain a value.
        /// </exception>
        public ScanBatch CreateScanBatch(ScanBatchProperties props)
        {
            if (props == null)
                throw ArgumentExceptions.ObjectNull(nameof(props));
            if (props.ScanQueue == null)
                throw ArgumentExceptions.ObjectNull(
                    nameof(props),
                    nameof(props.ScanQueue));

            // An empty name switches to the queue's auto name format rather than being rejected,
            // unlike UpdateBatchProperties.
            if (string.IsNullOrEmpty(props.BatchName))
                props.UseAutoNameString = true;

            return Application.CoreContext.BatchServiceAccess.CreateScanBatch(props);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ScanBatchQuery"/> class.
        /// </summary>
        /// <returns>Instance of the <see cref="ScanBatchQuery"/> class.</returns>
        public ScanBatchQuery CreateScanBatchQuery()
        {
            return new ScanBatchQuery(Application);
        }



        /// <summary>
        /// Retrieves a system wide unique batch based on its identifier and type.
        /// A <paramref name="type"/> of <c>Unknown</c> is not valid and will result in an
        /// <see cref="ArgumentException"/> being thrown.
        /// </summary>
        /// <param name="batchID">The ID of the batch object to retrieve.</param>
        /// <param name="type">The <see cref="BatchType"/> of the batch object to retrieve.</param>
        /// <returns>
        /// A <see cref="IBatch"/> object based on the specified parameters,
        /// or null if no batch exists in the system with the given ID or type.
        /// </returns>
        public IBatch GetBatchByID(long batchID, BatchType type)
        {
            // Unknown names no concrete batch type, so it cannot be looked up.
            if (type == BatchType.Undefined)
                throw ArgumentExceptions.Custom(
                    nameof(type),
                    string.Format(CultureInfo.CurrentCulture, "The BatchType of {0} is invalid", type));

            return Application.CoreContext.BatchServiceAccess.GetBatchByID(batchID, type);
        }


        /// <summary>
        /// Gets a list of batches filtered by the specified status.
        /// </summary>
        /// <param name="status"><see cref="BatchStatus"/></param>
        /// <returns>
        /// A list of <see cref="ScanBatch" /> elements filtered by the input parameters.
        /// </returns>
        public ScanBatchList GetScanBatches(BatchStatus status)
        {
            // Rejects values outside the declared range, such as integers cast to BatchStatus;
            // this relies on Unknown and FatalCommitted being the lowest and highest members.
            if (status < BatchStatus.Unknown || status > BatchStatus.SAPArchiveLinkComplete)
            {
                throw ArgumentExceptions.Custom(
                    nameof(status),
                    string.Format(CultureInfo.CurrentCulture, "The BatchStatus of {0} is invalid", status));
            }

            return Application.CoreContext.BatchServiceAccess.GetBatchesByType(status);
        }

        /// <summary>
        /// Updates properties of a scan batch.
        /// </summary>
        /// <param name="props">
        /// Container of new property values that will be applied to the corresponding scan batch.
        /// </param>
        public void UpdateBatchProperties(EditableScanBatchProperties props)
        {
            if (props == null)
                throw ArgumentExceptions.ObjectNull(nameof(props));

            // An update needs an explicit name; the auto name used at creation does not apply
            // here.
            if (string.IsNullOrEmpty(props.BatchName))
                throw ArgumentExceptions.StringNullOrEmpty(
                    nameof(props), nameof(props.BatchName), props.BatchName);

            if (props.ScanQueue == null)
                throw ArgumentExceptions.ObjectNull(
                    nameof(props), nameof(props.ScanQueue));

            ScanBatch updatedScanBatch = Application.CoreContext.ScanBatchServiceAccess.UpdateBatchProperties(props);

            // A null result leaves the caller's batch object unchanged.
            if (updatedScanBatch != null)
            {
                // Attempt to match behavior of WebUnity where property values of
                // the ScanBatch object passed in properties are updated.
                props.Batch.Name = updatedScanBatch.Name;
                props.Batch.ScanQueue = updatedScanBatch.ScanQueue;
            }
        }
    }
}
