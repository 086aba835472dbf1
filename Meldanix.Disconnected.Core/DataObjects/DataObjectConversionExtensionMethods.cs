/*
 * Copies a UserInfoDataObject's LocalID, Name, RealName, DisplayName and EmailAddress into a new
 * UserDataObject. LocalID maps to usernum and Name to username.
 */
using Meldanix.Common.Core.Data;

namespace Meldanix.Disconnected.Core.DataObjects
{
	internal static class DataObjectConversionExtensionMethods
	{
		internal static IUserDataObject ConvertToDataObject(this UserInfoDataObject userInfo)
		{
			return new UserDataObject
			{
				usernum = userInfo.LocalID,
				username = userInfo.Name,
				realname = userInfo.RealName,
				DisplayName = userInfo.DisplayName,
				EmailAddress = userInfo.EmailAddress
			};
		}
	}
}
