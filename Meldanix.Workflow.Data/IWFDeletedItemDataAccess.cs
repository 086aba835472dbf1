/*
 * Declares an internal read of the deleted-item records of one WFDeletedItemType for a named data
 * source, returned as an ICoreObjectList; the type argument is the only filter.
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
	interface IWFDeletedItemDataAccess
	{
		ICoreObjectList<IWFDeletedItem> GetAllDeletedItemsOfType(string dataSourceName, WFDeletedItemType type);
	}
}
