/*
 * Describes a portfolio relation's target content both as item IDs and as work item types.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface ITargetPortfolioRelationContentInfo
    {
        IEnumerable<ItemID> ContentTypeItems { get; }
        IEnumerable<WorkItemType> ContentTypes { get; }
    }
}
