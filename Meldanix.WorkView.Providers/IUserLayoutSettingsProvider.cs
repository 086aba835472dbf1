using Meldanix.WorkView.Data;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.WorkView.Providers;
using Meldanix.Common;
using System.Collections.Generic;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of UserLayoutSettingsProvider that its callers use.
    /// </summary>
    public interface IUserLayoutSettingsProvider : IProviderBase
    {
        IUserLayoutSettings GetExistingSettings(string dataSourceName, long userNum, ObjectType objectType, long objectKey, LayoutType layoutType);
    }
}
