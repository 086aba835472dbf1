using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A classifier report (a training verification report among them): one row of the
    /// classifyreports table.
    /// </summary>
    public class ClassifyReport : CoreDataObjectContainerDataSourceBased<classifyreports>
    {
        public ClassifyReport() { }

        public long ID
        {
            get { return base.dataObject.classifyreportnum; }
            set { base.dataObject.classifyreportnum = value; }
        }

        public bool HasError
        {
            get { return base.dataObject.haserror != 0; }
            set { base.dataObject.haserror = value ? 1 : 0; }
        }

        public bool IsRead
        {
            get { return base.dataObject.isread != 0; }
            set { base.dataObject.isread = value ? 1 : 0; }
        }
    }
}
