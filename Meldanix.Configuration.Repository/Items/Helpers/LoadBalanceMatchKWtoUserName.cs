/*
 * Load balancing that matches a keyword against the user name; the only setting it holds is the
 * keyword type ID, stored in this helper's data element.
 */
using Meldanix.Types;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class LoadBalanceMatchKWtoUserName : LoadBalanceBase
    {
        public LoadBalanceMatchKWtoUserName(WFQueue queue, Element dataObject) : base(queue, dataObject)
        {
        }

        public ItemID KeywordTypeID
        {
            get { return Utility.GetPropertyAsItemID(RepositoryItemType.KeywordType, _dataObject, "KeywordTypeID"); }
            set
            {
                // The write happens only when the ID actually changes. The queue's change handling
                // is then started without being awaited, and the notification is raised straight
                // after.
                if (KeywordTypeID != value)
                {
                    _dataObject["KeywordTypeID"] = Utility.GetItemIDAsPropertyValue(value);
                    AsyncUtils.RunAndDontWait(() => Queue.HandleLoadBalancingChangedAsync(CancellationToken.None));
                    OnPropertyChanged("KeywordTypeID");
                }
            }
        }

        protected internal override async Task SetFromAsync(LoadBalanceBase from, CancellationToken cancellation)
        {
            await base.SetFromAsync(from, cancellation).ConfigureAwait(false);
            // Copying goes through the setter, so a differing ID also triggers the queue's change
            // handling and a property notification.
            KeywordTypeID = ((LoadBalanceMatchKWtoUserName)from).KeywordTypeID;
        }
    }
}
