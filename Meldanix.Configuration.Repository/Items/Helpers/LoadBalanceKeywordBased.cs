/*
 * Keyword-based load balancing for a workflow queue. For each institution it keeps a list of rules
 * in the institution's "Info" element list, and each rule pairs a keyword type, a member, an
 * operator and a value. Reading a rule turns its stored value into normalized form through the
 * keyword type, and writing turns it back into localized form. Date and numeric values pass
 * through unchanged both ways, and a rule whose keyword type can't be resolved is dropped.
 * Removing members and copying from another instance both read the list, edit it and write it
 * back, and every write ends by handing the change to the queue.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Types;
using Meldanix.Workflow;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class LoadBalanceKeywordBased : LoadBalanceBase
    {
        public LoadBalanceKeywordBased(WFQueue queue, Element dataObject)
            : base(queue, dataObject)
        {
        }

        /// <summary>
        /// Blocking wrapper that runs GetLoadBalanceInfoAsync to completion through AsyncUtils,
        /// with no way to cancel it.
        /// </summary>
        public IEnumerable<LBInfo> GetLoadBalanceInfo(ItemID institutionID)
        {
            return AsyncUtils.RunSynchronously(() => GetLoadBalanceInfoAsync(institutionID, CancellationToken.None));
        }

        public async Task<IEnumerable<LBInfo>> GetLoadBalanceInfoAsync(ItemID institutionID, CancellationToken cancellation)
        {
            var institution = GetInstitutionElement(institutionID);

            var list = new List<LBInfo>();
            // A missing "Info" entry casts to null, and the method then returns an empty list
            // rather than throwing.
            var infoList = (ElementList)institution["Info"];
            if (infoList != null)
            {
                foreach (Element info in infoList)
                {
                    var lbInfo = new LBInfo();
                    lbInfo.KeywordTypeID = Utility.GetPropertyAsItemID(RepositoryItemType.KeywordType, info, "KeywordTypeID");
                    lbInfo.MemberID = Utility.GetPropertyAsItemID(Queue.LoadBalanceMemberRepositoryItemType, info, "MemberID");
                    lbInfo.Operator = (OperatorType)System.Convert.ToInt64(info["Operator"]);
                    var value = System.Convert.ToString(info["Value"]);
                    // The keyword type is looked up again for every entry. When it resolves to
                    // null the rule is skipped entirely, so the next write-back will not store it.
                    KeywordType keywordType = await KeywordType.FromIDAsync(Queue.Repository, lbInfo.KeywordTypeID, cancellation);
                    if (keywordType != null)
                    {
                        if (keywordType.DataType == KeywordDataType.Date || keywordType.DataType == KeywordDataType.Numeric)
                        {
                            lbInfo.NormalizedValue = value;
                        }
                        else
                        {
                            string temp;
                            // If normalization fails, NormalizedValue stays null, but the rule is
                            // still added below.
                            if (keywordType.TryGetNormalizedString(null, value, out temp))
                            {
                                lbInfo.NormalizedValue = temp;
                            }
                        }
                        list.Add(lbInfo);
                    }
                }
            }
            return list;
        }

        public Task SetLoadBalanceInfoAsync(ItemID institutionID, IEnumerable<LBInfo> list, CancellationToken cancellation)
        {
            var institution = GetInstitutionElement(institutionID);
            // The new list replaces the old "Info" list wholesale, so any rule not passed in is
            // gone after this call.
            var infoList = new ElementList("Info");
            foreach (LBInfo info in list)
            {
                var infoElement = new Element();
                infoElement["KeywordTypeID"] = Utility.GetItemIDAsPropertyValue(info.KeywordTypeID);
                infoElement["MemberID"] = Utility.GetItemIDAsPropertyValue(info.MemberID);
                infoElement["Operator"] = (long)info.Operator;

                // The keyword type is resolved synchronously here. A null result means the rule is
                // not written at all.
                var keywordType = KeywordType.FromID(Queue.Repository, info.KeywordTypeID);
                if (keywordType != null)
                {
                    if (keywordType.DataType == KeywordDataType.Date || keywordType.DataType == KeywordDataType.Numeric)
                    {
                        infoElement["Value"] = info.NormalizedValue;
                    }
                    else
                    {
                        // If localization fails, the element gets no "Value" entry, but the rule
                        // is still added with its keyword type, member and operator.
                        if (keywordType.TryGetLocalizedString(null, info.NormalizedValue, out string temp))
                        {
                            infoElement["Value"] = temp;
                        }
                    }

                    infoList.Add(infoElement);
                }
            }
            institution["Info"] = infoList;
            // The "Info" list is assigned before the queue is told about the change, so its
            // handler sees the new rules. The queue's task is returned unawaited.
            return Queue.HandleLoadBalancingChangedAsync(cancellation);
        }

        public override async Task RemoveLoadBalanceMembersAsync(RepositoryItem[] memberList, bool raisePropChangeEvents, CancellationToken cancellation)
        {
            await base.RemoveLoadBalanceMembersAsync(memberList, raisePropChangeEvents, cancellation).ConfigureAwait(false);
            // For each configured institution, this drops the rules whose MemberID equals the ID
            // of any removed item. The write-back runs even when nothing matched, so every
            // institution's rules are re-normalized, re-localized and stripped of unresolvable
            // keyword types.
            foreach (ItemID item in GetConfiguredLBInstitutions())
            {
                List<LBInfo> removeInfoList = new List<LBInfo>();
                List<LBInfo> infoList = (await GetLoadBalanceInfoAsync(item, cancellation)).ToList();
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
                ItemID institutionID = queueInstitutionItemID;
                // Iterates this instance's institutions and reads the source's rules under the
                // same institution ID. The cast throws InvalidCastException if the source is a
                // different load-balancing subclass.
                IEnumerable<LBInfo> lists = await ((LoadBalanceKeywordBased)from).GetLoadBalanceInfoAsync(queueInstitutionItemID, cancellation);
                await SetLoadBalanceInfoAsync(institutionID, lists, cancellation).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Plain carrier for one rule. NormalizedValue holds the normalized keyword form, or the
        /// raw stored text for date and numeric keyword types.
        /// </summary>
        public class LBInfo
        {
            public ItemID KeywordTypeID { get; set; }
            public ItemID MemberID { get; set; }
            public OperatorType Operator { get; set; }
            public string NormalizedValue { get; set; }
        }
    }
}
