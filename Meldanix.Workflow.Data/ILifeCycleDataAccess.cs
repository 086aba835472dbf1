/*
 * Declares bulk reads of lifecycle definitions and their drawing data for a named data source.
 * Shapes are grouped in a dictionary keyed by a long, and graphical styles in a dictionary keyed
 * by a pair of IDType and long. Associated item types per lifecycle come back as two separate
 * read-only maps, one legacy and one Unity. GetAllLifeCyclesForSession scopes the lifecycle list
 * by an ISession instead of a data source name.
 */
using System;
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
	public interface ILifeCycleDataAccess
	{
		ICoreObjectList<ILifeCycle> GetAllLifeCycles(string dataSourceName);

		IDictionary<long, ICoreObjectList<ILifeCycleShape>> GetAllLifeCycleShapes(string dataSourceName);

		IDictionary<Tuple<IDType, long>, ICoreObjectList<IGraphicalStyle>> GetAllGraphicalStyles(string dataSourceName);

		IReadOnlyDictionary<long, LifeCycleAssociatedItemType[]> GetLegacyLifeCycleIdToAssociatedItemTypes(string dataSourceName);

		IReadOnlyDictionary<long, LifeCycleAssociatedItemType[]> GetUnityLifeCycleIdToAssociatedItemTypes(string dataSourceName);

		ICoreObjectList<ILifeCycle> GetAllLifeCyclesForSession(ISession session);
	}
}
