/*
 * Reads and updates stored media credentials for one session through four prebuilt queries, each
 * run on a fresh data operation. A credential is found either by authentication name alone or by
 * name plus publish server; the second way goes through the publish-server link table. Updates
 * overwrite the password and initialization vector, either for rows matching a name or for every
 * credential linked to a publish server. An update reports success only when at least one row
 * changed.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Select = Meldanix.Data.StaticQuery.Select;
using Update = Meldanix.Data.Update<FenteLor.mpcredential>;

namespace Meldanix.Core.Media.Data
{
    internal class MediaCredentialDataAccess : DataAccessBase, IMediaCredentialCoreDataAccess
    {
        private Session _session;

        public MediaCredentialDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        public MediaCredential GetMediaCredential(string authenticationName, string publishServerName)
        {
            MediaCredential credential = null;

            // Arguments bind in query order, authentication name and then publish server name;
            // with no match the method returns null.
            AggregateDataObject aggregateData =
                _credentialQueryByNameAndPublishServer.Execute(NewDataOperation(), authenticationName, publishServerName);

            if (aggregateData != null)
            {
                credential = new MediaCredential(_session, aggregateData.GetDataObject<mpcredential>());
            }

            return credential;
        }

        public MediaCredential GetMediaCredential(string authenticationName)
        {
            MediaCredential credential = null;

            // Matches on the name alone, so credentials under one name that are linked to
            // different publish servers are not told apart here.
            AggregateDataObject aggregateData =
                _credentialQueryByName.Execute(NewDataOperation(), authenticationName);

            if (aggregateData != null)
            {
                credential = new MediaCredential(_session, aggregateData.GetDataObject<mpcredential>());
            }

            return credential;
        }

        public bool UpdateMediaCredential(string name, string password, string initVector)
        {
            // Values bind in the order the query declares them: password and then init vector for
            // the SET clause, then name for the WHERE clause, which is why name comes last.
            return _credentialQueryUpdateByName.Execute(NewDataOperation(), password, initVector, name) > 0;
        }

        public bool ClearMediaCredentialsForAllMediaPublishers()
        {
            // Writes empty strings to both the password and the init vector; returns false when no
            // credential is linked to any publish server.
            return _credentialQueryClearForAllMediaPublishers.Execute(NewDataOperation(), string.Empty, string.Empty) >
                   0;
        }

        private static readonly IQuery _credentialQueryByNameAndPublishServer =
            Select.From<mpcredential>()
            .InnerJoin<mppublishsrvrxcred>()
            .On.Column(mpcredential.Columns.MPCREDENTIALNUM)
            .Equals.Column(mppublishsrvrxcred.Columns.MPCREDENTIALNUM)
            .InnerJoin<mppublishserver>()
            .On.Column(mppublishserver.Columns.MPPUBLISHSRVRNUM)
            .Equals.Column(mppublishsrvrxcred.Columns.MPPUBLISHSRVRNUM)
            .Where.Column(mpcredential.Columns.MPAUTHNAME).Equals.Value
            .And.Column(mppublishserver.Columns.MPPUBLISHSERVERNAME).Equals.Value
            .EndQuery;

        private static readonly IQuery _credentialQueryByName =
            Select.From<mpcredential>()
            .Where.Column(mpcredential.Columns.MPAUTHNAME).Equals.Value
            .EndQuery;

        private static readonly IModifierQuery<mpcredential> _credentialQueryUpdateByName =
            Meldanix.Data.Update<mpcredential>.Set
                .Column(mpcredential.Columns.MPAUTHPASSWORD).Equals.Value
                .Column(mpcredential.Columns.MPINITVECTOR).Equals.Value
            .Where.Column(mpcredential.Columns.MPAUTHNAME).Equals.Value
            .EndQuery;

        /// <summary>
        /// The IN subquery limits the clear to credentials listed in the publish-server link table;
        /// credentials with no link keep their values.
        /// </summary>
        private static readonly IModifierQuery<mpcredential> _credentialQueryClearForAllMediaPublishers =
            Meldanix.Data.Update<mpcredential>.Set
                .Column(mpcredential.Columns.MPAUTHPASSWORD).Equals.Value
                .Column(mpcredential.Columns.MPINITVECTOR).Equals.Value
            .Where
                .Column(mpcredential.Columns.MPCREDENTIALNUM)
                .InQuery(
                    Select.Columns(mppublishsrvrxcred.Columns.MPCREDENTIALNUM)
                          .From<mppublishsrvrxcred>()
                          .EndQuery
                ).EndQuery;
    }
}
