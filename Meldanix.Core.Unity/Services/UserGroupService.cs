/*
 * Serves GetUsersGroups: it parses the requested UserID, finds the user either in the datasource's
 * cached user info or by a direct lookup, and returns that user's groups as an ElementList. Both
 * ConvertUserGroupsToElemList overloads build the list through ElementBuilderFactory and throw on
 * a null argument or a null result.
 */
using System;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Unity;

namespace Meldanix.Core.Unity.Services
{
	[ServiceClass(typeof(UnityProvider), "UserGroup")]
	internal class UserGroupService : ServiceClassBase
	{
		[ServiceMethod("GetUsersGroups")]
		[ServiceParameter("UserID", true, ServiceParameterDirection.In)]
		[ServiceParameter("UseCachedInformation", false, ServiceParameterDirection.In)]
		[ServiceParameter("UserGroups", true, ServiceParameterDirection.Out)]
		private void getUsersGroups()
		{
			ServiceUtility.RequireSession(base.Session);
			// Defaults to true, so the cached user info is used unless the client explicitly sends
			// false.
			bool requestProperty = base.GetRequestProperty("UseCachedInformation", true);
			long num;
			// UserID must arrive as a string. A number or a missing value becomes null through the
			// as-cast and fails TryParse, so "42" parses but a numeric 42 throws FormatException.
			if (!long.TryParse(base.SoaRequest["UserID"] as string, out num))
			{
				throw new FormatException("UserID was not in the correct format");
			}
			UserInfo userInfo = null;
			if (requestProperty)
			{
				userInfo = CachedUserInfoProvider.GetCachedUserInfo(base.Session.DataSourceName).Find(num);
			}
			else
			{
				userInfo = UserInfo.FromID(base.Session, num);
			}
			// Either lookup can return null, for example for an ID the cache does not hold; that
			// case ends in ArgumentException.
			if (userInfo == null)
			{
				throw new ArgumentException("The user for the specified UserID cannot be found");
			}
			UserGroupInfoList userGroupInfos = userInfo.GetUserGroupInfos(base.Session);
			base.SoaResponse.AddParameter("UserGroups", UserGroupService.ConvertUserGroupsToElemList(userGroupInfos));
		}

		internal static ElementList ConvertUserGroupsToElemList(UserGroupInfoList userGroups)
		{
			Guard.VerifyArgumentNotNull<UserGroupInfoList>(userGroups, "userGroups");
			ElementList elementList = ElementBuilderFactory.GetElementBuilder<UserGroupInfo>(new string[0]).CreateElementList(userGroups);
			if (elementList == null)
			{
				throw new ApplicationException("Unable to convert usergroup collection to ElementList");
			}
			return elementList;
		}

		internal static ElementList ConvertUserGroupsToElemList(UserGroupList userGroups)
		{
			Guard.VerifyArgumentNotNull<UserGroupList>(userGroups, "userGroups");
			ElementList elementList = ElementBuilderFactory.GetElementBuilder<UserGroup>(new string[0]).CreateElementList(userGroups);
			if (elementList == null)
			{
				throw new ApplicationException("Unable to convert usergroup collection to ElementList");
			}
			return elementList;
		}
	}
}
