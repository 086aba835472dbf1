/*
 * Priority-based load balancing for a workflow queue. For each institution it keeps a list of
 * rules in the institution's "Info" element list, and each rule pairs a member, an operator and a
 * numeric priority. Unlike the keyword variant, no lookup is involved, so reading is synchronous
 * and every stored entry comes back. Member removal and copying both read the list, edit it and
 * write it back, and every write ends by handing the change to the queue.
 */
using Meldanix.Types;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class LoadBalancePriority : LoadBalanceBase
    {
        public LoadBalancePriority(WFQueue queue, Element dataObject)
            : base(queue, dataObject)
        {
        }

        public IEnumerable<LBInfo> GetLoadBalanceInfo(ItemID institutionID)
        {
            // A missing "Info" entry yields an empty list. Because Convert.ToInt64 on a null
            // property gives 0, an absent Operator or Priority reads as 0.
            var institution = GetInstitutionElement(institutionID);
            var list = new List<LBInfo>();
            var infoList = (ElementList)institution["Info"];
            if (infoList != null)
            {
                foreach (Element info in infoList)
                {
                    var lbInfo = new LBInfo();
                    lbInfo.MemberID = Utility.GetPropertyAsItemID(Queue.LoadBalanceMemberRepositoryItemType, info, "MemberID");
                    lbInfo.Operator = (OperatorType)System.Convert.ToInt64(info["Operator"]);
                    lbInfo.Priority = System.Convert.ToInt64(info["Priority"]);
                    list.Add(lbInfo);
                }
            }
            return list;
        }

        public Task SetLoadBalanceInfoAsync(ItemID institutionID, IEnumerable<LBInfo> list, CancellationToken cancellation)
        {
            var element = GetInstitutionElement(institutionID);
            // The new list replaces the old one wholesale, so any rule not passed in is lost.
            var infoList = new ElementList("Info");
            foreach (LBInfo info in list)
            {
                var infoElement = new Element();
                infoElement["MemberID"] = Utility.GetItemIDAsPropertyValue(info.MemberID);
                infoElement["Operator"] = (long)info.Operator;
                infoElement["Priority"] = info.Priority;
                infoList.Add(infoElement);
            }
            element["Info"] = infoList;
            return Queue.HandleLoadBalancingChangedAsync(cancellation);
        }

        public override async Task RemoveLoadBalanceMembersAsync(RepositoryItem[] memberList, bool raisePropChangeEvents, CancellationToken cancellation)
        {
            await base.RemoveLoadBalanceMembersAsync(memberList, raisePropChangeEvents, cancellation).ConfigureAwait(false);
            // For each configured institution, rules whose MemberID equals any removed item's ID
            // are dropped. The remaining rules are rewritten even when none matched.
            foreach (ItemID item in GetConfiguredLBInstitutions())
            {
                List<LBInfo> removeInfoList = new List<LBInfo>();
                List<LBInfo> infoList = GetLoadBalanceInfo(item).ToList();
                foreach (LBInfo info in infoList)
                {
                    if (memberList.Select(o => o.ID).Contains(info.MemberID))
                    {
                        removeInfoList.Add(info);
                    }
                }

                if (removeInfoList.Any())
                {
                    foreach (LBInfo removeInfo in removeInfoList)
                    {
                        infoList.Remove(removeInfo);
                    }
                }
                await SetLoadBalanceInfoAsync(item, infoList, cancellation).ConfigureAwait(false);
            }
        }

        protected internal override async Task SetFromAsync(LoadBalanceBase from, CancellationToken cancellation)
        {
            await base.SetFromAsync(from, cancellation).ConfigureAwait(false);
            foreach (ItemID queueInstitutionItemID in GetConfiguredLBInstitutions())
            {
                // Rules are read from the source under this instance's institution IDs. The cast
                // throws InvalidCastException if the source is another subclass.
                await SetLoadBalanceInfoAsync(queueInstitutionItemID, ((LoadBalancePriority)from).GetLoadBalanceInfo(queueInstitutionItemID), cancellation);
            }
        }

        /// <summary>
        /// Plain carrier for one priority rule.
        /// </summary>
        public class LBInfo
        {
            public ItemID MemberID { get; set; }
            public OperatorType Operator { get; set; }
            public long Priority { get; set; }
        }
    }
}
