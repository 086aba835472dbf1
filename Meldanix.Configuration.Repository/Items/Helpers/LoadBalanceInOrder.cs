/*
 * Adds the in-order option of assigning only to logged-in users. It is stored as a bit in the
 * queue's queuetype flags, not in the load-balancing element. Copying from another instance runs
 * the base copy first and then copies this flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class LoadBalanceInOrder
        : LoadBalanceBase
    {
        public LoadBalanceInOrder(WFQueue queue, Meldanix.Types.Element dataObject)
            : base(queue, dataObject)
        {

        }

        #region properties
        public bool AssignToLoggedInUsers
        {
            get
            {
                return FlagUtility.IsFlagSet<QueueTypeFlags>(Queue.dataObject.queuetype, QueueTypeFlags.AssignToLoggedInOnly);
            }
            set
            {
                if (this.AssignToLoggedInUsers != value)
                {
                    // Only the AssignToLoggedInOnly bit is set or cleared; the other queuetype
                    // bits are left as they are.
                    this.Queue.dataObject.queuetype = FlagUtility.SetFlag<QueueTypeFlags>(Queue.dataObject.queuetype, QueueTypeFlags.AssignToLoggedInOnly, value);
                    // The queue notification starts without waiting, before PropertyChanged is
                    // raised.
                    AsyncUtils.RunAndDontWait(() => this.Queue.HandleLoadBalancingChangedAsync(CancellationToken.None));
                    OnPropertyChanged("AssignToLoggedInUsers");
                }
            }
        }

        #endregion

        protected internal override async Task SetFromAsync(LoadBalanceBase from, CancellationToken cancellation)
        {
            await base.SetFromAsync(from, cancellation).ConfigureAwait(false);
            // The cast requires `from` to be a LoadBalanceInOrder. Going through the setter means
            // the events and queue notification fire only if the value actually changes.
            this.AssignToLoggedInUsers = ((LoadBalanceInOrder)from).AssignToLoggedInUsers;
        }
    }
}
