/*
 * Returns True when the base class's ObjectIsNew reports the work item's WorkView object as new,
 * and False otherwise. The constructor only checks its providers for null and passes them to the
 * base class. The status is set to Successful before the check. Any exception from the check goes
 * to HandleExecutionException, and its result is returned.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Providers;
using IWorkItem = Meldanix.Workflow.IWorkItem;

using Meldanix.Workflow.Shared;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Rules.ObjectIsNew
{
	using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.ObjectIsNew;
	/// <summary>
	/// Determine if a WorkView object is new or not.
	/// </summary>
	class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
	{
		/// <summary>
		/// Holds no providers of its own; everything it needs comes through the base class.
		/// </summary>
		[Activated]
		public Execution( ITaskExecutionUtils taskExecutionUtils, IObjectProvider objectProvider, IAttributeProvider attributeProvider )
			: base( taskExecutionUtils, objectProvider, attributeProvider )
		{
			taskExecutionUtils.VerifyArgumentNotNull( nameof( taskExecutionUtils ) );
			objectProvider.VerifyArgumentNotNull( nameof( objectProvider ) );
			attributeProvider.VerifyArgumentNotNull( nameof( attributeProvider ) );
		}

		public override ExecutionResult Execute( ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args )
		{
			sessionIn.VerifyArgumentNotNull( nameof( sessionIn ) );
			itemIn.VerifyArgumentNotNull( nameof( itemIn ) );
			configuration.VerifyArgumentNotNull( nameof( configuration ) );
			args.VerifyArgumentNotNull( nameof( args ) );

			var session = (Session)sessionIn;
			var loggingHelper = GetLoggingHelper( session, "ObjectIsNew" );

			try
			{
				args.LastExecutionStatus = LastExecutionStatus.Successful;
				return ObjectIsNew( session, itemIn ) ? ExecutionResult.True : ExecutionResult.False;
			}
			catch ( Exception ex )
			{
				return HandleExecutionException( "ObjectIsNew execution failed", queue, args, ex, loggingHelper );
			}
		}
	}
}
