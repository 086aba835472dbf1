/*
 * Declares a single read that loads every repository property for a named data source as an
 * ICoreObjectList. It has no filtering parameters, so any narrowing has to happen on the returned
 * list.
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
	public interface IRepositoryPropertyDataAccess
	{
		ICoreObjectList<IRepositoryProperty> GetAllRepositoryProperties(string dataSourceName);
	}
}
