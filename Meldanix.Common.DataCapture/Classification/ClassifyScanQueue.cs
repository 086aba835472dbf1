using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A scan queue assigned to a classifier system: one row of the classifyscanqueues table.
    /// </summary>
    public class ClassifyScanQueue : CoreDataObjectContainerDataSourceBased<classifyscanqueues>
    {
        public ClassifyScanQueue() { }

        public long ID
        {
            get { return base.dataObject.queuenum; }
            set { base.dataObject.queuenum = value; }
        }

        public long SystemID
        {
            get { return base.dataObject.clsystemnum; }
            set { base.dataObject.clsystemnum = value; }
        }
    }
}
