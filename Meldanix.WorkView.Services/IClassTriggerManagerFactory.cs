/*
 * Gets a class trigger manager for a session, either with no object, for an object given directly,
 * or for an object ID.
 */
using Meldanix.WorkView;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Core.Facades;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of ClassTriggerManagerFactory that its callers use.
    /// </summary>
    public interface IClassTriggerManagerFactory
    {
        /// <summary>
        /// Only this overload takes no object.
        /// </summary>
        IClassTriggerManager CreateClassTriggerManager_DoNotUse(ISession session);
        IClassTriggerManager CreateClassTriggerManager(ISession session, IObject wvObject);
        IClassTriggerManager CreateClassTriggerManager(ISession session, long objectID);
    }
}
