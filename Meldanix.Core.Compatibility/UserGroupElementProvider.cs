/*
 * Lists user groups for a context: every cached group, the groups of one user, or one group by ID.
 * The ID overload resolves "user" and "usergroup" through the cached user and user group providers
 * of the session's data source and throws InvalidOperationException when the ID is not found. The
 * object overload wraps each UserGroupInfo as an element; unknown context names, including an
 * empty one, give an empty list.
 */
using System;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Provides an ElementProvider implementation to retrieve <see cref="UserGroupInfo"/> objects. 
	/// </summary>
	internal class UserGroupElementProvider : ElementProvider
	{
		private static string[] _collections = { "userGroup" };
		/// <summary>
		/// The empty string is not a recognised context here and falls through to the default
		/// branch.
		/// </summary>
		private static string[] _contexts = { "none", "user", "userGroup" };

		internal override string[] CollectionTypes
		{
			get { return _collections; }
		}

		internal override string[] ContextTypes
		{
			get { return _contexts; }
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			switch (contextType.ToLowerInvariant())
			{
				case "none":
					// The none context lists all groups, so no object is loaded and the ID is
					// ignored.
					return GetElements<Telement, TelementList>(session, contextType, null, properties);

				case "user":
					// The user is found in the data source's cached user information before its
					// groups are read.
					UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(contextID);
					if (userInfo == null)
					{
						throw new InvalidOperationException("User found with ID: " + contextID.ToString());
					}
					return GetElements<Telement, TelementList>(session, contextType, userInfo, properties);

				case "usergroup":
					// The group ID is resolved in the cached group information; the object
					// overload then returns just that group.
					UserGroupInfo userGroupInfo = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(session.DataSourceName).Find(contextID);
					if (userGroupInfo == null)
					{
						throw new InvalidOperationException("UserGroup found with ID: " + contextID.ToString());
					}
					return GetElements<Telement, TelementList>(session, contextType, userGroupInfo, properties);


				default:
					// Unknown context names return an empty "UserGroup" list.
					return MakeList<TelementList>(session, "UserGroup");
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
		{
			TelementList elements = MakeList<TelementList>(session, "UserGroup");
			switch (contextType.ToLowerInvariant())
			{
				case "none":
					// Lists every group in the data source's cached group information.
					foreach (UserGroupInfo ug in CachedUserGroupInfoProvider.GetCachedUserInfoGroups(session.DataSourceName).AllUserGroups)
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, ug, elements);
					}
					break;
				case "user":
					UserInfo user = Get<UserInfo>(context);
					// The user's groups are fetched through the session rather than through the
					// cache.
					UserGroupInfoList userGroups = user.GetUserGroupInfos(session);
					foreach (UserGroupInfo ug in userGroups)
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, ug, elements);
					}
					break;
				case "usergroup":
					UserGroupInfo userGroup = Get<UserGroupInfo>(context);
					// The "usergroup" context always yields exactly one element.
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, userGroup, elements);
					break;
			}

			return elements;
		}
	}
}
