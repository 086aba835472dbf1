/*
 * Checks this action's configuration and gathers issues with no asynchronous work, returning an
 * already completed task; a null argument is rejected before anything is read.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateMessageItemFromDocumentContent
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService( ConfigurationModule module ) : base( module )
		{
		}

		public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
		{
			Guard.VerifyArgumentNotNull(args, "args");
			// Issues accumulate in this result, which is returned whether or not any were added.
			var result = Create<IValidationResult>();

			Meldanix.Common.Core.Configuration.ItemID eisMsgItemTypeNum;
			// A missing key and the None value both raise the type issue. The variable is read
			// again below, so the lifecycle check depends on what it holds.
			if( !args.Configuration.TryGetValue( Common.MessageItemTypeNum, out eisMsgItemTypeNum )
				|| eisMsgItemTypeNum == Meldanix.Common.Core.Configuration.ItemID.None )
			{
				result.AddIssue( new EISMessageItemTypeNotConfiguredIssue( Common.MessageItemTypeNum ) );
			}

			Meldanix.Common.Core.Configuration.ItemID lifecycleID;
			// The lifecycle is only required once a message item type is set; a missing key and
			// ItemID.None both count as no lifecycle configured.
			if( eisMsgItemTypeNum.DatabaseID != 0
				&& ( !args.Configuration.TryGetValue( Common.LifeCycleID, out lifecycleID )
					|| lifecycleID == Meldanix.Common.Core.Configuration.ItemID.None ) )
			{
				result.AddIssue( new LifeCycleNotConfiguredIssue( Common.LifeCycleID ) );
			}

			return Task.FromResult( result );
		}
	}
}
