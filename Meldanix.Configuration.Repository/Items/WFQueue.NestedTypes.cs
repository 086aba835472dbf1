/*
 * Gives the WFQueue repository item its nested helper types. BindingEventArgs holds one ready-made
 * PropertyChangedEventArgs per bindable queue property, for change notifications.
 * CachedPrevLoadBalancedMembersInfo is a private cache of load-balancing members that can drop any
 * member that no longer has access to a given queue, checked through that queue's user groups.
 * CoverageInfo is a read-only carrier for a queue's coverage settings, and EventTypes holds the
 * integer identifiers of the queue's repository item events. These types share no state with each
 * other; each is filled in by the enclosing WFQueue or its callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using Meldanix.Types;

using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Common.Core.Configuration; using RepositoryItemType = Meldanix.Common.Core.Repository.RepositoryItemType;

using Meldanix.Logging;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items
{
    using IQueue = Meldanix.Common.Core.Repository.Items.IQueue;
    /// <summary> Represents a repository queue item. </summary>
    public partial class WFQueue : RepositoryItem<lcstate>, ILifeCycleScope, IWFScope, ILifeCycleOrQueue, IUserGroupAccess, IQueue, ISmallImage, ILargeImage, IItemDocumentation, IConfigReportItem, IItemConfigVersion
    {
        /// <summary> A class that represents the binding event args for this type of item. </summary>
        public new partial class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Each field is static readonly, so its args object is built once, when the nested
            /// class is first initialized, from a lambda that selects the WFQueue property. The
            /// second type argument must match that property's declared type, here string, or the
            /// expression does not compile.
            /// </summary>
            public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WFQueue, string>(o => o.Description);
            public static readonly PropertyChangedEventArgs HelpText = PropertyHelper.CreateEventArg<WFQueue, string>(o => o.HelpText);
            public static readonly PropertyChangedEventArgs IsDoubleClickExecution = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsDoubleClickExecution);
            public static readonly PropertyChangedEventArgs IsExclusiveView = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsExclusiveView);
            public static readonly PropertyChangedEventArgs IsAutoFeed = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsAutoFeed);
            public static readonly PropertyChangedEventArgs IsAutoOwnership = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsAutoOwnership);
            public static readonly PropertyChangedEventArgs IsAutoOwnershipEnabled = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsAutoOwnershipEnabled);
            public static readonly PropertyChangedEventArgs IsTakeReleaseOwnershipAllowed = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsTakeReleaseOwnershipAllowed);
            public static readonly PropertyChangedEventArgs IsAutoSelectNextDocument = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsAutoSelectNextDocument);
            public static readonly PropertyChangedEventArgs AvailableInCombinedView = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.AvailableInCombinedView);
            /// <summary>
            /// The field's spelling differs from the property it selects,
            /// ExecFilterRuleAgainstRelatedItemSelection. Code that reaches this field by name must
            /// use the field's own spelling, while the args are built from the lambda.
            /// </summary>
            public static readonly PropertyChangedEventArgs ExcuteFilterRuleAgainstRelatedItemSelection = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.ExecFilterRuleAgainstRelatedItemSelection);
            public static readonly PropertyChangedEventArgs RespectSecurityKeywords = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.RespectSecurityKeywords);
            public static readonly PropertyChangedEventArgs IsMRMQueue = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsMRMQueue);
            /// <summary>
            /// Here the type argument is the enum MRMQueueType and not bool. The property and its
            /// type share a name, which the lambda resolves as the property.
            /// </summary>
            public static readonly PropertyChangedEventArgs MRMQueueType = PropertyHelper.CreateEventArg<WFQueue, MRMQueueType>(o => o.MRMQueueType);
            public static readonly PropertyChangedEventArgs MRMCodingCompletionQueue = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.MRMCodingCompletionQueue);
            public static readonly PropertyChangedEventArgs HideCount = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.HideCount);
            public static readonly PropertyChangedEventArgs DisableLogging = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.DisableLogging);
            public static readonly PropertyChangedEventArgs EnableLBLogging = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.EnableLBLogging);
            public static readonly PropertyChangedEventArgs IsInstitutional = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsInstitutional);
            public static readonly PropertyChangedEventArgs Hidden = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.Hidden);
            public static readonly PropertyChangedEventArgs OverridePrimaryModificationRights = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.OverridePrimaryModificationRights);
            public static readonly PropertyChangedEventArgs OverrideRelatedModificationRights = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.OverrideRelatedModificationRights);
            public static readonly PropertyChangedEventArgs ShowDisabled = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.ShowDisabled);
            public static readonly PropertyChangedEventArgs UseAssignedInboxFilters = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.UseAssignedInboxFilters);
            public static readonly PropertyChangedEventArgs DisplayHTMLInboxFilter = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.DisplayHTMLInboxFilter);
            public static readonly PropertyChangedEventArgs DisplayFilteredCount = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.DisplayFilteredCount);
            /// <summary>
            /// ID-valued properties use ItemID as the type argument, so the expression matches the
            /// property's declared type.
            /// </summary>
            public static readonly PropertyChangedEventArgs DefaultFilterID = PropertyHelper.CreateEventArg<WFQueue, ItemID>(o => o.DefaultFilterID);
            /// <summary>
            /// InboxFilters is selected as IEnumerable&lt;RepositoryItem&gt;. A change to the
            /// property's collection type must be mirrored in this type argument.
            /// </summary>
            public static readonly PropertyChangedEventArgs InboxFilters = PropertyHelper.CreateEventArg<WFQueue, IEnumerable<RepositoryItem>>(o => o.InboxFilters);
            public static readonly PropertyChangedEventArgs WorkFolderID = PropertyHelper.CreateEventArg<WFQueue, ItemID>(o => o.WorkFolderID);
            public static readonly PropertyChangedEventArgs DefaultTemplateID = PropertyHelper.CreateEventArg<WFQueue, ItemID>(o => o.DefaultTemplateID);
            /// <summary>
            /// Rates, watermarks, ages, sums and image IDs are declared as long. Each type argument
            /// follows its property's declared type.
            /// </summary>
            public static readonly PropertyChangedEventArgs InboxRefreshRate = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.InboxRefreshRate);
            public static readonly PropertyChangedEventArgs SortBy = PropertyHelper.CreateEventArg<WFQueue, QueueSortBy>(o => o.SortBy);
            public static readonly PropertyChangedEventArgs SortDescending = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.SortDescending);
            public static readonly PropertyChangedEventArgs LoadBalanceType = PropertyHelper.CreateEventArg<WFQueue, LoadBalanceType>(o => o.LoadBalanceType);
            public static readonly PropertyChangedEventArgs LoadBalanceMemberType = PropertyHelper.CreateEventArg<WFQueue, LoadBalanceMemberType>(o => o.LoadBalanceMemberType);
            public static readonly PropertyChangedEventArgs LoadBalanceMemberRepositoryItemType = PropertyHelper.CreateEventArg<WFQueue, RepositoryItemType>(o => o.LoadBalanceMemberRepositoryItemType);
            /// <summary>
            /// LoadBalancing carries a LoadBalanceBase object. LoadBalanceType,
            /// LoadBalanceMemberType and LoadBalanceMemberRepositoryItemType above are its selector
            /// values.
            /// </summary>
            public static readonly PropertyChangedEventArgs LoadBalancing = PropertyHelper.CreateEventArg<WFQueue, LoadBalanceBase>(o => o.LoadBalancing);
            public static readonly PropertyChangedEventArgs IsLoadBalanced = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsLoadBalanced);
            public static readonly PropertyChangedEventArgs WatermarkHighWarning = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.WatermarkHighWarning);
            public static readonly PropertyChangedEventArgs WatermarkHighAlert = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.WatermarkHighAlert);
            public static readonly PropertyChangedEventArgs WatermarkHighLog = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.WatermarkHighLog);
            public static readonly PropertyChangedEventArgs WatermarkLowWarning = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.WatermarkLowWarning);
            public static readonly PropertyChangedEventArgs WatermarkLowAlert = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.WatermarkLowAlert);
            public static readonly PropertyChangedEventArgs WatermarkLowLog = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.WatermarkLowLog);
            public static readonly PropertyChangedEventArgs MonitorDocumentAgeWarning = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.MonitorDocumentAgeWarning);
            public static readonly PropertyChangedEventArgs MonitorDocumentAgeWarningDuration = PropertyHelper.CreateEventArg<WFQueue, QueueDocumentAgeDurationType>(o => o.MonitorDocumentAgeWarningDuration);
            public static readonly PropertyChangedEventArgs MonitorDocumentAgeToleranceWarning = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.MonitorDocumentAgeToleranceWarning);
            public static readonly PropertyChangedEventArgs MonitorDocumentAgeAlert = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.MonitorDocumentAgeAlert);
            public static readonly PropertyChangedEventArgs MonitorDocumentAgeAlertDuration = PropertyHelper.CreateEventArg<WFQueue, QueueDocumentAgeDurationType>(o => o.MonitorDocumentAgeAlertDuration);
            public static readonly PropertyChangedEventArgs MonitorDocumentAgeToleranceAlert = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.MonitorDocumentAgeToleranceAlert);
            public static readonly PropertyChangedEventArgs MonitorKeywordSumKeywordTypeID = PropertyHelper.CreateEventArg<WFQueue, ItemID>(o => o.MonitorKeywordSumKeywordTypeID);
            public static readonly PropertyChangedEventArgs MonitorKeywordSumWarning = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.MonitorKeywordSumWarning);
            public static readonly PropertyChangedEventArgs MonitorKeywordSumAlert = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.MonitorKeywordSumAlert);
            public static readonly PropertyChangedEventArgs CoverageType = PropertyHelper.CreateEventArg<WFQueue, CoverageType>(o => o.CoverageType);
            public static readonly PropertyChangedEventArgs CoveredByManager = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.CoveredByManager);
            public static readonly PropertyChangedEventArgs CoveredByAssistant = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.CoveredByAssistant);
            public static readonly PropertyChangedEventArgs CoveredByPeer = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.CoveredByPeer);
            public static readonly PropertyChangedEventArgs RequiredRoleID = PropertyHelper.CreateEventArg<WFQueue, ItemID>(o => o.RequiredRoleID);
            public static readonly PropertyChangedEventArgs SmallImageID = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.SmallImageID);
            public static readonly PropertyChangedEventArgs LargeImageID = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.LargeImageID);
            /// <summary>
            /// The Prev values are the earlier member type and balance type, kept as their own
            /// bindable properties.
            /// </summary>
            public static readonly PropertyChangedEventArgs PrevLoadBalanceMemberType = PropertyHelper.CreateEventArg<WFQueue, LoadBalanceMemberType>(o => o.PrevLoadBalanceMemberType);
            public static readonly PropertyChangedEventArgs PrevLoadBalanceType = PropertyHelper.CreateEventArg<WFQueue, LoadBalanceType>(o => o.PrevLoadBalanceType);
            /// <summary>
            /// X, Y, Width and Height are doubles, while ZIndex below is a long. These five and the
            /// three shape flags describe the queue's graphical layout.
            /// </summary>
            public static readonly PropertyChangedEventArgs X = PropertyHelper.CreateEventArg<WFQueue, double>(o => o.X);
            public static readonly PropertyChangedEventArgs Y = PropertyHelper.CreateEventArg<WFQueue, double>(o => o.Y);
            public static readonly PropertyChangedEventArgs Width = PropertyHelper.CreateEventArg<WFQueue, double>(o => o.Width);
            public static readonly PropertyChangedEventArgs Height = PropertyHelper.CreateEventArg<WFQueue, double>(o => o.Height);
            public static readonly PropertyChangedEventArgs ZIndex = PropertyHelper.CreateEventArg<WFQueue, long>(o => o.ZIndex);
            public static readonly PropertyChangedEventArgs IsDiamondShapeInGraphicalLayout = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsDiamondShapeInGraphicalLayout);
            public static readonly PropertyChangedEventArgs IsCircleShapeInGraphicalLayout = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsCircleShapeInGraphicalLayout);
            public static readonly PropertyChangedEventArgs IsRectangleShapeInGraphicalLayout = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.IsRectangleShapeInGraphicalLayout);
            public static readonly PropertyChangedEventArgs ExcludePrimaryItemFromRelatedList = PropertyHelper.CreateEventArg<WFQueue, bool>(o => o.ExcludePrimaryItemFromRelatedList);
        }

        /// <summary> Represents cached information about previously load balanced members. </summary>
        private class CachedPrevLoadBalancedMembersInfo
        {
            /// <summary>
            /// The member type is fixed here and cannot change afterwards. Members and Roles stay
            /// null until a caller assigns them.
            /// </summary>
            public CachedPrevLoadBalancedMembersInfo(LoadBalanceMemberType memberType)
            {
                this.MemberType = memberType;
            }

            public LoadBalanceMemberType MemberType { get; private set; }
            /// <summary>
            /// For Groups and Users this must be assigned before
            /// RemoveMembersThatHaveNoAccessToQueueAsync runs, because a foreach over a null list
            /// throws. That method replaces the list with a new one rather than editing it in
            /// place.
            /// </summary>
            public ElementList Members { get; set; }
            /// <summary>
            /// Roles is stored alongside Members but is never read or filtered by the pruning
            /// method.
            /// </summary>
            public ElementList Roles { get; set; }

            /// <summary>
            /// Builds a new list of the members that pass the access check and assigns it to
            /// Members. The cancellation token is passed to each repository call. With Any, Members
            /// is left as it is. With any value other than Any, Groups or Users, neither branch
            /// runs, so Members becomes the new empty list.
            /// </summary>
            public async Task RemoveMembersThatHaveNoAccessToQueueAsync(WFQueue queue, CancellationToken cancellation)
            {
                // With Any, the queue's own group access already acts as the rule, so no entry
                // needs checking.
                if (this.MemberType == LoadBalanceMemberType.Any)
                {
                    return; // No member check is required as the queue itself form the rule
                }

                // The new list is built with "ID", the same property name both branches read from
                // each element.
                var newMemberList = new ElementList("ID");
                if (this.MemberType == LoadBalanceMemberType.Groups)
                {
                    // Ensure each group has access to the queue
                    foreach (Element element in this.Members)
                    {
                        // Reads the element's "ID" property as an ItemID of the UserGroup type, so
                        // it can be compared with the IDs of the groups that have access.
                        ItemID userGroupID = Utility.GetPropertyAsItemID(RepositoryItemType.UserGroup, element, "ID");
                        // A group is kept when any group with access has an equal ID. Kept groups
                        // stay in their original order, and a group listed twice is kept twice.
                        // Example: members 5, 7 and 9 with access held by 5 and 9 gives a new list
                        // of 5 and 9.
                        if ((await queue.GetUserGroupsWithAccessAsync(cancellation)).Where(o => o.ID == userGroupID).Any())
                        {
                            newMemberList.Add(element);
                        }
                    }
                }
                else if (this.MemberType == LoadBalanceMemberType.Users)
                {
                    // Ensure each user is a member of at least one group that has access to the queue
                    var addedIds = new System.Collections.Generic.HashSet<long>();

                    foreach (Element element in this.Members)
                    {
                        // The element's "ID" is read as a User ItemID. Its DatabaseID is both the
                        // key in addedIds and the value passed to ContainsUserAsync.
                        ItemID userID = Utility.GetPropertyAsItemID(RepositoryItemType.User, element, "ID");

                        // A user is kept as soon as one accessible group contains them. Scanning
                        // continues over the rest of the groups, but the addedIds test blocks any
                        // further copy.
                        foreach (UserGroup userGroup in await queue.GetUserGroupsWithAccessAsync(cancellation))
                        {
                            // The set is checked first, and && short-circuits, so
                            // ContainsUserAsync is not awaited again for a user already added.
                            // Example: user 42 in groups A and B is added at A, and B is then
                            // skipped. A second element with ID 42 in Members is also dropped,
                            // unlike in the groups branch, which keeps duplicates.
                            if (!addedIds.Contains(userID.DatabaseID)
                                && await userGroup.ContainsUserAsync(userID.DatabaseID, cancellation))
                            {
                                newMemberList.Add(element);
                                addedIds.Add(userID.DatabaseID);
                            }
                        }
                    }
                }

                // Assigned only after every member has been checked. If a call throws or is
                // cancelled partway, Members keeps its previous list.
                this.Members = newMemberList;
            }
        }

        #region Coverage Info
        /// <summary> Represents the return type for GetCoverageInfoAsync. </summary>
        public class CoverageInfo
        {
            /// <summary>
            /// All five values are stored exactly as given, with no checks. Because every setter is
            /// private, the object cannot be changed after it is built.
            /// </summary>
            public CoverageInfo(CoverageType coverageType, bool manager, bool assistant, bool peer, ItemID reqRoleID)
            {
                this.CoverageType = coverageType;
                this.CoveredByManager = manager;
                this.CoveredByAssistant = assistant;
                this.CoveredByPeer = peer;
                this.RequiredRoleID = reqRoleID;
            }

            /// <summary> MgrAssmtStyle </summary>
            public CoverageType CoverageType
            {
                get;
                private set; // Passed to the constructor
            }
           
            /// <summary> ManagerCoverage </summary>
            public bool CoveredByManager
            {
                get;
                private set; // Passed to the constructor
            }
            
            /// <summary> AssistantCoverage </summary>
            public bool CoveredByAssistant
            {
                get;
                private set; // Passed to the constructor
            }

            /// <summary> PeerCoverage </summary>
            public bool CoveredByPeer
            {
                get;
                private set; // Passed to the constructor
            }

            /// <summary> ReqRoleID </summary>
            public ItemID RequiredRoleID
            {
                get;
                private set; // Passed to the constructor
            }
        }
        #endregion Coverage Info

        /// <summary>
        /// Each field receives the int returned by its own RegisterRepositoryItemEvent call when
        /// this class is first initialized. C# runs static field initializers in the order they are
        /// written, so reordering these lines changes which call's result each field gets.
        /// </summary>
        private static class EventTypes
        {
            public static readonly int AdhocTaskAttached = RegisterRepositoryItemEvent();
            public static readonly int AdhocTaskDetached = RegisterRepositoryItemEvent();
            public static readonly int AdhocTaskSequenceChanged = RegisterRepositoryItemEvent();
            public static readonly int WFEventAttachedOrDetached = RegisterRepositoryItemEvent();
            public static readonly int LoadBalancingWorkChanged = RegisterRepositoryItemEvent();
            public static readonly int TimerAttachedOrDetached = RegisterRepositoryItemEvent();
            public static readonly int TransitionsAttached = RegisterRepositoryItemEvent();
            public static readonly int TransitionsDetached = RegisterRepositoryItemEvent();
        }
    }
}
