/*
 * Builds a two-table inner join from the non-public query classes, adds one condition that joins
 * their objectid columns, and clones the join. The test then checks that the original condition
 * still refers to the original tables. Each table wraps a join table that has one integer objectid
 * column under an alias.
 */
using System;
using System.Linq;
using System.Reflection;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView.Core;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// A filter query's join tree.
    /// </summary>
    public class QueryJoinTests
    {
        [Fact]
        public void CloningAJoinLeavesTheSourcesConditionOnTheSourcesTables()
        {
            Assembly core = typeof(NotificationBarItem).Assembly;
            Type tableType = core.GetType("Meldanix.WorkView.Core.Query.QueryJoinTable", true);
            Type columnType = core.GetType("Meldanix.WorkView.Core.Query.QueryJoinColumn", true);
            Type joinType = core.GetType("Meldanix.WorkView.Core.Query.QueryJoin", true);
            object NewTable(string name, string alias)
            {
                var table = new JoinTable(name);
                table.AddColumn("objectid", DataType.Integer);
                return Activator.CreateInstance(tableType, table, alias);
            }
            object left = NewTable("rmobjectinstance1", "t0"), right = NewTable("rmobjectinstance2", "t1");
            // The item service answers CreateQueryJoinColumn by constructing a column from the
            // same arguments, so any column made during Clone is an ordinary one; every other
            // member returns null.
            object service = Fakes.Of(core.GetType("Meldanix.WorkView.Core.IQueryItemService", true),
                (name, args) => name == "CreateQueryJoinColumn" ? Activator.CreateInstance(columnType, args) : null);
            object join = Activator.CreateInstance(joinType, left, right, JoinType.Inner, service);
            object condition = joinType.GetProperty("Condition").GetValue(join);
            // Picks the two-argument Add overload, which pairs the left and right objectid
            // columns.
            condition.GetType().GetMethods().Single(m => m.Name == "Add" && m.GetParameters().Length == 2).Invoke(condition,
                new[] { Activator.CreateInstance(columnType, left, "objectid"), Activator.CreateInstance(columnType, right, "objectid") });

            // The clone is discarded; only the source join is inspected.
            joinType.GetMethod("Clone").Invoke(join, null);

            // Follows the condition's column on the given side to the table it belongs to.
            // Assert.Same requires the very instances that were passed to the join's constructor.
            object TableOf(string side) => columnType.GetProperty("QueryJoinTable").GetValue(condition.GetType().GetProperty(side).GetValue(condition));
            Assert.Same(left, TableOf("LeftColumn"));
            Assert.Same(right, TableOf("RightColumn"));
        }
    }
}
