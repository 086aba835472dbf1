using System;
using System.Reflection;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// WorkView's report templates, report totals, external data connections and the SQL it
    /// rewrites for external classes.
    /// </summary>
    public class WorkViewReportingTests
    {
        private const BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void ALookupBlockEndsAtItsEndTag()
        {
            var related = Fakes.Of<IObject>();
            var obj = Fakes.Of<IObject>((name, args) => name == "GetRelatedObject" && (string)args[0] == "Owner" ? related : null);
            ConstructorInfo create = typeof(ReportManager).GetConstructors(Internal)[0];
            var manager = (ReportManager)create.Invoke(Array.ConvertAll(create.GetParameters(), p => Fakes.Of(p.ParameterType)));

            Assert.Equal("Owner: [x] end", manager.FilterString("Owner: <<*Owner>>[x]<<*End>> end", obj));
        }
    }
}
