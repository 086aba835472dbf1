/*
 * Names a data-object list type that holds ExecutionWindow items.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Workflow.Core
{
    internal class ExecutionWindowList : DataObjectList<ExecutionWindow> {}
}
