using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A batch sent to a classifier system for feedback: one row of the classifyfeedbackbatches table.
    /// </summary>
    public class ClassifyBatch : CoreDataObjectContainerDataSourceBased<classifyfeedbackbatches>
    {
        public ClassifyBatch() { }

        public long SystemID
        {
            get { return base.dataObject.clsystemnum; }
            set { base.dataObject.clsystemnum = value; }
        }
    }
}
