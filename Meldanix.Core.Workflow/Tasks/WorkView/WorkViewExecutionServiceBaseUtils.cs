/*
 * Finds the WorkView object for a work item. It reuses an object already attached to an
 * IWorkViewWorkItem, and otherwise loads the object through the object provider and stores it back
 * on the item for later calls. Any other kind of work item yields null with no lookup. A zero ID
 * with a composite key loads by key and copies the loaded ID onto the item; otherwise the object
 * is loaded by ID with complete flags. Each load is written to the workflow trace, and also to the
 * session diagnostics log when that is enabled.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.PropertyBags;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using IWorkItem = Meldanix.Workflow.IWorkItem;
using SessionLoggingLevel = Meldanix.WorkView.Fake.SessionLoggingLevel;

namespace Meldanix.Core.Workflow.Tasks.WorkView
{

	static class WorkViewExecutionServiceBaseUtils
	{
		public static IObject GetWorkviewObject(Session session, IObjectProvider objectProvider, IWorkItem content)
		{
			IObject target = null;
			var item = content as IWorkViewWorkItem;
			if ( item is object )
			{
				target = item.Object;
			}
			// When the item is not an IWorkViewWorkItem, item is null and no lookup is made.
			if ( target is null && item is object )
			{
				if ( SessionDiagnosticsHelper.ShouldCheckForLogging )
				{
					var loggingHelper = new SessionDiagnosticsHelper( session, SessionLoggingType.WorkflowDebug );
					loggingHelper.WriteToLog( SessionLoggingLevel.Verbose, () => string.Format( "Quering for WorkItem object:  Class={0}, ObjectID={1}", item.ClassID, item.ID ) );
				}
				WorkflowTrace.GetWorkflowTrace( session ).Write( WorkflowTraceLevel.Detailed, 1, "Quering for WorkItem object:  Class={0}, ObjectID={1}", new object[] { item.ClassID, item.ID } );
				// A zero ID with a composite key selects the key lookup, and the loaded object's
				// ID is then written to item.ID so the item carries a real ID afterwards.
				if ( item.ID == 0L && item.CompositeKey.IsNotNullOrEmpty() )
				{
					target = objectProvider.GetObject( session, item.ClassID, item.CompositeKey );
					item.ID = target.ID;
				}
				else
				{
					target = objectProvider.GetObject( session, item.ClassID, item.ID, GetObjectFlags.Complete );
				}
				if ( item is object )
				{
					// Storing the object on the item lets the next call return it at the first
					// step without another query.
					item.Object = target;
				}
			}

			return target;
		}
	}
}
