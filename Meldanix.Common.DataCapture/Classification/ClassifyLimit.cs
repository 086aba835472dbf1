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

        public long Count
        {
            get { return base.dataObject.currentdoccount; }
            set { base.dataObject.currentdoccount = value; }
        }
    }
}
