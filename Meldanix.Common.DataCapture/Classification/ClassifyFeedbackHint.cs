/*
 * Wraps one classifyfeedbackhints row, and each property reads or writes a field of the base
 * class's dataObject directly, so nothing is cached here.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A classification hint recorded for a page of a batch: one row of the classifyfeedbackhints table.
    /// </summary>
    public class ClassifyFeedbackHint : CoreDataObjectContainerDataSourceBased<classifyfeedbackhints>
    {
        public ClassifyFeedbackHint() { }

        /// <summary>
        /// ID reads and writes feedbackhintnum; no constructor sets it.
        /// </summary>
        public long ID
        {
            get { return base.dataObject.feedbackhintnum; }
            set { base.dataObject.feedbackhintnum = value; }
        }

        public long BatchID
        {
            get { return base.dataObject.batchnum; }
            set { base.dataObject.batchnum = value; }
        }

        public long SystemID
        {
            get { return base.dataObject.clsystemnum; }
            set { base.dataObject.clsystemnum = value; }
        }

        /// <summary>
        /// The image position within the batch that BatchID names.
        /// </summary>
        public long ImageOffset
        {
            get { return base.dataObject.imageoffset; }
            set { base.dataObject.imageoffset = value; }
        }
    }
}
