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
            /// <summary>The action whose use in the queue is asked about.</summary>
            public ITaskItem action;

            /// <summary>The cached answer; null until the repository has been asked.</summary>
            public bool? isTaskItemUsedInQueue;

            /// <summary>The queue that answers and the cancellation of the walk.</summary>
            public aqgScope mpp;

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

        /// <summary>
        /// The queue and cancellation that an <see cref="aqg"/> asks with.
        /// </summary>
        private sealed class aqgScope
        {
            public WFQueue mpo;
            public System.Threading.CancellationToken cancellation;
        }
    }
}
