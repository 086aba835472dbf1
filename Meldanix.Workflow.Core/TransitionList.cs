using System.Security.Permissions;
using Meldanix.Data.Legacy;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Provides a list of Transition objects.
    /// </summary>
    /// <seealso cref="Meldanix.Workflow.Core.Transition" />
    public class TransitionList : DataObjectList<Transition>
    {
    }
}
