/*
 * Builds a security resolver through its first constructor, passing null for most of its services,
 * then asks about a filter that its filter provider cannot return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The filter access check that a filter's results pass before they reach a user, and the
    /// per-user answers it keeps.
    /// </summary>
    public class SecurityResolverTests
    {
        [Fact]
        public void AFilterFoundMissingWithoutAnErrorStillFailsItsValidation()
        {
            var constructor = typeof(ISecurityResolver).Assembly.GetType("Meldanix.WorkView.Core.Services.SecurityResolver").GetConstructors()[0];
            Type[] types = constructor.GetParameters().Select(p => p.ParameterType).ToArray();
            var accessMap = new Dictionary<long, Dictionary<long, bool>>();
            // Every member of the cache answers with the same empty map, so no earlier answer is
            // held for user 5.
            object cache = Fakes.Of(types[5].GetMethod("GetPrivateDataSourceCache").ReturnType, (name, args) => accessMap);
            object caches = Fakes.Of(types[5], (name, args) => cache);
            // Every member of this filter provider returns null, so filter 9 is looked up without
            // any error.
            object providers = Fakes.Of(types[6], (name, args) => name == "get_FilterProvider" ? Fakes.Of<IFilterProvider>() : null);
            var resolver = (ISecurityResolver)constructor.Invoke(new object[] { "ds", SecurityContext.Normal, null, null, null, caches, providers, null });
            IUser user = Fakes.Of<IUser>((name, args) => name == "get_ID" ? (object)5L : null);

            // Access is refused, and validation throws ApplicationException even though no lookup
            // failed.
            Assert.False(resolver.HasAccessToFilter(user, 9, false));
            Assert.Throws<ApplicationException>(() => resolver.ValidateAccessToFilter(user, 9));
        }
    }
}
