/*
 * Declares deletion of the persistent property bag contents stored for a work item. One method
 * clears them for a single lifecycle ID and IWorkItem. The other clears them across every
 * lifecycle by content ID, class ID and WorkItemType, passed together with a requiresClassID flag.
 */
using System.Collections.Immutable;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Scheduler;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WFLogs;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Internal;

#nullable enable

namespace Meldanix.Workflow.Data
{
	public interface IWorkItemPersistentPropertyBagDataAccess
	{
		void DeleteWorkItemPropertyBagContents(string dataSourceName, long lifeCycleID, IWorkItem workItem);

		void DeleteWorkItemPropertyBagContentsForAllLifeCycles(string dataSourceName, long contentID, long classID, WorkItemType contentType, bool requiresClassID);
	}
}
