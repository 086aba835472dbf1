/*
 * Declares internal reads of window titles and of their links to lifecycles and to queues. Each is
 * loaded in full for a named data source as an ICoreObjectList with no filters.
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
	interface IWindowTitleDataAccess
	{
		ICoreObjectList<IWindowTitle> GetWindowTitles(string dataSourceName);

		ICoreObjectList<ILifeCycleXTitle> GetLifeCycleTitles(string dataSourceName);

		ICoreObjectList<IQueueXTitle> GetQueueTitles(string dataSourceName);
	}
}
