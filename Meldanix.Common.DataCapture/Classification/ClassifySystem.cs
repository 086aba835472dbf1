using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A classifier system: one row of the classifysystems table.
    /// </summary>
    public class ClassifySystem : CoreDataObjectContainerDataSourceBased<classifysystems>
    {
        public ClassifySystem() { }

        public long ID
        {
            get { return base.dataObject.clsystemnum; }
            set { base.dataObject.clsystemnum = value; }
        }

        public string Name
        {
            get { return base.dataObject.clsysname; }
            set { base.dataObject.clsysname = value; }
        }

        public string Settings
        {
            get { return base.dataObject.clsyssettings; }
            set { base.dataObject.clsyssettings = value; }
        }

        /// <summary>
        /// Whether an unread verification report of the system has an error; the data access sets
        /// it when it loads the system.
        /// </summary>
        public bool HasTrainingError { get; set; }
    }
}
