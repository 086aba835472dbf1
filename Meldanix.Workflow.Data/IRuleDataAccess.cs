/*
 * Declares an internal read of all rule data for a named data source, returned as a read-only
 * dictionary from a long key to a ruletable object. The returned type gives callers no way to add
 * or replace entries.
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
	interface IRuleDataAccess
	{
		IReadOnlyDictionary<long, ruletable> GetAllRuleDataObjects(string dataSourceName);
	}
}
