/*
 * Lets an item report which workflow scope type it has.
 */
using Meldanix.Common.Core.Workflow.Enumerations;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IWFScope
    {
        WFScopeType ScopeType { get; }
    }
}
