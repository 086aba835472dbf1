/*
 * Factory contract that builds a WVComponentBase asynchronously from a repository, a parent
 * component, a primary component ID and a component GUID.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items.WorkView.Components;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IComponentCreator
    {
        Task<WVComponentBase> CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default);
    }
}
