using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using System;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
#pragma warning disable 0618
    public partial class WFQueue : RepositoryItem<lcstate>, ILifeCycleScope, IWFScope, ILifeCycleOrQueue, IUserGroupAccess, IQueue, ISmallImage, ILargeImage, IItemDocumentation, IConfigReportItem, IItemConfigVersion, IScopedUnder
    {
        private sealed partial class aqg
        {
            /// <summary>
            /// Returns the cached answer when one exists; otherwise asks the repository once and
            /// caches the result, so later calls make no repository call.
            /// </summary>
            public async Task<bool> IsTaskItemUsedAsync()
            {
                // The null-coalescing operator only awaits the repository call when nothing is
                // cached yet.
                bool b = this.isTaskItemUsedInQueue ?? await this.mpp.mpo.IsTaskItemUsedInQueueAsync(this.action, this.mpp.cancellation);
                this.isTaskItemUsedInQueue = new bool?(b);
                return this.isTaskItemUsedInQueue==true;
            }
        }
    }
}
