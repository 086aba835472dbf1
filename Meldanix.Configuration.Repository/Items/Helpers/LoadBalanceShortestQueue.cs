/*
 * Shortest-queue load balancing whose only setting, assigning work to logged-in users, reads and
 * writes the same AssignToLoggedInUsers bit of the owning queue's queuetype flags that the
 * rules-based helper uses. Setting it flips the bit, starts the queue's change handling without
 * awaiting it, and raises a property notification.
 */
using Meldanix.Common;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Workflow.DatabaseFlags;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class LoadBalanceShortestQueue : LoadBalanceBase
    {
        public LoadBalanceShortestQueue(WFQueue queue, Meldanix.Types.Element dataObject)
            : base(queue, dataObject)
        {
        }

        public bool AssignToLoggedInUsers
        {
            get
            {
                return FlagUtility.IsFlagSet(Queue.dataObject.queuetype, QueueTypeFlags.AssignToLoggedInUsers);
            }
            set
            {
                // The write happens only on a real change, so assigning the current value neither
                // touches the flags nor notifies the queue.
                if (AssignToLoggedInUsers != value)
                {
                    Queue.dataObject.queuetype = FlagUtility.SetFlag(Queue.dataObject.queuetype, QueueTypeFlags.AssignToLoggedInUsers, value);
                    AsyncUtils.RunAndDontWait(() => Queue.HandleLoadBalancingChangedAsync(CancellationToken.None));
                    OnPropertyChanged("AssignToLoggedInUsers");
                }
            }
        }

        protected internal override async Task SetFromAsync(LoadBalanceBase from, CancellationToken cancellation)
        {
            await base.SetFromAsync(from, cancellation).ConfigureAwait(false);
            // Copying goes through the setter, so a differing flag also triggers the queue's
            // change handling.
            AssignToLoggedInUsers = ((LoadBalanceShortestQueue)from).AssignToLoggedInUsers;
        }
    }
}
