/*
 * Issues and checks short-lived access tokens that tie a media item to a user, each stored as an
 * mpaccesstoken row behind the properties below. CreateAccessToken fills a new token with a random
 * name and an expiry one day past the data source's clock, inserts it through the registered
 * IMediaAccessTokenDataAccess and returns only the name. IsValid first purges expired rows at most
 * once per purge period per process, under a static lock. It then looks the token up by name and
 * media identifier and deletes it if it has expired.
 */
using System;
using FenteLor;
using Meldanix.Logging;
using Meldanix.Common.Core.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Meldanix.Core.Media.Data;
using Meldanix.Data.Legacy;
using Meldanix.Diagnostics;
using Meldanix.Core.Configuration;
using System.Runtime.Remoting;

namespace Meldanix.Core.Media.Data
{
    public class MediaAccessToken : CoreDataObjectContainerSessionBased<mpaccesstoken>
    {
        /// <summary>
        /// Time of the last purge by the local UTC clock; starting at MinValue makes the first
        /// IsValid call in the process purge.
        /// </summary>
        private static DateTime _lastPurgeExpiredTime = DateTime.MinValue;
        private static object _purgeLock = new object();
        /// <summary>
        /// Minimum number of minutes between purges run by IsValid.
        /// </summary>
        private const int _purgeTimePeriod = 15;
        /// <summary>
        /// Read once when the type is initialized, from the table definition of the name column,
        /// and passed to CreateUniqueBase64Name as the length of each new token name.
        /// </summary>
        private static int _nameLength = MediaUtilities.GetColumnWidthFromTableDefinition<mpaccesstoken>(mpaccesstoken.Columns.MPACCESSTOKENNAME);

		#region Construction

        public MediaAccessToken() {}

		/// <summary>
		/// Create a MediaAccessToken with the given session
		/// </summary>
		/// <param name="session">Session</param>
		public MediaAccessToken(Session session)
			: this()
		{
			this.Session = session;
		}

		/// <summary>
		/// Create a MediaAccessTokenItem using a backing mpaccesstoken object
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="token">Backing mpaccesstoken, to back object container</param>
		public MediaAccessToken(Session session, mpaccesstoken token)
			: this()
		{
			this.Session = session;
			// Wraps an already loaded row instead of a new one, so the properties read and write
			// that row.
			dataObject = token;
		}

		#endregion

        #region Properties

        public string Name
        {
            get { return dataObject.mpaccesstokenname; }
            set { dataObject.mpaccesstokenname = value; }
        }

        public long MediaID
        {
            get { return dataObject.mpmedianum; }
            set { dataObject.mpmedianum = value; }
        }

        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        public DateTime Expiration
        {
            get { return dataObject.expirationtime; }
            set { dataObject.expirationtime = value; }
        }

        #endregion

        public static string CreateAccessToken(Session session, long mediaID, long userID)
        {
            MediaAccessToken newToken = new MediaAccessToken(session);
            newToken.MediaID = mediaID;
            newToken.UserID = userID;
            newToken.CreateNewTokenName();
            // Expiry is based on the data source's time rather than the local clock, which matches
            // the check in IsValid.
            DateTime utcNow = DataSource.GetDataSourceTime(session.DataSourceName);
            newToken.Expiration = utcNow.AddDays(1);

            IMediaAccessTokenDataAccess dataAccess = MediaAccessTokenDataAccessRegistry.Instance.GetService().Create(session);
            dataAccess.InsertAccessToken(newToken);
            return newToken.Name;
        }

        public static string CreateAccessToken(Session session, string mediaIdentifier, long userID)
        {
            MediaItem mediaItem = MediaItem.GetMediaItem(session.DataSourceName, mediaIdentifier);
            return CreateAccessToken(session, mediaItem.ID, userID);
        }

        public static bool IsValid(Session session, string tokenName, string mediaIdentifier)
        {
            bool isValid = false;
            IMediaAccessTokenDataAccess dataAccess = MediaAccessTokenDataAccessRegistry.Instance.GetService().Create(session);
            lock (_purgeLock)
            {
                // Purges once the period has elapsed. With the last purge at 10:00 and a period of
                // 15, the deadline is 10:15, so a call at 10:14 skips and a call at 10:15 purges.
                // Checking and updating the time inside the lock lets only one concurrent caller
                // run the purge.
                if (DateTime.Compare(_lastPurgeExpiredTime.AddMinutes(_purgeTimePeriod), DateTime.UtcNow) <= 0)
                {
                    _lastPurgeExpiredTime = DateTime.UtcNow;
                    dataAccess.PurgeExpiredTokens();
                }
            }

            MediaAccessToken token = dataAccess.GetAccessToken(tokenName, mediaIdentifier);
            if (token != null)
            {
                // A token whose expiry equals the data source time is still valid; a later time
                // deletes the row and leaves the result false.
                if (DataSource.GetDataSourceTime(token.Session.DataSourceName) > token.Expiration)
                {
                    dataAccess.DeleteAccessToken(token.Name);
                }
                else
                {
                    isValid = true;
                }
            }

            return isValid;
        }

        private void CreateNewTokenName()
        {
            Name = Common.Core.Media.MediaUtility.CreateUniqueBase64Name(_nameLength);
        }
    }

    public class MediaAccessTokenList : DataObjectList<MediaAccessToken> { }
}
