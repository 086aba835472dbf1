/*
 * Reads user forms from the data-source-wide cache, either as the whole list for a data source or
 * as one form found by ID.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
  [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IUserFormProvider))]
  internal class UserFormProvider : Meldanix.Workflow.Providers.IUserFormProvider
  {
    private readonly IDataSourceCache _dataSourceCache;

    public UserFormProvider(IDataSourceCache dataSourceCache)
    {
      Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
      this._dataSourceCache = dataSourceCache;
    }

    public IUserForm GetUserForm(string dataSourceName, long id)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));
      // ID 0 means no form and returns null without reading the cache; any other ID goes through
      // GetUserForms and Find.
      if (id == 0L)
        return (IUserForm) null;
      return this.GetUserForms(dataSourceName).Find(id);
    }

    public Meldanix.ICoreObjectList<IUserForm> GetUserForms(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      return this._dataSourceCache.GetUserForms(dataSourceName);
    }
  }
}
