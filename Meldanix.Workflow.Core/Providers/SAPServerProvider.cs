/*
 * Reads SAP server entries from the per-data-source cache and finds a single server by searching
 * that cached list for its ID.
 */
using Meldanix.Common.Core;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Providers
{
	[DependencyInjected(ServiceLifetime.Singleton, typeof(ISAPServerProvider))]
	internal class SAPServerProvider : ISAPServerProvider
	{
		private readonly IDataSourceCache _dataSourceCache;

		public SAPServerProvider(IDataSourceCache dataSourceCache)
		{
			Guard.VerifyArgumentNotNull(dataSourceCache, "dataSourceCache");
			_dataSourceCache = dataSourceCache;
		}

		public ICoreObjectList<ISAPServer> GetSAPServers(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return _dataSourceCache.GetSAPServers(dataSourceName);
		}

		public ISAPServer GetSAPServer(string dataSourceName, long id)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// The ID is not checked and there is no zero shortcut, so any value, including zero or
			// a negative number, is passed straight to Find.
			Guard.DoNotVerify(id);
			return GetSAPServers(dataSourceName).Find(id);
		}
	}
}
