/*
 * Records, checks and removes a user's notification subscription for a single object in a data
 * source, passing each call on to the injected data access.
 */
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
	internal class UserDefinedNotificationService : IUserDefinedNotificationService
	{
		private readonly IUserDefinedNotificationDataAccess _userNotificationDataAccess;

		public UserDefinedNotificationService( IUserDefinedNotificationDataAccess userNotificationDataAccess )
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull( userNotificationDataAccess, nameof(userNotificationDataAccess) );
			_userNotificationDataAccess = userNotificationDataAccess;
		}

		public void Delete( string dataSourceName, long objectId, long userNum )
		{
			_userNotificationDataAccess.Delete( dataSourceName, objectId, userNum );
		}

		public bool UserIsSubscribed( string dataSourceName, long objectID, long userNum )
		{
			// A user counts as subscribed when a row exists for that object and user.
			return _userNotificationDataAccess.GetForObjectAndUser( dataSourceName, objectID, userNum ) != null;
		}

		public void CreateAndInsertNotificationForObject( string dataSourceName, long objectId, long userNum )
		{
			// Returning early keeps a second call from inserting another row for the same object
			// and user; a new row gets its key from the key generator for the rmusernotification
			// table.
			if( UserIsSubscribed( dataSourceName, objectId, userNum ) ) return;
			var dao = new rmusernotification
			{
				objectid = objectId,
				usernum = userNum,
				usernotificationnum = KeyGenerator.GenerateKey<rmkey>( dataSourceName, "rmusernotification" )
			};
			_userNotificationDataAccess.Insert( dataSourceName, dao );
		}
	}
}
