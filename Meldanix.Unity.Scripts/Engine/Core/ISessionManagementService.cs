/*
 * Lets a caller ask a service to release what it holds for a session.
 */
using Meldanix.Core;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    internal interface ISessionManagementService
    {
        void CleanupSession(Session session);
    }
}
