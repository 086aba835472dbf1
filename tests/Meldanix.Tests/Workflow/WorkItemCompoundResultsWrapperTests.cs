/*
 * Checks that the compound results wrapper, built by reflection over a dictionary holding one
 * queue's inner result set, walks that set once. The wrapper must not dispose the set after the
 * walk, and after Refresh it must walk the set again. The fake inner set yields a single item:
 * MoveNext is true while left is above zero, and Refresh resets left to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.WorkItemQuery.Results;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// Several queues' result sets walked as one sequence of work items.
    /// </summary>
    public class WorkItemCompoundResultsWrapperTests
    {
        [Fact]
        public void AWalkedCompoundSetCanBeRefreshedAndWalkedAgain()
        {
            IWorkItem item = Fakes.Of<IWorkItem>();
            int left = 1, disposed = 0;
            var inner = Fakes.Of<IWorkItemResultsImpl>((name, a) =>
            {
                if (name == "Refresh") left = 1;
                if (name == "Dispose") disposed++;
                // left-- > 0 compares before it decrements, so with left at 1 the first MoveNext
                // is true and the second is false.
                return name == "MoveNext" ? left-- > 0 : name == "get_Current" ? item : (object)null;
            });
            var sets = new Dictionary<Tuple<WorkItemType, long>, IWorkItemResultsImpl> { { Tuple.Create(WorkItemType.Document, 1L), inner } };
            var results = (IWorkItemResultsImpl)Activator.CreateInstance(typeof(IWorkItemResultsImpl).Assembly.GetType(
                "Meldanix.Workflow.Core.WorkItemQuery.Results.WorkItemCompoundResultsWrapper", true), sets);

            Assert.Same(item, Assert.Single(results.ToList()));
            Assert.Equal(0, disposed);
            ((IWorkItemResults)results).Refresh();
            Assert.Same(item, Assert.Single(results.ToList()));
        }
    }
}
