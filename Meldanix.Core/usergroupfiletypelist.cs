using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    public class UserGroupFileTypeList : DataObjectList<UserGroupFileType>
    {
        private static DatasourceLoader<UserGroupFileTypeList> _loader = new DatasourceLoader<UserGroupFileTypeList>(LoadFileTypes);

        private static UserGroupFileTypeList LoadFileTypes(String dataSourceName)
        {
            // The list is made read-only before it goes into the shared cache, so callers cannot
            // change the cached copy.
            UserGroupFileTypeList list = UserGroupFileTypeDataAccessRegistry.Instance.GetService().Create( dataSourceName ).GetAllowedFileTypes();
            list.MakeReadOnly();
            return list;
        }

        /// <summary>
        /// This method will return a cached and unmodifiable list of the allowed file types.
        /// </summary>
        /// <param name="dataSourceName">the data source for which to return the list</param>
        /// <returns>a read-only list of the allowed file types</returns>
        public static UserGroupFileTypeList GetCachedList(String dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection<UserGroupFileTypeList>(dataSourceName, _loader, CacheKey.AllowedFileTypesUserGroup);
        }

        /// <summary>
        /// Returns a list of the file types for which the user's user groups has access.
        /// </summary>
        /// <param name="dataSourceName">the data source</param>
        /// <param name="currentUser">the user whose user groups are checked</param>
        /// <returns>list of allowed file type entries</returns>
        public static IEnumerable<UserGroupFileType> GetAllowedFileTypeIdsForUser(String dataSourceName, User currentUser)
        {
            UserGroupList userGroups = currentUser.GetUserGroups();

            // Evaluated lazily: group membership is read now, but the cached list is filtered only
            // when the result is enumerated.
            return from filexgroup in GetCachedList(dataSourceName)
                   where userGroups.Any(@group => @group.ID == filexgroup.UserGroupID)
                   select filexgroup;
        }
    }
}
