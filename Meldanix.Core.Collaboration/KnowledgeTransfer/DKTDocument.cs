using Schema = FenteLor;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// Document row whose submitstatus field is also used as a bit set.
    /// </summary>
    public class DKTDocument : CoreDataObjectContainerSessionBased<Schema.rgdocument>
    {
        /// <summary>
        /// Bit in SubmitStatus that marks a reference document; other bits are preserved when it
        /// changes.
        /// </summary>
        private const long ReferenceFlag = 2L;

        public long OnbaseDocumentID
        {
            get
            {
                return dataObject.itemnum;
            }
            set
            {
                dataObject.itemnum = value;
            }
        }

        public long DocumentRevision
        {
            get
            {
                return dataObject.docrevnum;
            }
            set
            {
                dataObject.docrevnum = value;
            }
        }

        // Set up the submit status field for for flag use
        private long SubmitStatus
        {
            get
            {
                return dataObject.submitstatus;
            }
            set
            {
                dataObject.submitstatus = value;
            }
        }

        /// <summary>
        /// Identifies a document as a reference or not.  They document is not Needed for DKT to function.
        /// </summary>
        public bool Reference
        {
            get
            {
                return (this.SubmitStatus & ReferenceFlag) != 0;
            }
            set
            {
                if (value)
                {
                    this.SubmitStatus |= ReferenceFlag;
                }
                else
                {
                    this.SubmitStatus &= ~ReferenceFlag;
                }
            }
        }
    }
}
