/*
 * Builds named and per-user layout setting objects around new data records and hands each one the
 * injected layout data access object.
 */
using FenteLor;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Core.Canvas;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Providers
{
  [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IUnityClientLayoutProvider))]
  internal class UnityClientLayoutProvider : Meldanix.Workflow.Providers.IUnityClientLayoutProvider
  {
    private readonly IUnityClientLayoutDataAccess _unityClientLayoutDataAccess;

    public UnityClientLayoutProvider(
      IUnityClientLayoutDataAccess unityClientLayoutDataAccess)
    {
      Guard.VerifyArgumentNotNull(unityClientLayoutDataAccess, nameof(unityClientLayoutDataAccess));
      this._unityClientLayoutDataAccess = unityClientLayoutDataAccess;
    }

    public INamedLayoutSetting CreateNamedLayout(string dataSourceName, long id)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.DoNotVerify(id);
      cvswfnamedlayout dataObject = new cvswfnamedlayout();
      // An ID of zero or below gets a freshly generated legacy key for
      // LegacyKeys.CVSWFNamedLayouts, while a positive ID is used as given. For example, 0 gets a
      // new key and 42 stays 42.
      dataObject.cvswflayoutnum = id <= 0L ? KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CVSWFNamedLayouts) : id;
      return (INamedLayoutSetting) new NamedLayoutSetting(dataSourceName, dataObject, this._unityClientLayoutDataAccess);
    }

    public IUserLayoutSetting CreateUserLayout(
      string dataSourceName,
      long usernum,
      LayoutType layoutType)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      // The user number must be positive, and unlike named layouts, no key is generated here.
      Guard.VerifyArgumentGreaterThanZero(usernum, nameof(usernum));
      cvswfuserlayoutsettings dataObject = new cvswfuserlayoutsettings();
      dataObject.usernum = usernum;
      // The LayoutType value is stored as its numeric enum value in the priority field.
      dataObject.priority = (long) layoutType;
      return (IUserLayoutSetting) new UserLayoutSetting(dataSourceName, dataObject, this._unityClientLayoutDataAccess);
    }
  }
}
