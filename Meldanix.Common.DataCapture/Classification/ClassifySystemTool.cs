/*
 * Wraps one classifysystemtools row, which pairs a classifier system (clsystemnum) with a tool
 * (cltoolnum), while ID holds the pairing's own number.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A classification tool assigned to a classifier system: one row of the classifysystemtools table.
    /// </summary>
    public class ClassifySystemTool : CoreDataObjectContainerDataSourceBased<classifysystemtools>
    {
        public ClassifySystemTool() { }

        /// <summary>
        /// Fills only the system and tool numbers; ID stays unset until it is assigned.
        /// </summary>
        public ClassifySystemTool(long systemId, long toolId)
        {
            SystemID = systemId;
            ToolID = toolId;
        }

        public long ID
        {
            get { return base.dataObject.clsystemtoolnum; }
            set { base.dataObject.clsystemtoolnum = value; }
        }

        public long SystemID
        {
            get { return base.dataObject.clsystemnum; }
            set { base.dataObject.clsystemnum = value; }
        }

        public long ToolID
        {
            get { return base.dataObject.cltoolnum; }
            set { base.dataObject.cltoolnum = value; }
        }
    }
}
