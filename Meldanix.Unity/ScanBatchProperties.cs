namespace Meldanix.Unity
{
    /// <summary>
    /// <para>Class to encapsulate properties needed to create a new scan batch.</para>
    /// <para>These properties will be used to in the .NET client when creating a new batch.</para>
    /// </summary>
    public class ScanBatchProperties
    {
        /// <summary>
        /// Starts empty, never null, since the setter rejects null.
        /// </summary>
        private string _batchName = string.Empty;
        /// <summary>
        /// Scan batch name.
        /// </summary>
        public string BatchName
        {
            get
            {
                return _batchName;
            }
            set
            {
                if (value == null)
                {
                    throw ArgumentExceptions.ObjectNull(nameof(value));
                }
                _batchName = value;

                // Any explicit name, including an empty one, turns off the auto name format;
                // CreateScanBatch turns it back on for an empty name.
                UseAutoNameString = false;
            }
        }

        private ScanQueue _scanQueue;
        /// <summary>
        /// Scan queue.
        /// </summary>
        public ScanQueue ScanQueue
        {
            get
            {
                return _scanQueue;
            }
            set
            {
                if (value == null)
                {
                    throw ArgumentExceptions.ObjectNull(nameof(value));
                }
                _scanQueue = value;
            }
        }

        /// <summary>
        /// Value to determine if "auto name format" should be used.
        /// </summary>
        internal bool UseAutoNameString { get; set; }



        internal ScanBatchProperties(string name, ScanQueue scanQueue)
        {
            BatchName = name;
            ScanQueue = scanQueue;
        }



        internal ScanBatchProperties(ScanQueue scanQueue)
        {
            // No name is given, so the queue's auto name format is used.
            UseAutoNameString = true;
            ScanQueue = scanQueue;
        }

        /// <summary>
        /// Leaves ScanQueue null; CreateScanBatch rejects properties without a queue.
        /// </summary>
        internal ScanBatchProperties()
        { }
    }
}
