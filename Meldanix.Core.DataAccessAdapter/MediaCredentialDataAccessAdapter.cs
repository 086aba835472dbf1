/*
 * Reads and updates media publisher credentials through an IMediaCredentialContext. The factory
 * either builds the context from the session's data source name or accepts one. The adapter wraps
 * found rows in MediaCredential objects tied to the session and returns null when nothing matches.
 * The update methods report success as a count of affected rows above zero.
 */
using Meldanix.Core.Media.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MediaCredentialDataAccessAdapterFactory
        : IMediaCredentialDataAccessFactory
    {
        public IMediaCredentialCoreDataAccess Create(Session session)
        {
            return Create(session, MediaCredentialContext.Create(session.DataSourceName));
        }

        public IMediaCredentialCoreDataAccess Create(Session session, IMediaCredentialContext context)
        {
            return new MediaCredentialDataAccessAdapter(session, context);
        }
    }

    internal class MediaCredentialDataAccessAdapter : IMediaCredentialCoreDataAccess
    {
        private Session _session;
        private IMediaCredentialContext _context;

        internal MediaCredentialDataAccessAdapter(Session session, IMediaCredentialContext context)
        {
            _session = session;
            _context = context;
        }

        public MediaCredential GetMediaCredential(string authenticationName, string publishServerName)
        {
            MediaCredential levelArg = null;
            var credentialobj = _context.GetCredentialByNameAndPublishServer(authenticationName, publishServerName);
            if (credentialobj != null)
            {
                levelArg = new MediaCredential(_session, credentialobj);
            }
            return levelArg;
        }

        public MediaCredential GetMediaCredential(string authenticationName)
        {
            MediaCredential levelArg = null;
            var credentialObj = _context.GetCredentialByName(authenticationName);
            if (credentialObj != null)
            {
                levelArg = new MediaCredential(_session, credentialObj);
            }
            return levelArg;
        }

        public bool UpdateMediaCredential(string name, string password, string initVector)
        {
            // The context takes its values in the order password, init vector, name, which differs
            // from this method's parameter order. The result is true only when at least one row
            // changed.
            return _context.UpdateCredential(password, initVector, name) > 0;
        }

        public bool ClearMediaCredentialsForAllMediaPublishers()
        {
            // Writes empty strings for both values across all publishers and returns false when no
            // row was affected.
            return _context.UpdateCredentialForAllMediaPublishers(string.Empty, string.Empty) > 0;
        }
    }
}
