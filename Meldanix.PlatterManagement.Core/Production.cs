/*
 * Public entry point that wraps the caller's dependency factory in a new FeatureFactory on each
 * call.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement.Core
{
    [ExcludeFromCodeCoverage]
    public static class Production
	{
		public static IFeatureFactory GetFactory(IDependencyFactory dependencyFactory)
		{
			return new FeatureFactory(dependencyFactory);
		}
	}
}
