/*
 * Internal contract of a work item query, adding sorting, cloning and SQL generation to the public
 * query interface. A query can run in one step through Execute. It can also first compile its SQL
 * with GenerateSQL and then run that CompiledOperation through the other Execute overload.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Core;
using Meldanix.Unity;
using Meldanix.Entity;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Configuration;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Core.Security;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Workflow.Core.WorkItemQuery.Query
{
    /// <summary>
    /// Provides the internal members of a work item query.
    /// </summary>
    public interface IWorkItemQueryImpl : ISortableQuery, ICloneable, IWorkItemQuery
    {
        WorkflowTablesQueryWrapper WorkflowTablesQueryWrapper { get; }

        IWorkItemResultsImpl Execute();

        /// <summary>
        /// Takes the caller's StringBuilder for the query text and returns a list of ParameterInfo.
        /// </summary>
        List<ParameterInfo> GenerateQuery(StringBuilder querybuilder);

        CompiledOperation GenerateSQL(bool count);

        IWorkItemResultsImpl Execute(CompiledOperation cop);

        bool IsPartOfCompoundQuery { get; set; }
    }
}
