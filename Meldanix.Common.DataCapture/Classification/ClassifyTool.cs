/*
 * Wraps one classifytools row: Type converts between the stored long and ClassificationToolType,
 * IsHint converts between a long flag and a bool, and TrainerSettings is a plain property kept
 * outside the row.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A classification tool: one row of the classifytools table.
    /// </summary>
    public class ClassifyTool : CoreDataObjectContainerDataSourceBased<classifytools>
    {
        public ClassifyTool() { }

        /// <summary>
        /// The type arrives as a long and is cast, so a number with no matching enum member is
        /// still stored unchanged.
        /// </summary>
        public ClassifyTool(string name, long type, bool isHint, string settings)
        {
            Name = name;
            Type = (ClassificationToolType)type;
            IsHint = isHint;
            Settings = settings;
        }

        public long ID
        {
            get { return base.dataObject.cltoolnum; }
            set { base.dataObject.cltoolnum = value; }
        }

        public ClassificationToolType Type
        {
            // The cast does not check the range, so an unknown stored number comes back as an
            // unnamed enum value.
            get { return (ClassificationToolType)base.dataObject.cltooltype; }
            set { base.dataObject.cltooltype = (long)value; }
        }

        public string Name
        {
            get { return base.dataObject.cltoolname; }
            set { base.dataObject.cltoolname = value; }
        }

        public string Settings
        {
            get { return base.dataObject.cltoolsettings; }
            set { base.dataObject.cltoolsettings = value; }
        }

        public bool IsHint
        {
            // Any nonzero ishint reads as true, and writing stores 1 or 0.
            get { return base.dataObject.ishint != 0; }
            set { base.dataObject.ishint = value ? 1 : 0; }
        }

        /// <summary>
        /// The trainer settings of a hint tool (classifytoolstrainer), which the data access loads
        /// beside the tool.
        /// </summary>
        public string TrainerSettings { get; set; }
    }
}
