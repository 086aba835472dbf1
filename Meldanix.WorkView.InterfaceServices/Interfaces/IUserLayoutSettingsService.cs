/*
 * Saves and deletes a user's layout overrides, passed as columnModels, for one filter in a given
 * execution context; the delete reports its outcome as a bool.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IUserLayoutSettingsService
    {
        void SaveFilterLayoutSettings(string dataSourceName, long userID, long filterID, FilterExecutionContext context, IEnumerable<IFilterUserOverrideModel> columnModels);

        bool DeleteFilterLayoutSettings(string dataSourceName, long userID, long filterID, FilterExecutionContext context);
    }
}
