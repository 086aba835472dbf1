/*
 * Reaches the workflow system issues code by reflection, through the assembly that holds
 * ITaskManagerService. One test builds the finder with default repairer settings and compares its
 * category ids, sorted ordinally, with five expected names. The other test calls the static
 * LifeCycleAnalyzer.Analyze over a data access proxy describing one life cycle, then reads the
 * reachable and orphaned items from the result's properties by name. Each item's ToString gives
 * "[id] name", and the assertions compare these strings joined in sorted order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using FenteLor;
using Meldanix.Workflow.Services;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The workflow system issues finder and repairer (CCA), as the configuration repository's
    /// server methods reach it: ApiFactory.CreateApi(session).SystemIssues lists the categories and
    /// runs their repairers over the life cycles' analysis.
    /// </summary>
    public class CcaSystemIssuesTests
    {
        /// <summary>
        /// Every type lookup starts from this assembly; GetType with true throws if a named type is
        /// missing.
        /// </summary>
        private static readonly Assembly Core = typeof(ITaskManagerService).Assembly;

        [Fact]
        public void TheFinderListsTheSystemIssueCategories()
        {
            // What SystemIssuesApi.Categories asks: the categories the assembly holds.
            Type settings = Core.GetType("Meldanix.Workflow.Cca.SystemIssues.SystemIssuesRepairerSettings", true);
            // The settings object is made with its parameterless constructor and passed to the
            // finder's constructor.
            object finder = Activator.CreateInstance(Core.GetType("Meldanix.Workflow.Cca.SystemIssues.SystemIssuesFinder", true), Activator.CreateInstance(settings));
            // Categories come back as an untyped sequence, so each category's Id property is read
            // by reflection.
            var ids = ((IEnumerable)finder.GetType().GetMethod("GetCategories").Invoke(finder, null)).Cast<object>()
                .Select(c => (string)c.GetType().GetProperty("Id").GetValue(c));
            // Ordinal sorting makes the comparison independent of culture and of the order in
            // which the finder yields the categories.
            Assert.Equal(new[] { "OrphanedItems", "RBLBAssignmentsForItemsNotInQ", "SysRefIntegrity", "WFRightsRefIntegrity", "WorkItemRefIntegrity" },
                ids.OrderBy(i => i, StringComparer.Ordinal));
        }

        [Fact]
        public void TheLifeCycleAnalysisCallsOnlyTheItemsNoQueueReachesOrphans()
        {
            // Queue 10's user work list 100 holds action 1000 and rule 2000 (link flags 2 and 1);
            // the rule's success list 101 holds action 1001 (a list reached through a list, flag 3,
            // would be walked the same way). Task list 102 and action 1002 hang from nothing.
            object data = Fakes.Of(Core.GetType("Meldanix.Workflow.Cca.Data.ILifeCycleAnalyzerDataAccess", true), (name, args) =>
            {
                // Each data access method the analyzer calls is answered by name. Properties,
                // timers, transitions, events and ad hoc lists are empty, so only the work list
                // links decide what is reachable.
                switch (name)
                {
                    case "GetLifeCycle": return new lifecycle { lcnum = 1, lifecyclename = "Invoices" };
                    // Queue 10's default user work list is 100, the starting point of the walk.
                    case "GetQueues": return new Dictionary<long, lcstate> { { 10, new lcstate { statenum = 10, statename = "Review", defuserwork = 100 } } };
                    case "GetTaskLists": return new[] { 100L, 101L, 102L }.ToDictionary(id => id, id => new tasklist { tasklistnum = id, tasklistname = "List " + id });
                    case "GetActions": return new[] { 1000L, 1001L, 1002L }.ToDictionary(id => id, id => new action { actionnum = id, actionname = "Action " + id });
                    // Rule 2000's success list is 101, so list 101 and action 1001 are reachable
                    // only through the rule.
                    case "GetRules": return new Dictionary<long, ruletable> { { 2000, new ruletable { rulenum = 2000, rulename = "Rule 2000", succactionlistnum = 101 } } };
                    // Flag 2 links an action and flag 1 a rule; list 102 has no entry, and action
                    // 1002 is in no list.
                    case "GetTaskListLinks":
                        return new Dictionary<long, tasklistxtask[]>
                        {
                            { 100, new[] { new tasklistxtask { tasklistnum = 100, tasknum = 1000, flags = 2 }, new tasklistxtask { tasklistnum = 100, tasknum = 2000, flags = 1 } } },
                            { 101, new[] { new tasklistxtask { tasklistnum = 101, tasknum = 1001, flags = 2 } } },
                        };
                    case "GetTaskListProperties": return new Dictionary<long, tasklistprops[]>();
                    case "GetQueueProperties": return new Dictionary<long, lcstateprops[]>();
                    case "GetTransitions": return new Dictionary<long, lctransition>();
                    case "GetTimers": return new Dictionary<long, lctimer>();
                    case "GetEvents": return new Dictionary<long, wfevent>();
                    case "GetAdHocTaskLists": return new Dictionary<long, lcstatextasklist[]>();
                }
                return null;
            });

            // Analyze is static, so Invoke gets null as its target; the arguments are the data
            // access, life cycle 1 and no cancellation.
            object results = Core.GetType("Meldanix.Workflow.Cca.SystemIssues.Analyers.LifeCycleAnalyzer", true)
                .GetMethod("Analyze").Invoke(null, new[] { data, 1L, CancellationToken.None });
            // Joins a result property's items in sorted order, so the expected strings do not
            // depend on enumeration order.
            Func<string, string> items = property => string.Join(", ",
                ((IEnumerable)results.GetType().GetProperty(property).GetValue(results)).Cast<object>().Select(o => o.ToString()).OrderBy(s => s));

            Assert.Equal("[1000] Action 1000, [1001] Action 1001", items("Actions"));
            Assert.Equal("[2000] Rule 2000", items("Rules"));
            // List 102 and action 1002 are reached from no queue or rule, so they are the only
            // orphans; every rule is reachable.
            Assert.Equal("[102] List 102", items("OrphanTaskLists"));
            Assert.Equal("[1002] Action 1002", items("OrphanActions"));
            Assert.Equal("", items("OrphanRules"));
        }
    }
}
