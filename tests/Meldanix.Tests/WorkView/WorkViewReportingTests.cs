/*
 * Exercises WorkView's report processor, its rewriting of SQL for ABS columns and its ODBC
 * connection strings. Most report types are internal, so the tests reach them by reflection using
 * the Internal binding flags and full type names from the ReportManager assembly. GetType with
 * true throws if a type is renamed or moved, so such a change errors instead of failing an
 * assertion. Dependencies are filled with Fakes.Of proxies, which return null, or a value type's
 * default, for any member their answer function does not name. The connection test takes its
 * service from the program's container.
 */
using System;
using System.Reflection;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// WorkView's report templates, report totals, external data connections and the SQL it
    /// rewrites for external classes.
    /// </summary>
    public class WorkViewReportingTests
    {
        /// <summary>
        /// Instance members that are not public: the visibility of the report types' constructors
        /// and methods used below.
        /// </summary>
        private const BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void ALookupBlockEndsAtItsEndTag()
        {
            var related = Fakes.Of<IObject>();
            // Only GetRelatedObject("Owner") returns the related object; any other relationship
            // gets null.
            var obj = Fakes.Of<IObject>((name, args) => name == "GetRelatedObject" && (string)args[0] == "Owner" ? related : null);
            // ReportManager has no public constructor, so the first non-public one is invoked with
            // one proxy per parameter type, however many parameters it has.
            ConstructorInfo create = typeof(ReportManager).GetConstructors(Internal)[0];
            var manager = (ReportManager)create.Invoke(Array.ConvertAll(create.GetParameters(), p => Fakes.Of(p.ParameterType)));

            // The <<*Owner>> block is resolved against the related object and closed by <<*End>>:
            // "[x]" inside it survives, both tags disappear, and " end" after the end tag is kept.
            Assert.Equal("Owner: [x] end", manager.FilterString("Owner: <<*Owner>>[x]<<*End>> end", obj));
        }

        [Fact]
        public void AMaximumOfNegativeValuesIsTheLargestOfThem()
        {
            // The nested enum is looked up by name only so that its Max member can be parsed
            // below.
            Type aggregateType = typeof(ReportManager).Assembly.GetType("Meldanix.WorkView.Core.ReportProcessor.AggregateType", true);
            foreach (var values in new[] { new[] { "-5", "-3", "-4" }, new[] { "-2.5", "-1.5" } })
            {
                // The aggregate variable's constructor is internal; it gets the name "max",
                // "amount", the Max aggregate and two nulls as they stand.
                var max = (Meldanix.WorkView.Core.ReportProcessor.Variable)Activator.CreateInstance(
                    typeof(ReportManager).Assembly.GetType("Meldanix.WorkView.Core.ReportProcessor.AggregateVariable", true), Internal, null,
                    new object[] { null, "max", "amount", Enum.Parse(aggregateType, "Max"), null }, null);
                foreach (string value in values)
                {
                    // Values are appended as strings, the form the report text supplies.
                    max.GetType().GetMethod("AppendValue", Internal).Invoke(max, new object[] { value });
                }
                // The largest value is index 1 in both sets: -3 of -5, -3, -4 and -1.5 of -2.5,
                // -1.5. Invariant culture keeps the decimal point independent of the machine.
                Assert.Equal(values[1], Convert.ToString(max.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        [Fact]
        public void ACompoundAssignmentAddsToItsTarget()
        {
            Assembly core = typeof(ReportManager).Assembly;
            Type blockType = core.GetType("Meldanix.WorkView.Core.ReportProcessor.TemplateBlock", true);
            // A top-level block: no macro string factory, no parent and empty text.
            object report = blockType.GetConstructor(Internal, null, new[] { typeof(Meldanix.WorkView.Internal.IMacroStringManagerFactory), blockType, typeof(string) }, null)
                .Invoke(new object[] { null, null, "" });
            // The variable starts at 10 as a long, so the assignment must produce 10 + 5 = 15 as a
            // long.
            var total = new Meldanix.WorkView.Core.ReportProcessor.Variable("total", "", 10L);
            blockType.GetMethod("AddVariable", Internal).Invoke(report, new object[] { total });
            Type assignmentType = core.GetType("Meldanix.WorkView.Core.ReportProcessor.Assignment", true);
            // The assignment is parsed from the text "total+=5" against the block where total was
            // registered.
            object add = Activator.CreateInstance(assignmentType, Internal, null, new[] { report, "total+=5" }, null);

            assignmentType.GetMethod("Execute", Internal).Invoke(add, new object[] { null });

            Assert.Equal(15L, total.Value);
        }

        [Fact]
        public void EveryJoinOccurrenceOfAnAttributeIsWrappedInAbs()
        {
            // Both joins compare against a column named fk12 on different aliases; the WHERE
            // column t.x is not in the list.
            string sql = "SELECT t.id FROM t LEFT OUTER JOIN a ON t.id = a.fk12 LEFT OUTER JOIN b ON t.id = b.fk12 WHERE t.x = 1";

            // Each ON-side occurrence of a listed column becomes ABS(alias.column), here both
            // a.fk12 and b.fk12; the rest of the statement stays as written.
            Assert.Equal("SELECT t.id FROM t LEFT OUTER JOIN a ON t.id = ABS(a.fk12) LEFT OUTER JOIN b ON t.id = ABS(b.fk12) WHERE t.x = 1",
                SQLString.FixSQLForABSColumns(sql, new System.Collections.Generic.List<string> { "fk12" }));
        }

        [Fact]
        public void AnExternalClassPasswordWithASemicolonStaysWhole()
        {
            // The using disposes the connection once its string has been read.
            using (var connection = ServiceProvider.Provider.GetRequiredService<IExternalDataManagerService>()
                       .CreateOdbcConnectionForExternalDataSource("Sales", "reports", "pa;ss"))
            {
                // A password containing ';' is wrapped in braces, so ODBC keeps it as one PWD
                // value instead of splitting it at the semicolon.
                Assert.Equal("DSN=Sales;UID=reports;PWD={pa;ss};", connection.ConnectionString);
            }
        }
    }
}
