/*
 * Wraps one sqbatchcustom data object held by a session-based container and exposes its columns as
 * the settings of one custom processor in a scan queue. The queue, process type, sequence number,
 * processor name and status step are set once through the constructor and are read-only after
 * that, while the script IDs, the two config strings and the flags can be changed later. The list
 * class gives a typed collection of these configs.
 */
using System;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Batch.Routing;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Scanning
{
    public class CustomBatchProcessingConfig : CoreDataObjectContainerSessionBased<sqbatchcustom>, IProcessorSettings
    {
        /// <summary>
        /// Marked obsolete with the error flag set, so any code that calls this constructor fails
        /// to compile. New configs have to come from the five-argument constructor.
        /// </summary>
        [Obsolete("Do not use", true)]
        public CustomBatchProcessingConfig()
        {
        }

        public CustomBatchProcessingConfig(
            long queueNum,
            long processType,
            long seqNum,
            string processorName,
            long statusStepNum)
        {
            // Writes straight into the wrapped data object, which the base container is expected
            // to provide by this point. The read-only properties below have no setters, so this
            // constructor is the only place in this class where these five values are assigned.
            this.dataObject.queuenum = queueNum;
            this.dataObject.processtype = processType;
            this.dataObject.seqnum = seqNum;
            this.dataObject.sqprocessname = processorName;
            this.dataObject.statusstepnum = statusStepNum;
        }

        public long ScanQueueID
        {
            get { return this.dataObject.queuenum; }
        }

        public CustomProcessType ProcessorType
        {
            // The stored value is a long. It is narrowed to int first and then cast to the enum,
            // so it only makes sense if it holds one of the enum's integer values.
            get { return (CustomProcessType)(int)this.dataObject.processtype; }
        }

        public long SequenceNumber
        {
            get { return this.dataObject.seqnum; }
        }

        public string ProcessorName
        {
            get { return this.dataObject.sqprocessname; }
        }

        public long StatusStepID
        {
            get { return this.dataObject.statusstepnum; }
        }

        public long ScriptID
        {
            get { return this.dataObject.vbscriptnum; }
            set { this.dataObject.vbscriptnum = value; }
        }

        public long UnityScriptID
        {
            get { return this.dataObject.unityscriptnum; }
            set { this.dataObject.unityscriptnum = value; }
        }

        public string ProcessConfig
        {
            get { return this.dataObject.processconfig; }
            set { this.dataObject.processconfig = value; }
        }

        public string ProcessConfig2
        {
            get { return this.dataObject.processconfig2; }
            set { this.dataObject.processconfig2 = value; }
        }

        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }
    }

    /// <summary>
    /// Adds nothing to the generic list. It only gives the collection of configs a concrete type.
    /// </summary>
    public class CustomBatchProcessingConfigList : DataObjectList<CustomBatchProcessingConfig>
    {
        public CustomBatchProcessingConfigList()
        {
        }
    }
}
