/*
 * Only validates its arguments and then throws NotSupportedException, so any workflow that reaches
 * this task fails at that point.
 */
using System;

using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DisplayMedicalRecordChartPop;

namespace Meldanix.Workflow.Core.Tasks.Actions.DisplayMedicalRecordChartPop
{
	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		public override ExecutionResult Execute(
				Meldanix.ISession session,
				IWorkItem item,
				IQueue queue,
				TaskConfiguration configuration,
				ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// The argument checks run first, so a null argument fails in the guard before this
			// exception is reached.
			throw new NotSupportedException("Display Medical Record Chart Pop execution is no longer supported");
		}
	}
}
