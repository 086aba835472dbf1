/*
 * Builds a full-text constraint from two entries and reads the query string that its non-public
 * generator returns. The first entry is a field term for attribute 12 and the second is a
 * free-text term.
 */
using System;
using System.Reflection;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.FullText;
using Meldanix.WorkView.FullText;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The dtSearch query that a full-text filter builds from its constraints.
    /// </summary>
    public class FullTextDynamicConstraintTests
    {
        [Fact]
        public void FreeTextAfterAFieldTermIsJoinedByTheFieldTermsConnector()
        {
            // The helper comes from the shared service provider, so that provider must be set up
            // before this test runs.
            var helper = ServiceProvider.Provider.GetRequiredService<IDataObjectHelper>();
            var type = typeof(FullTextDynamicConstraint).Assembly.GetType("Meldanix.WorkView.Core.FullText.FullTextFilterConstraint");
            var constraint = new FullTextDynamicConstraint(helper);
            constraint.AddConstraint((IFullTextFilterConstraint)Activator.CreateInstance(type, helper, "meldanix",
                FullTextEntryConstraintType.SpecificAttribute, "12", wvOperator.Equal, "alpha", wvConnector.OrConnector, Meldanix.Data.ConstraintScope.None));
            constraint.AddConstraint((IFullTextFilterConstraint)Activator.CreateInstance(type, helper, "meldanix",
                FullTextEntryConstraintType.Text, "", wvOperator.Equal, "beta", wvConnector.AndConnector, Meldanix.Data.ConstraintScope.None));

            // The expected text joins the two terms with the first entry's OrConnector, and the
            // second entry's AndConnector does not appear in it; the field term is written as f12
            // contains (alpha) inside parentheses.
            var query = typeof(FullTextDynamicConstraint).GetMethod("generateDtSearchQuery", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(constraint, new object[] { false });

            Assert.Equal("(f12 contains (alpha))OR beta", query);
        }
    }
}
