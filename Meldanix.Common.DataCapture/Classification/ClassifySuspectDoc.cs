using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A document the classifier marked as suspect: one row of the classifysuspectdocs table.
    /// </summary>
    public class ClassifySuspectDoc : CoreDataObjectContainerDataSourceBased<classifysuspectdocs>
    {
        public ClassifySuspectDoc() { }

        public ClassifySuspectDoc(long docId, long originalDocId, long originalDocPosition, long batchId, long systemId, long imageOffset, long reason, System.DateTime entryDate)
        {
            base.dataObject.itemnum = docId;
            base.dataObject.originalitemnum = originalDocId;
            base.dataObject.originaldocposition = originalDocPosition;
            base.dataObject.batchnum = batchId;
            base.dataObject.clsystemnum = systemId;
            base.dataObject.imageoffset = imageOffset;
            base.dataObject.suspectreason = reason;
            base.dataObject.entrydate = entryDate;
        }

        public long ID
        {
            get { return base.dataObject.clsuspectdocnum; }
            set { base.dataObject.clsuspectdocnum = value; }
        }
    }
}
