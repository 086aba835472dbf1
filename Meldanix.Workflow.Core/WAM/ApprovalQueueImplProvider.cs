/*
 * Registered as a singleton factory, it builds a new ApprovalQueueImpl for each queue it is given,
 * with nothing cached, so each call yields its own lazily loaded state.
 */
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Microsoft.Extensions.DependencyInjection;

#pragma warning disable 1591

namespace Meldanix.Workflow.Core.WAM
{
	/// <summary>Approval Queue Implementation Factory used to create new Approval Queue Impls.</summary>
	[DependencyInjected(ServiceLifetime.Singleton, typeof(IApprovalQueueImplProvider))]
	class ApprovalQueueImplProvider : IApprovalQueueImplProvider
	{
		public IApprovalQueueImpl CreateApprovalQueueImpl(IQueue queue)
		{
			Guard.DoNotVerify(queue);
			return new ApprovalQueueImpl(queue);
		}
	}
}
