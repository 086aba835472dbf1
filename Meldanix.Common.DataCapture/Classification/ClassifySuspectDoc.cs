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

        public long ID
        {
            get { return base.dataObject.clsuspectdocnum; }
            set { base.dataObject.clsuspectdocnum = value; }
        }
    }
}
