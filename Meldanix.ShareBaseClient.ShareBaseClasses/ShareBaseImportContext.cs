using Meldanix.Common;

using FenteLor;


namespace Meldanix.ShareBaseClient.ShareBaseClasses
{
    /// <summary>
    /// A class for accessing upload context information
    /// </summary>
    public class ShareBaseImportContext
    {
        #region Properties

        /// <summary>
        /// The underlying data for this class
        /// </summary>
        public sbdocimportcontext Data { get; private set; }

        /// <summary>
        /// Available import flags 
        /// </summary>
        [System.Flags]
        public enum importFlags
        {
            /// <summary>
            /// Flag indicating the document will be imported as a revision
            /// </summary>
            SaveAsRevision = 0x1,
            /// <summary>
            /// Flag indicating the document will be imported to workflow
            /// </summary>
            AddToWorkflow = 0x2
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareBaseImportContext"/> class.
        /// </summary>
        /// <param name="dataObject">The underlying data, or null to create new data.</param>
        public ShareBaseImportContext(sbdocimportcontext dataObject = null)
        {
            // Passing null creates an empty record, so Data is never null after construction.
            Data = dataObject ?? new sbdocimportcontext();
        }

        #endregion

        #region Access Methods

        /// <summary>
        /// Gets or sets the monitor ID.
        /// </summary>
        /// <value>
        /// The monitor ID.
        /// </value>
        public long MonitorID
        {
            get { return this.Data.sbmonitornum; }
            set { this.Data.sbmonitornum = value; }
        }

        /// <summary>
        /// Gets or sets the scan queue ID.
        /// </summary>
        /// <value>
        /// The scan queue ID.
        /// </value>
        public long ScanQueueID
        {
            get { return this.Data.scanqueuenum; }
            set { this.Data.scanqueuenum = value; }
        }

        /// <summary>
        /// Gets or sets the document type ID.
        /// </summary>
        /// <value>
        /// The document type ID.
        /// </value>
        public long DocumentTypeID
        {
            get { return this.Data.doctypenum; }
            set { this.Data.doctypenum = value; }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public long Flags
        {
            // Writing Flags directly replaces both bits that the two properties below read.
            get { return this.Data.flags; }
            set { this.Data.flags = value; }
        }

        /// <summary>
        /// Determines whether this instance is a revision.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is revision; otherwise, <c>false</c>.
        /// </value>
        public bool SaveAsRevision
        {
            get { return FlagUtility.IsFlagSet(this.Data.flags, importFlags.SaveAsRevision); }
            // Setting one flag leaves the other bits of Data.flags unchanged.
            set { this.Data.flags = FlagUtility.SetFlag(this.Data.flags, importFlags.SaveAsRevision, value); }
        }

        /// <summary>
        /// Determines whether [is add to workflow].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is add to workflow]; otherwise, <c>false</c>.
        /// </value>
        public bool AddToWorkflow
        {
            get { return FlagUtility.IsFlagSet(this.Data.flags, importFlags.AddToWorkflow); }
            set { this.Data.flags = FlagUtility.SetFlag(this.Data.flags, importFlags.AddToWorkflow, value); }
        }
        #endregion
    }

}
