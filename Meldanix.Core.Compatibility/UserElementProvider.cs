/*
 * Lists users for a context: the logged-on users, every cached user, one user by ID, or the
 * members of a user group. The ID overload resolves "user" and "usergroup" through the cached user
 * and user group providers of the session's data source and throws InvalidOperationException when
 * the ID is not found. The object overload wraps each resulting UserInfo as an element, and
 * unknown context names, including an empty one, give an empty list.
 */
using System;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Provides an ElementProvider implementation to retrieve <see cref="UserInfo"/> objects. 
	/// </summary>
	internal class UserElementProvider : ElementProvider
	{
		private static string[] _collections = { "User" };
		/// <summary>
		/// Unlike several other providers, the empty string is not listed and has no branch, so it
		/// ends in the default case.
		/// </summary>
		private static string[] _contexts = { "loggedOn", "none", "user", "userGroup" };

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
				// Neither the logged-on nor the none context needs an object, so null is passed
				// on.
				case "loggedon":
				case "none":
					return GetElements<Telement, TelementList>(session, contextType, null, properties);

				case "user":
					// Users are looked up in the data source's cached user information, not
					// through the session.
					UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(contextID);
					if (userInfo == null)
					{
						throw new InvalidOperationException("User found with ID: " + contextID.ToString());
					}
					return GetElements<Telement, TelementList>(session, contextType, userInfo, properties);

				case "usergroup":
					UserGroupInfo userGroupInfo = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(session.DataSourceName).Find(contextID);
					if (userGroupInfo == null)
					{
						throw new InvalidOperationException("UserGroup found with ID: " + contextID.ToString());
					}
					return GetElements<Telement, TelementList>(session, contextType, userGroupInfo, properties);

				default:
					// Unknown context names, including the empty string, return an empty "User"
					// list.
					return MakeList<TelementList>(session, "User");
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
		{
			TelementList elements = MakeList<TelementList>(session, "User");
			switch (contextType.ToLowerInvariant())
			{
				case "loggedon":
					// Logged-in users are fetched through the session, whereas the none context
					// reads all cached users of the data source.
					foreach (UserInfo user in CachedUserInfoProvider.GetLoggedInUsers(session))
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, user, elements);
					}
					break;
				case "none":
					foreach (UserInfo user in CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).AllUsers)
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, user, elements);
					}
					break;
				case "user":
					{
						UserInfo user = Get<UserInfo>(context);
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, user, elements);
						break;
					}
				case "usergroup":
					{
						UserGroupInfo userGroupInfo = Get<UserGroupInfo>(context);
						SystemProperties systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
						// Group members are fetched with the system's institution level and the
						// current user's InstitutionalSuperUser setting, so the same group can
						// yield different members for different callers.
						foreach (UserInfo user in userGroupInfo.GetMemberUserInfo(systemProperties.InstitutionLevel, session.User.Settings.InstitutionalSuperUser))
						{
							ElementProviderUtility<Telement, TelementList>.CreateElement(session, user, elements);
						} break;
					}
			}
			return elements;
		}
	}
}
