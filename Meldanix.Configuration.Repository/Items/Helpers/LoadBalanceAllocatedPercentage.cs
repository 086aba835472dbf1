/*
 * Keeps a list of member and percentage pairs for each institution inside the shared
 * load-balancing data element, on top of the member handling inherited from LoadBalanceBase.
 * GetLoadBalanceInfo reads an institution's "Info" list into LBInfo objects.
 * SetLoadBalanceInfoAsync replaces that list as a whole and then notifies the queue. Removing
 * members first runs the base removal and then rewrites each configured institution's list without
 * the removed members. Copying from another instance runs the base copy first and then copies the
 * percentages for each institution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class LoadBalanceAllocatedPercentage
        : LoadBalanceBase
    {
        public LoadBalanceAllocatedPercentage(WFQueue queue, Meldanix.Types.Element dataObject)
            : base(queue, dataObject)
        {
        }

        public class LBInfo
        {
            public ItemID MemberID { get; set; }
            public long Percentage { get; set; }
        }
        public IEnumerable<LBInfo> GetLoadBalanceInfo(ItemID institutionID)
        {
            // GetInstitutionElement adds an institution entry when none exists, so reading the
            // percentages for an unknown institution also adds an empty entry for it.
            Meldanix.Types.Element institutionElement = this.GetInstitutionElement(institutionID);

            List<LBInfo> list = new List<LBInfo>();
            // A missing "Info" list gives an empty result rather than an error.
            Meldanix.Types.ElementList lbList = (Meldanix.Types.ElementList)institutionElement["Info"];
            if (lbList != null)
            {
                foreach (Meldanix.Types.Element e in lbList)
                {
                    LBInfo lbInfo = new LBInfo();
                    lbInfo.MemberID = Utility.GetPropertyAsItemID(Queue.LoadBalanceMemberRepositoryItemType, e, "MemberID");
                    // A null "Percent" value converts to 0.
                    lbInfo.Percentage = Convert.ToInt64(e["Percent"]);
                    list.Add(lbInfo);
                }
            }

            return list;
        }

        public Task SetLoadBalanceInfoAsync(ItemID institutionID, IEnumerable<LBInfo> list, CancellationToken cancellation)
        {
            Meldanix.Types.Element institutionElement = this.GetInstitutionElement(institutionID);

            // A new list is built and assigned, so the given sequence fully replaces the old
            // entries, and an empty sequence clears them.
            Meldanix.Types.ElementList lbList = new Meldanix.Types.ElementList("Info");
            foreach (LBInfo info in list)
            {
                Meldanix.Types.Element e = new Meldanix.Types.Element();
                e["MemberID"] = Utility.GetItemIDAsPropertyValue(info.MemberID);
                e["Percent"] = info.Percentage;
                lbList.Add(e);
            }

            institutionElement["Info"] = lbList;
            return this.Queue.HandleLoadBalancingChangedAsync(cancellation);
        }

        public override async Task RemoveLoadBalanceMembersAsync(RepositoryItem[] memberList, bool raisePropChangeEvents, CancellationToken cancellation)
        {
            await base.RemoveLoadBalanceMembersAsync(memberList, raisePropChangeEvents, cancellation).ConfigureAwait(false);

            foreach (ItemID item in GetConfiguredLBInstitutions())
            {
                List<LBInfo> toDelete = new List<LBInfo>();
                List<LBInfo> lbInfoList = GetLoadBalanceInfo(item).ToList();
                foreach (LBInfo info in lbInfoList)
                {
                    // Entries are matched against the removed items by ItemID equality, not by
                    // database ID alone.
                    if (memberList.Select(o => o.ID).Contains(info.MemberID))
                    {
                        toDelete.Add(info);
                    }
                }

                if (toDelete.Any())
                {
                    foreach (LBInfo info in toDelete)
                    {
                        lbInfoList.Remove(info);
                    }
                }

                // The list is written back, and the queue notified, for every configured
                // institution, even when nothing was deleted from it.
                await this.SetLoadBalanceInfoAsync(item, lbInfoList, cancellation);
            }
        }

        protected internal override async Task SetFromAsync(LoadBalanceBase from, CancellationToken cancellation)
        {
            await base.SetFromAsync(from, cancellation).ConfigureAwait(false);

            // The cast requires `from` to be a LoadBalanceAllocatedPercentage. The base copy has
            // already created entries here for each of the source's institutions, so those
            // institutions are included in this loop.
            foreach (ItemID item in GetConfiguredLBInstitutions())
            {
                // set allocated percentage
                await SetLoadBalanceInfoAsync(item, ((LoadBalanceAllocatedPercentage)from).GetLoadBalanceInfo(item), cancellation).ConfigureAwait(false);
            }
        }
    }
}
