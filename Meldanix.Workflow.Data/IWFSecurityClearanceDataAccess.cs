/*
 * Declares a bool check of whether an item is in a given queue. The class ID is nullable and is
 * passed together with the uniqueWorkItemIDRequiresClassID flag, and queueisunitylifecycle states
 * which kind of queue is given.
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
	public interface IWFSecurityClearanceDataAccess
	{
		bool IsContentInQueue(string dataSourceName, WorkItemType contenttype, long itemid, long? classid,
			bool uniqueWorkItemIDRequiresClassID, long queueid, bool queueisunitylifecycle);
	}
}
