/*
 * A plain, mutable implementation of IUserDataObject with no validation. ConvertToDataObject fills
 * it from a UserInfoDataObject.
 */
using Meldanix.Common.Core.Data;

namespace Meldanix.Disconnected.Core.DataObjects
{
	internal sealed class UserDataObject : IUserDataObject
	{
		public long usernum { get; set; }

		public string username { get; set; }

		public string realname { get; set; }

		public string DisplayName { get; set; }

		public string EmailAddress { get; set; }
	}
}
