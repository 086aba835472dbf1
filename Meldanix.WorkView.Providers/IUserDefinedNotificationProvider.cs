using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of UserDefinedNotificationProvider that its callers use.
    /// </summary>
    public interface IUserDefinedNotificationProvider : IProviderBase
    {
        ICoreObjectList<IUserDefinedNotification> GetNotificationsForObject(string dataSourceName, long objectId);
    }
}
