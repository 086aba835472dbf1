/*
 * Declares reads of portfolio types, relations and relation mappings from a named data source.
 * Types and relations come back as ICoreObjectList, while mappings come back as plain sequences.
 * Relations and mappings can be read in full or narrowed by their parent ID: relations by
 * portfolio type ID and mappings by relation ID.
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
	public interface IPortfolioDataAccess
	{
		ICoreObjectList<IPortfolioType> GetAllPortfolioTypes(string dataSourceName);

		ICoreObjectList<IPortfolioRelation> GetAllPortfolioRelations(string dataSourceName);

		ICoreObjectList<IPortfolioRelation> GetRelationsForPortfolioType(string dataSourceName, long portfoliotypeid);

		IEnumerable<IPortfolioRelationMapping> GetAllPortfolioRelationMappings(string dataSourceName);

		IEnumerable<IPortfolioRelationMapping> GetMappingsForPortfolioRelation(string dataSourceName, long relationid);
	}
}
