using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// The count of documents a classifier system holds for a document type: one row of the
    /// classifylimits table.
    /// </summary>
    public class ClassifyLimit : CoreDataObjectContainerDataSourceBased<classifylimits>
    {
        public ClassifyLimit() { }

        public ClassifyLimit(long systemId, long docTypeId, long count)
        {
            base.dataObject.clsystemnum = systemId;
            base.dataObject.cldoctypenum = docTypeId;
            Count = count;
        }

        public long Count
        {
            get { return base.dataObject.currentdoccount; }
            set { base.dataObject.currentdoccount = value; }
        }
    }
}
