using System;
using System.Collections.Generic;

using Meldanix.Core;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WAM;
using Meldanix.Workflow.WorkItemQuery.TableInfo;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix;

namespace Meldanix.Workflow.Core.WorkItemQuery
{
    internal class LegacyQueueQueryStrategy : QueueQueryStrategy
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
	    /// -----------------------------------------------------------------------
        public LegacyQueueQueryStrategy( Meldanix.ISession session, QueueQuerySettings options, IQueue queue, IEnumerable<long> queueids )
            : base( session, options, queue, queueids )
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( options );
            Guard.DoNotVerify( queue );
            Guard.DoNotVerify( queueids );

            // Life-cycle queues must use a different strategy; the check runs after base
            // construction, so the base has already seen the queue.
            if ( queue.IsUnityLifeCycle )
            {
                // The {0} placeholder is never filled, so the message does not name the queue.
                throw new InvalidOperationException( "Can't construct LegacyQueueQueryStrategy for Unity Queue {0}" );
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
	    /// -----------------------------------------------------------------------
        public LegacyQueueQueryStrategy( Meldanix.ISession session, QueueQuerySettings options, IQueue queue )
            : base( session, options, queue )
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( options );
            Guard.DoNotVerify( queue );

            // Same refusal as the other constructor; both paths must keep it so no overload can
            // build a legacy strategy for a life-cycle queue.
            if ( queue.IsUnityLifeCycle )
            {
                throw new InvalidOperationException( "Can't construct LegacyQueueQueryStrategy for Unity Queue {0}" );
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// MainTableInfo for WorkItemsQueue
        /// </summary>
        /// -----------------------------------------------------------------------
        public override WorkflowMainTableInfo MainTableInfo
        {
            get { return LegacyWorkflowTablesQueryMeta.MainTableInfo; }
        }

        #endregion

        #region Public Methods

        public override CustomQueryElementBase CreateStandardQueryElement( ISession session )
        {
            Guard.DoNotVerify( session );
            return new LegacyStandardQueueQueryElement( session, this );
        }

        /// <summary>
        /// This method is so that child classes can overwrite to get their own
        /// new types of query elements.  For example, UnityQueueQueryStrategy
        /// creates a load balance query element, but since Unity has dropped
        /// load balancing, the LoadBalanceType == LoadBalanceType.None, so we
        /// don't need a load balance query element.
        /// </summary>
        /// -----------------------------------------------------------------------
        public override CustomQueryElementBase CreateLoadBalanceAndOwnershipQueryElement( ISession session,
            CustomQueryElementBase standardQueryElement )
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( standardQueryElement );

            CustomQueryElementBase loadBalanceAndOwnershipQueryElement = null;
            // The element chosen here is later passed to CreateAssignedToQueryElement, so the
            // cases there must stay in step with these.
            switch ( LoadBalanceType )
            {
                // No load balancing means no extra filter; callers receive null and must allow for
                // it.
                case LoadBalanceType.None:
                    break;
                case LoadBalanceType.RulesJS:
                    {
                        loadBalanceAndOwnershipQueryElement = new RulesBasedQueueQueryElement( session, this, standardQueryElement );
                        break;
                    }
                case LoadBalanceType.StrictKeywordMatching:
                    {
                        // Strict keyword matching builds its filter without the standard element,
                        // unlike the rules-based and default cases.
                        loadBalanceAndOwnershipQueryElement = new MatchKWToUserNameQueueQueryElement( session, this );
                        break;
                    }
                case LoadBalanceType.RoundRobbin:
                case LoadBalanceType.XMLRules:
                // Round robin, XML rules and any unlisted value all fall to the general
                // load-balanced element, so a new LoadBalanceType gets it unless given its own
                // case.
                default:
                    {
                        loadBalanceAndOwnershipQueryElement = new LoadBalancedQueueQueryElement( session, this, standardQueryElement );
                        break;
                    }
            }

            return loadBalanceAndOwnershipQueryElement;
        }

        /// <summary>
        /// This method is so that child classes can overwrite to get their own
        /// new types of query elements.  For example, UnityQueueQueryStrategy
        /// creates a load balance query element, but since Unity has dropped
        /// load balancing, the LoadBalanceType == LoadBalanceType.None, so we
        /// don't need a load balance query element.
        /// </summary>
        /// -----------------------------------------------------------------------
        public override CustomQueryElementBase CreateAssignedToQueryElement( CustomQueryElementBase standardQueryElement,
            CustomQueryElementBase loadBalancingQueryElement )
        {
            Guard.DoNotVerify( standardQueryElement );
            Guard.DoNotVerify( loadBalancingQueryElement );

            CustomQueryElementBase assignedToQueryElement = null;
            // An assigned-to filter is built only when a general or rules-based load-balancing
            // element exists; None and strict keyword matching return null.
            if (
                ( LoadBalanceType != LoadBalanceType.None ) &&
                ( LoadBalanceType != LoadBalanceType.StrictKeywordMatching )
            )
            {
                assignedToQueryElement = new Meldanix.Workflow.Core.WorkItemQuery.QueryElements.AssignedTo.AssignedToQueryElement( this,
                    standardQueryElement, loadBalancingQueryElement );
            }
            return assignedToQueryElement;
        }

        /// <summary>
        /// This is so that child classes can overwrite and send back a new class,
        /// perhaps a class that doesn't exist in Legacy.  For example, UnityQueueQueryStrategy
        /// sends back an instance of ApprovalQueueQueryElement for its CreateApprovalQueryElement()
        /// method.
        /// </summary>
        /// -----------------------------------------------------------------------
        public override ApprovalQueueQueryElementBase CreateApprovalQueryElement( ISession session )
        {
            Guard.DoNotVerify( session );
            return new LegacyApprovalQueueQueryElement( session, this );
        }

        /// <summary>
        /// Wraps the document query of an existing work item query so its conditions carry into the
        /// queue query; with no original query the new one starts without that wrapped query.
        /// </summary>
        public override IWorkItemQuery CreateWorkItemQuery( ISession session, IWorkItemQuery originalQueryIn )
        {
            Guard.VerifyArgumentNotNull( session, nameof( session ) );
            Guard.DoNotVerify( originalQueryIn );

            // A direct cast: an input not implementing IWorkItemQueryImpl throws
            // InvalidCastException before the clearer type check below.
            IWorkItemQueryImpl originalQuery = ( IWorkItemQueryImpl )originalQueryIn;
            DocumentQuery originalDocumentQuery = null;
            if ( originalQuery != null )
            {
                // Only document-based work item queries carry a DocumentQuery to wrap; any other
                // kind is refused.
                if ( !( originalQuery is DocumentWorkItemQueryBase ) )
                {
                    throw new InvalidOperationException( "Invalid original IWorkItemQueryImpl for Queue " + ToString() );
                }
                originalDocumentQuery = ( ( DocumentWorkItemQueryBase )originalQuery ).DocumentQuery;
            }

            // The cast assumes the session is the concrete Session type; any other ISession throws
            // here.
            return new DocumentWorkItemQuery( ( Session )session, this, originalDocumentQuery );
        }

        #endregion
    }
}
