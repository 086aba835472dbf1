/*
 * Typed list of tasklistuseroptions data objects; all list behavior comes from DataObjectList.
 */
using Meldanix.Data.Legacy;
using FenteLor;

using Meldanix.Workflow.Attributes;

namespace Meldanix.Workflow.Core
{
    internal class TasklistUserOptionsList : DataObjectList<tasklistuseroptions>
    {
        public TasklistUserOptionsList() { } // end constructor
    } // end TasklistUserOptionsList
}
