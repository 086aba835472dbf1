/*
 * Builds a new LifeCycleGraphicalLayout from a session and a life cycle on each call; the provider
 * keeps no state and does no caching.
 */
using Meldanix.Workflow.Providers;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
    [DependencyInjected(ServiceLifetime.Scoped, typeof(ILifeCycleGraphicalLayoutProvider))]
    internal class LifeCycleGraphicalLayoutProvider : ILifeCycleGraphicalLayoutProvider
    {
        public ILifeCycleGraphicalLayout GetGraphicalLayout(Meldanix.ISession session, ILifeCycle lifeCycle)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));

            return new LifeCycleGraphicalLayout(session, lifeCycle);
        }
    }
}
