/*
 * Reads repository properties from the per-data-source cache; a single property is found by
 * searching the full cached list for its ID.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Providers
{
	[DependencyInjected(ServiceLifetime.Singleton, typeof(IRepositoryPropertyProvider))]
	internal class RepositoryPropertyProvider : IRepositoryPropertyProvider
	{
		private readonly IDataSourceCache _dataSourceCache;

		public RepositoryPropertyProvider(IDataSourceCache dataSourceCache)
		{
			Guard.VerifyArgumentNotNull(dataSourceCache, "dataSourceCache");
			_dataSourceCache = dataSourceCache;
		}

		public IRepositoryProperty GetRepositoryProperty(string dataSourceName, long repPropID)
		{
			// repPropID is not checked here, and dataSourceName is validated inside
			// GetAllRepositoryProperties before the cache is read.
			return GetAllRepositoryProperties(dataSourceName).Find(repPropID);
		}

		public ICoreObjectList<IRepositoryProperty> GetAllRepositoryProperties(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return _dataSourceCache.GetRepositoryProperties(dataSourceName);
		}
	}
}
