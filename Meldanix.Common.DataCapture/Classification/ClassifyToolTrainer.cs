using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// The trainer settings of a classification tool: one row of the classifytoolstrainer table.
    /// </summary>
    public class ClassifyToolTrainer : CoreDataObjectContainerDataSourceBased<classifytoolstrainer>
    {
        public ClassifyToolTrainer() { }

        public long ToolID
        {
            get { return base.dataObject.cltoolnum; }
            set { base.dataObject.cltoolnum = value; }
        }

        public string TrainerSettings
        {
            get { return base.dataObject.cltrainsettings; }
            set { base.dataObject.cltrainsettings = value; }
        }
    }
}
