/*
 * Puts a case and each of its bids onto the lifecycles the caller selects. The case goes on every
 * selected lifecycle whose work items are entity items of the case's entity type. Its bids come
 * from a query on appNum equal to the case number, and each bid goes on every selected lifecycle
 * for the bid entity type.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Entity;
using Meldanix.Common.Core.Reinsurance;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Services;
using Meldanix.Common.Core;

namespace Meldanix.Core.Applications.Marketplace
{
    public class Workflow
    {
        public static void AddCaseWithBidsToWorkflow(Session session, long CaseNum, IEnumerable<long> Lifecycles)
        {
            var caseType = 27000;//Marketplace Case
            // A case number of 0 ends the call before anything is routed.
            if (CaseNum == 0 || caseType == 0) return;
            
            var routableItem = RoutableEntityItem.FromTypeIdAndId(session, caseType, CaseNum);
            var lifecycles = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.ILifeCycleProvider>()
                                            .GetLifeCycles(session);
            var wfService = ServiceProvider.GetRequiredService<IWorkflowService>();
            
            Meldanix.Entity.EntityType bidType;
            Results bids;

            //Case is always on a workflow
            foreach (var lc in lifecycles)
            {
                // Lifecycles is checked by Contains for each lifecycle, so an ID not matching any
                // lifecycle is simply ignored.
                if (lc.WorkItemType == WorkItemType.EntityItem && lc.WorkItemClassID == routableItem.EntityType.ID && Lifecycles.Contains(lc.ID))
                {
                    wfService.AddWorkItemToLifeCycle(session, routableItem, lc, null);
                }
            }

            //get all the bids on the above case and include them along with it
            TypeRepository repro = TypeRepository.GetRepository(session);

            bidType = repro.GetType(DataConstants.Entity.Bid.TypeName);

            // Only bidNum is requested, since that value alone is needed to build each bid's
            // routable item.
            Query bq = repro.CreateQuery(session, bidType);
            bq.AddColumn(DataConstants.Entity.Bid.bidNum);
            bq.AddConstraint(DataConstants.Entity.Bid.appNum, CaseNum);

            bids = bq.Execute();

            var bidlifecycles = new List<ILifeCycle>();
            foreach (var lc in lifecycles)
            {
                if (lc.WorkItemType == WorkItemType.EntityItem && lc.WorkItemClassID == bidType.ID && Lifecycles.Contains(lc.ID))
                {
                    bidlifecycles.Add(lc);
                }
            }

            // With no matching bid lifecycle the bid results are not used, so only the case is
            // routed.
            if (bidlifecycles.Count > 0)
            {
                foreach (var b in bids)
                {
                    var bRouteableItem = RoutableEntityItem.FromTypeIdAndId(session, 27001, b.GetLongValue(DataConstants.Entity.Bid.bidNum));

                    foreach (var bl in bidlifecycles)
                    {
                        wfService.AddWorkItemToLifeCycle(session, bRouteableItem, bl, null);
                    }
                }
            }
        }
    }
}
