/*
 * Serves web service info records from the data-source-wide cache, either as the full list or as
 * one entry by ID.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
  [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IWebServiceInfoProvider))]
  internal class WebServiceInfoProvider : IWebServiceInfoProvider
  {
    private readonly IDataSourceCache _dataSourceCache;

    public WebServiceInfoProvider(IDataSourceCache dataSourceCache)
    {
      Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
      this._dataSourceCache = dataSourceCache;
    }

    public IWebServiceInfo GetWebServiceInfo(string dataSourceName, long id)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      // Unlike the other ID lookups, ID 0 is not short-circuited: any ID, including 0 or a
      // negative one, goes to Find.
      Guard.DoNotVerify(id);
      return this.GetWebServiceInfos(dataSourceName).Find(id);
    }

    public Meldanix.ICoreObjectList<IWebServiceInfo> GetWebServiceInfos(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      return this._dataSourceCache.GetWebServiceInfos(dataSourceName);
    }
  }
}
