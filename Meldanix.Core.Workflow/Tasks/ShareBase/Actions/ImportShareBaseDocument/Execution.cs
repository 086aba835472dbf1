/*
 * Import task whose constructor only checks that both services are non-null; Execute throws
 * NotSupportedException on every call, so any workflow step of this type ends in that exception.
 */
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.ImportShareBaseDocument;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Common;

namespace Meldanix.Core.Workflow.Tasks.ShareBase.Actions.ImportShareBaseDocument
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.ImportShareBaseDocument.Configuration;

	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
		}

		public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			// None of the arguments are examined, so the exception is raised even for null inputs.
			throw new NotSupportedException();
		}
	}
}
