using Meldanix.Data;
using FenteLor;
using System.Linq;
using StaticQuery = Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Reads and updates the stored credentials of publishing servers. Password and init vector are
    /// written as a pair so that an encrypted value always stays with its matching vector.
    /// </summary>
    public class MediaCredentialContext : IMediaCredentialContext
    {
        #region Private Members
        /// <summary>
        /// Set once in the constructor. Every query in this class runs through it.
        /// </summary>
        private DatabaseContext _context;
        #endregion

        #region Static Queries
        /// <summary>
        /// A query to gets a credential by the name and publish server
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _credentialQueryByNameAndPublishServer =
            StaticQuery.Select
                .From<mpcredential>()
                    .InnerJoin<mppublishsrvrxcred>().On.Column(mpcredential.Columns.MPCREDENTIALNUM).Equals.Column(mppublishsrvrxcred.Columns.MPCREDENTIALNUM)
                    .InnerJoin<mppublishserver>().On.Column(mppublishserver.Columns.MPPUBLISHSRVRNUM).Equals.Column(mppublishsrvrxcred.Columns.MPPUBLISHSRVRNUM)
                .Where.Column(mpcredential.Columns.MPAUTHNAME).Equals.Value
                    .And.Column(mppublishserver.Columns.MPPUBLISHSERVERNAME).Equals.Value
                .EndQuery;
        /// <summary>
        /// A query to gets a credential by name only
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _credentialQueryByName =
            StaticQuery.Select
                .From<mpcredential>()
                .Where.Column(mpcredential.Columns.MPAUTHNAME).Equals.Value
                .EndQuery;
        /// <summary>
        /// Query to update a credential object based on its name
        /// </summary>
        private static readonly Meldanix.Data.IModifierQuery _credentialQueryUpdateByName =
            Meldanix.Data.Update<mpcredential>
                .Set.Column(mpcredential.Columns.MPAUTHPASSWORD).Equals.Value
                        .Column(mpcredential.Columns.MPINITVECTOR).Equals.Value
                .Where.Column(mpcredential.Columns.MPAUTHNAME).Equals.Value
            .EndQuery;
        /// <summary>
        /// Query to update a credential object for the media
        /// </summary>
        private static readonly Meldanix.Data.IModifierQuery _credentialQueryClearForAllMediaPublishers =
            Meldanix.Data.Update<mpcredential>
                .Set.Column(mpcredential.Columns.MPAUTHPASSWORD).Equals.Value
                        .Column(mpcredential.Columns.MPINITVECTOR).Equals.Value
                .Where.Column(mpcredential.Columns.MPCREDENTIALNUM).InQuery
                    (
                        StaticQuery.Select.Columns(mppublishsrvrxcred.Columns.MPCREDENTIALNUM)
                            .From<mppublishsrvrxcred>()
                        .EndQuery
                    )
            .EndQuery;
        #endregion

        #region Private Constructor

        /// <summary>
        /// Internal; external callers obtain instances through Create.
        /// </summary>
        internal MediaCredentialContext(DatabaseContext context)
        {
            _context = context;
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Creates a media credential context object
        /// </summary>
        /// <param name="dataSourceName">The data source name to use for the database connection, if any</param>
        public static IMediaCredentialContext Create(string dataSourceName)
        {
            // Opens a database context for the named data source and hands it to the overload
            // below.
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IMediaCredentialContext Create(DatabaseContext context)
        {
            return new MediaCredentialContext(context);
        }

        /// <summary>
        /// Retrieves the mp credential from the database using the authentication name and the publish server name.
        /// </summary>
        /// <param name="authenticationName">The authentication name to search for.</param>
        /// <param name="publishServerName">The publish server name to search for.</param>
        /// <returns>The found mp credential, null if not found.</returns>
        public mpcredential GetCredentialByNameAndPublishServer(string authenticationName, string publishServerName)
        {
            // The two joins link a credential to a server through the cross-reference table, so a
            // credential with no link to the named server is not found even when its name matches.
            return _context.Execute(_credentialQueryByNameAndPublishServer, authenticationName, publishServerName)
                .Select(x => x.GetDataObject<mpcredential>()).FirstOrDefault();
        }

        /// <summary>
        /// Retrieves the mp credential from the database using the authentication name.
        /// </summary>
        /// <param name="authenticationName">The authentication name to search for.</param>
        /// <returns>The found mp credential, null if not found.</returns>
        public mpcredential GetCredentialByName(string authenticationName)
        {
            // Ignores the server, so if several credentials share a name, the first one returned
            // is taken.
            return _context.Execute(_credentialQueryByName, authenticationName)
                .Select(x => x.GetDataObject<mpcredential>()).FirstOrDefault();
        }

        /// <summary>
        /// Updates the mp credentials in the database using the authentication name
        /// </summary>
        /// <param name="password">The credentials password.</param>
        /// <param name="initVector">The associated init vector.</param>
        /// <param name="authenticationName">The authentication name of the mp credential to update.</param>
        public long UpdateCredential(string password, string initVector, string authenticationName)
        {
            // Arguments bind in query order: password, init vector, then the name in the WHERE
            // clause. Every credential with that name is updated.
            return _context.Execute(_credentialQueryUpdateByName, password, initVector, authenticationName);
        }

        /// <summary>
        /// Updates all mp credentials for the media
        /// </summary>
        /// <param name="authPassword">The encrypted password.</param>
        /// <param name="initVector">The associated init vector.</param>
        public long UpdateCredentialForAllMediaPublishers(string authPassword, string initVector)
        {
            // Writes the same password and vector to every credential listed in the server
            // cross-reference table, whichever server it belongs to. Credentials without such a
            // link are not touched.
            return _context.Execute(_credentialQueryClearForAllMediaPublishers, authPassword, initVector);
        }
        #endregion
    }
}
