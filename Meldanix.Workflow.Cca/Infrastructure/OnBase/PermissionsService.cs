/*
 * Adapts the workflow permission service to this module's interface by binding the session given
 * at construction. Callers can then ask about workflow or life cycle configuration rights without
 * passing a session.
 */
using Meldanix.Core;
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Workflow.Services;

namespace Meldanix.Workflow.Cca.Infrastructure.OnBase
{
    internal class PermissionsService : IPermissionsService
    {
        private readonly Session _session;
        private readonly IPermissionService _permissions;

        public PermissionsService(Session session, IPermissionService permissions)
        {
            this._session = session;
            this._permissions = permissions;
        }

        public bool CanConfigureWorkflow()
        {
            return this._permissions.CanConfigureWorkflow(this._session);
        }

        /// <summary>
        /// The life cycle ID is passed on unchecked.
        /// </summary>
        public bool CanUserConfigureLifeCycle(long lifeCycleId)
        {
            return this._permissions.CanConfigureLifeCycle(this._session, lifeCycleId);
        }
    }
}
