/*
 * Builds the shared state for querying work items in one or more workflow queues, taking its
 * configuration from a single representative queue. Each constructor fixes the list of queue IDs
 * and then calls CommonConstruction. CommonConstruction validates the representative queue,
 * initializes the settings, and copies the queue's work item type, load balancing, coverage,
 * security and sort options into read-only properties. It ends by creating a
 * WorkflowTablesQueryWrapper around this instance. Derived classes supply the main table info, the
 * query element factories and the query factory that consume those properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.AdvancedAdmin;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.TableInfo;
using Meldanix.Workflow.CoreAbstractions;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core.WorkItemQuery
{
    internal abstract class QueueQueryStrategy : IQueueQueryStrategyInternal
    {
        #region Constructors

        public QueueQueryStrategy(ISession session, QueueQuerySettings settings, IQueue representativeQueue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(settings);
            Guard.VerifyArgumentNotNull(representativeQueue, nameof(representativeQueue));

            var queueIds = new List<long>()
            {
                representativeQueue.ID,
            };
            // QueueIds is a get-only property, which can only be assigned in a constructor, so
            // each constructor sets it here rather than leaving it to CommonConstruction.
            QueueIds = queueIds;

            CommonConstruction(session, settings, representativeQueue);
        }

        public QueueQueryStrategy(ISession session, QueueQuerySettings settings, IQueue representativeQueue, IEnumerable<long> queueIds)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(settings);
            Guard.VerifyArgumentNotNull(representativeQueue, nameof(representativeQueue));
            Guard.VerifyArgumentNotNull(queueIds, nameof(queueIds));

            var queueIdsList = new List<long>();
            // The representative queue's ID is put first only when the caller's list lacks it;
            // otherwise the caller's order is kept. For a representative ID 5, {7, 9} becomes {5,
            // 7, 9}, while {7, 5} stays {7, 5}.
            if (queueIds?.Contains(representativeQueue.ID) != true)
            {
                queueIdsList.Add(representativeQueue.ID);
            }
            queueIdsList.AddRange(queueIds ?? Enumerable.Empty<long>());
            QueueIds = queueIdsList;

            CommonConstruction(session, settings, representativeQueue);
        }

        /// <summary>
        /// A null settings, which the constructors let through, is rejected here. Every validation
        /// failure below throws before Settings is assigned.
        /// </summary>
        private void CommonConstruction(ISession session, QueueQuerySettings settings, IQueue representativeQueue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));
            Guard.DoNotVerify(representativeQueue);

            // The work item type is checked through the registered IWorkItemMetaService; an
            // unknown type throws InvalidOperationException.
            var workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
            if (!workItemMetaService.IsValidWorkItemType(representativeQueue.WorkItemType))
            {
                throw new InvalidOperationException(string.Format("Queue {0}: Invalid Work Item Type {1}",
                    representativeQueue, representativeQueue.WorkItemType));
            }

            if (representativeQueue.LoadBalanceType == LoadBalanceType.MatchKeywordToUserName)
            {
                // A missing default recipient yields 0, which fails the positive-ID check below
                // with InvalidOperationException. An ID that is positive but absent from the data
                // source's keyword types throws ArgumentException instead.
                long matchKeywordToUserNameKeywordTypeID =
                    representativeQueue.LoadBalanceConfiguration.DefaultRecipient?.KeywordTypeID ?? 0;

                if (matchKeywordToUserNameKeywordTypeID <= 0)
                {
                    throw new InvalidOperationException(string.Format(
                        "Queue {0}: Invalid Match Keyword To User Name Keyword Type ID {1}",
                        representativeQueue, matchKeywordToUserNameKeywordTypeID));
                }

                MatchKeywordToUserNameKeywordTypeID = matchKeywordToUserNameKeywordTypeID;

                var kwt = KeywordType.GetKeywordTypes(session.DataSourceName)
                    .Find(MatchKeywordToUserNameKeywordTypeID);

                if (kwt == null)
                {
                    throw new ArgumentException(string.Format("Queue {0}: Invalid Match Keyword To User Name Keyword Type ID {1}",
                        representativeQueue, MatchKeywordToUserNameKeywordTypeID));
                }
            }

            Settings = settings;
            Settings.Initialize(representativeQueue);

            Institutional = representativeQueue.IsInstitutional;
            WorkItemType = representativeQueue.WorkItemType;
            ClassID = representativeQueue.WorkItemClassID;
            CoverageType = representativeQueue.CoverageType;

            // With CoverageType.None, the coverage flags, RequiredRoleId, OrgChartID and
            // CoverageInstitutionalSuperUserLifeCycleId keep their defaults of false and 0.
            if (CoverageType != CoverageType.None)
            {
                CoveredByManager = representativeQueue.IsCoveredByManager;
                CoveredByAssistant = representativeQueue.IsCoveredByAssistant;
                CoveredByPeer = representativeQueue.IsCoveredByPeer;
                RequiredRoleId = representativeQueue.CoverageRequiredRoleId;

                // Load-balanced coverage applies only when the queue is load balanced by a type
                // other than MatchKeywordToUserName and its members are AWFUser; any other
                // combination makes ValidLBCoverage false.
                bool isNotLoadBalanced = representativeQueue.LoadBalanceType == LoadBalanceType.None ||
                    representativeQueue.LoadBalanceType == LoadBalanceType.MatchKeywordToUserName ||
                    representativeQueue.LoadBalanceMemberType != LoadBalanceMemberType.AWFUser;

                // The session must be a Meldanix.Core.Session, or the cast throws
                // InvalidCastException. Users who are not institutional super users are limited to
                // their own institution's organizational chart in the queue's life cycle. With no
                // such chart, OrgChartID is 0 and both coverage flags are false.
                if (!WorkflowUtils.IsInstitutionalSuperUser(((Meldanix.Core.Session)session).User))
                {
                    IOrganizationalChart userOrgChart = representativeQueue.LifeCycle.GetOrganizationalChart(((Meldanix.Core.Session)session).User.InstitutionID);
                    OrgChartID = userOrgChart?.ID ?? 0;
                    ValidLBCoverage = (userOrgChart != null) && !isNotLoadBalanced;
                    OwnershipCoverage = (userOrgChart != null) && representativeQueue.SupportsOwnership;
                }
                else
                {
                    ValidLBCoverage = !isNotLoadBalanced;
                    OwnershipCoverage = representativeQueue.SupportsOwnership;
                    // Super users get no chart restriction; the queue's life cycle ID is recorded
                    // instead, and OrgChartID stays 0.
                    CoverageInstitutionalSuperUserLifeCycleId = representativeQueue.LifeCycleID;
                }
            }

            LoadBalanceType = representativeQueue.LoadBalanceType;
            LoadBalanceMemberType = representativeQueue.LoadBalanceMemberType;
            RespectSecurityKeywords = representativeQueue.RespectSecurityKeywords;
            // Select is deferred, so the IDs are read from the queue's document type collection
            // each time the sequence is enumerated.
            SecurityKeywordDocumentTypeIDs = representativeQueue.SecurityKeywordDocumentTypes.Select(i => i.ID);
            SortAscending = representativeQueue.SortAscending;
            UseRealName = SystemProperties.GetSystemProperties(session.DataSourceName).UseRealName;

            // Created last, after every property above has been assigned, and handed this
            // instance.
            WorkflowTablesQueryWrapper = new WorkflowTablesQueryWrapper((Meldanix.Core.Session)session, this);
        }

        #endregion

        #region Public Properties

        public WorkflowTablesQueryWrapper WorkflowTablesQueryWrapper { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Delegates to the abstract overload with a null original query.
        /// </summary>
        public virtual IWorkItemQuery CreateWorkItemQuery(ISession session)
        {
            Guard.DoNotVerify(session);
            return CreateWorkItemQuery(session, null);
        }

        #endregion

        #region IQueueQueryStrategyInternal Members

        public WorkItemType WorkItemType { get; private set; }
        public long ClassID { get; private set; }
        public LoadBalanceType LoadBalanceType { get; private set; }
        public LoadBalanceMemberType LoadBalanceMemberType { get; private set; }
        public bool Institutional { get; private set; }
        public bool ValidLBCoverage { get; private set; }
        public CoverageType CoverageType { get; private set; }
        public bool CoveredByManager { get; private set; }
        public bool CoveredByAssistant { get; private set; }
        public bool CoveredByPeer { get; private set; }
        public long RequiredRoleId { get; private set; }
        public bool OwnershipCoverage { get; private set; }
        public long OrgChartID { get; private set; }
        public long CoverageInstitutionalSuperUserLifeCycleId { get; private set; }
        public long MatchKeywordToUserNameKeywordTypeID { get; private set; }
        public IEnumerable<long> SecurityKeywordDocumentTypeIDs { get; private set; }
        public bool SortAscending { get; private set; }
        public bool UseRealName { get; private set; }

        /// <summary>
        /// The base never requests an initial sort on owned status; derived strategies override
        /// this to request one.
        /// </summary>
        public virtual bool AddInitialSortByOwnedStatus { get { return false; } }

        public QueueQuerySettings Settings { get; private set; }

        public abstract WorkflowMainTableInfo MainTableInfo { get; }
        public abstract CustomQueryElementBase CreateStandardQueryElement(ISession session);
        /// <summary>
        /// The load balancing and ownership element takes the standard element, and the assigned-to
        /// element takes both, so callers must create them in that order.
        /// </summary>
        public abstract CustomQueryElementBase CreateLoadBalanceAndOwnershipQueryElement(ISession session, CustomQueryElementBase standardQueryElement);
        public abstract CustomQueryElementBase CreateAssignedToQueryElement(CustomQueryElementBase standardQueryElement, CustomQueryElementBase loadBalancingQueryElement);

        public abstract Core.WorkItemQuery.QueryElements.WAM.ApprovalQueueQueryElementBase CreateApprovalQueryElement(ISession session);
        public abstract IWorkItemQuery CreateWorkItemQuery(ISession session, IWorkItemQuery originalQuery);

        #endregion

        #region IQueueQueryStrategy Members

        /// <summary>
        /// The empty initializer is always replaced by the list built in a constructor.
        /// </summary>
        public IEnumerable<long> QueueIds { get; } = new List<long>();

        /// <summary>
        /// CommonConstruction overwrites this with the representative queue's setting. Unlike the
        /// other queue-derived properties, it stays publicly settable afterwards.
        /// </summary>
        public bool RespectSecurityKeywords { get; set; } = true;

        #endregion
    }
}
