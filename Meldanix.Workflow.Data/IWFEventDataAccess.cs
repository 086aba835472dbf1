/*
 * Declares a read of every link between a work item type and a workflow event for a named data
 * source. The result is a plain sequence rather than a keyed collection, so lookups by type need
 * their own grouping.
 */
using System.Collections.Generic;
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
	public interface IWFEventDataAccess
	{
		IEnumerable<IWorkItemTypexWorkflowEvent> GetAllWorkItemTypexWFEvents(string dataSourceName);
	}
}
