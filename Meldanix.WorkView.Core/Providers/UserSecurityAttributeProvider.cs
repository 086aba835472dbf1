/*
 * Returns user security attributes for a data source: either all of them from the data source
 * cache, or only those that apply to a session's user. An attribute applies when its UserGroupNum
 * is 0 or equals the ID of one of the user's groups. Service accounts get an empty list. The id
 * and group filters for sessions sit on top of that session list, so they only see attributes
 * already visible to that user.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Providers
{
    internal class UserSecurityAttributeProvider : ProviderBase, IUserSecurityAttributeProvider
    {
        public UserSecurityAttributeProvider(IDataSourceCacheProvider dataSourceCacheProvider, Internal.IUserSecurityService userSecurityService) : base(dataSourceCacheProvider, userSecurityService)
        {
        }

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IUserSecurityAttribute>();
		}

		public ICoreObjectList<IUserSecurityAttribute> GetUserSecurityAttributes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            return GetDataSourceCache(dataSourceName).GetUserSecurityAttributes();
        }

        /// <summary>
        /// A group number of zero or below yields an empty list before the name check. As a result,
        /// group 0 attributes cannot be selected through this filter.
        /// </summary>
        public ICoreObjectList<IUserSecurityAttribute> GetUserSecurityAttributes(string dataSourceName, long userGroupNum)
        {
            if (userGroupNum <= 0)
                return new CoreObjectList<IUserSecurityAttribute>();
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            return new CoreObjectList<IUserSecurityAttribute>(GetUserSecurityAttributes(dataSourceName).Where(o => o.UserGroupNum == userGroupNum));
        }

        public IUserSecurityAttribute FromID(string dataSourceName, long userSecurityAttributeId)
        {
            if (userSecurityAttributeId <= 0)
                return null;
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            return GetUserSecurityAttributes(dataSourceName).Find(userSecurityAttributeId);
        }

        public ICoreObjectList<IUserSecurityAttribute> GetUserSecurityAttributes(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            // A service account receives an empty list rather than the data source's attributes.
            if (session.User.IsServiceAccount == true)
                return new CoreObjectList<IUserSecurityAttribute>();

            CoreObjectList<IUserSecurityAttribute> list = new CoreObjectList<IUserSecurityAttribute>();
            // Walks every cached attribute. Group 0 attributes are added directly. Any other
            // attribute is added once for each of the user's groups whose ID matches. Example: a
            // user in groups 3 and 7, with attributes for groups 0, 3 and 5, keeps the attributes
            // for 0 and 3.
            foreach (IUserSecurityAttribute att in GetUserSecurityAttributes(session.DataSourceName))
            {
                if (att.UserGroupNum == 0)
                    list.Add(att);
                else
                {
                    foreach (IUserGroup group in session.User.UserGroups)
                    {
                        if (group.ID == att.UserGroupNum)
                        {
                            list.Add(att);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Filters the session-visible list, so a group the user does not belong to returns an
        /// empty list even when the data source has attributes for it.
        /// </summary>
        public ICoreObjectList<IUserSecurityAttribute> GetUserSecurityAttributes(ISession session, long userGroupNum)
        {
            if (userGroupNum <= 0)
                return new CoreObjectList<IUserSecurityAttribute>();
            Guard.VerifyArgumentNotNull(session, "session");
            return new CoreObjectList<IUserSecurityAttribute>(GetUserSecurityAttributes(session).Where(o => o.UserGroupNum == userGroupNum));
        }

        /// <summary>
        /// Searches only the attributes visible to the session's user, so the id of an attribute
        /// outside the user's groups is not found.
        /// </summary>
        public IUserSecurityAttribute FromID(ISession session, long userSecurityAttributeId)
        {
            if (userSecurityAttributeId <= 0)
                return null;
            Guard.VerifyArgumentNotNull(session, "session");
            return GetUserSecurityAttributes(session).Find(userSecurityAttributeId);
        }

        /// <summary>
        /// Looks for the name among the session user's groups only. It returns an empty string when
        /// the attribute's group is not one of them, which includes group 0.
        /// </summary>
        public string GetUserGroupName(ISession session, IUserSecurityAttribute userSecAttr)
        {
            Guard.VerifyArgumentNotNull(userSecAttr, "userSecAttr");

            foreach (IUserGroup group in session.User.UserGroups)
            {
                if (group.ID == userSecAttr.UserGroupNum)
                    return group.Name;
            }
            return string.Empty;
        }
    }
}
