using FenteLor;
using System;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IMediaAccessTokenContext. This interface is used to abstract OpenContext's media access token data access down to a series of static queries.
    /// </summary>
    public interface IMediaAccessTokenContext
    {
        /// <summary>
        /// Inserts a media access token into token database.
        /// </summary>
        /// <param name="token">Media access token</param>
        void InsertMPAccessToken(mpaccesstoken token);

        /// <summary>
        /// Deletes a media access token from database
        /// </summary>
        /// <param name="name">Media access token name</param>
        void DeleteMPAccessTokenByName(string name);

        /// <summary>
        /// Gets media access token
        /// </summary>
        /// <param name="name">Access token name</param>
        /// <param name="mediaIdentifier">Media Identifier</param>
        /// <returns>Returns null if media access token isn't found</returns>
        mpaccesstoken GetAccessTokenLookUp(string name, string mediaIdentifier);

        /// <summary>
        /// Deletes expired media access token
        /// </summary>
        /// <param name="now">DateTime representing now</param>
        void DeleteExpiredTokens(DateTime now);

        /// <summary>
        /// Returns the datetime from the database
        /// </summary>
        DateTime GetDatabaseDateTimeOffset();
    }
}
