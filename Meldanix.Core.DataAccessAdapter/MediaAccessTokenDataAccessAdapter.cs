/*
 * Stores, finds and purges media access tokens through an IMediaAccessTokenContext. The factory
 * builds a context from the session's data source name, or takes a supplied one, and wraps it in
 * the adapter. The adapter converts domain tokens to mpaccesstoken rows on write and wraps lookup
 * rows in MediaAccessToken on read.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Media.Data;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MediaAccessTokenDataAccessAdapterFactory : IMediaAccessTokenDataAccessFactory
    {
        public Media.Data.IMediaAccessTokenDataAccess Create(Session session)
        {
            return Create(session, MediaAccessTokenContext.Create(session.DataSourceName));
        }

        public Media.Data.IMediaAccessTokenDataAccess Create(Session session, IMediaAccessTokenContext context)
        {
            return new MediaAccessTokenDataAccessAdapter(session, context);
        }
    }

    internal class MediaAccessTokenDataAccessAdapter : Media.Data.IMediaAccessTokenDataAccess
    {
        string _dataSourceName;
        Session _session;
        IMediaAccessTokenContext _context;

        public MediaAccessTokenDataAccessAdapter(Session session, IMediaAccessTokenContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        public void InsertAccessToken(MediaAccessToken token)
        {
            var schemaToken = token.As<MediaAccessToken, mpaccesstoken>();
            _context.InsertMPAccessToken(schemaToken);
        }

        public void DeleteAccessToken(string name)
        {
            _context.DeleteMPAccessTokenByName(name);
        }

        /// <summary>
        /// Returns null when the context finds no row for this name and media identifier pair;
        /// otherwise the row is wrapped with the current session.
        /// </summary>
        public Media.Data.MediaAccessToken GetAccessToken(string name, string mediaIdentifier)
        {
            Media.Data.MediaAccessToken levelArg = null;
            var lookUp = _context.GetAccessTokenLookUp(name, mediaIdentifier);
            if (lookUp != null)
            {
                levelArg = new MediaAccessToken(_session, lookUp);
            }
            return levelArg;
        }

        public void PurgeExpiredTokens()
        {
            // The cutoff is read from the database rather than the local clock, and is then passed
            // to the delete.
            var currentTimestamp = _context.GetDatabaseDateTimeOffset();
            _context.DeleteExpiredTokens(currentTimestamp);
        }
    }
}
