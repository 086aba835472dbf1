/*
 * Stores, looks up and removes media access tokens in the session's data source, with each call
 * running one of three prebuilt queries on a fresh data operation. A lookup joins the token table
 * to the media table, so a token is found by its own name together with the media identifier. A
 * delete removes either the tokens with one name, or every token whose expiration time is at or
 * before the data source's current time.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data.StaticQuery;
using SQS = Meldanix.Data.StaticQuery.Select;
using SQD = Meldanix.Data.Delete<FenteLor.mpaccesstoken>;

namespace Meldanix.Core.Media.Data
{
    internal class MediaAccessTokenDataAccess : DataAccessBase, IMediaAccessTokenDataAccess
    {
        private Session _session;

        public MediaAccessTokenDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Hands the stored session to each session-aware object the base class attaches, so tokens
        /// built from query results carry this session; the step is skipped when the stored session
        /// is null.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        public void InsertAccessToken(MediaAccessToken token)
        {
            NewDataOperation().Insert(token);
        }

        public void DeleteAccessToken(string name)
        {
            _deleteTokenByName.Execute(NewDataOperation(), name);
        }

        public MediaAccessToken GetAccessToken(string name, string mediaIdentifier)
        {
            MediaAccessToken token = null;

            // Values bind in query order, token name first and then media identifier; a null
            // result means no matching row, and the method returns null.
            AggregateDataObject aggregateData = _tokenLookup.Execute(NewDataOperation(), name, mediaIdentifier);

            if (aggregateData != null)
            {
                token = new MediaAccessToken(_session, aggregateData.GetDataObject<mpaccesstoken>());
            }

            return token;
        }

        public void PurgeExpiredTokens()
        {
            // Takes the current time from the data source rather than from this process, so expiry
            // is judged on the same clock the stored expiration values use.
            DateTime dataSourceTime = DataSource.GetDataSourceTime(_session.DataSourceName);

            _deleteExpiredTokens.Execute(NewDataOperation(), dataSourceTime);
        }

        private static readonly IQuery _tokenLookup =
            SQS.From<mpaccesstoken>()
                .InnerJoin<mpmedia>()
                .On.Column(mpaccesstoken.Columns.MPMEDIANUM)
                .Equals.Column(mpmedia.Columns.MPMEDIANUM)
                .Where.Column(mpaccesstoken.Columns.MPACCESSTOKENNAME).Equals.Value
                .And.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
            .EndQuery;

        private IModifierQuery<mpaccesstoken> _deleteTokenByName =
            SQD.Where
                .Column(mpaccesstoken.Columns.MPACCESSTOKENNAME).Equals.Value
            .EndQuery;

        private IModifierQuery<mpaccesstoken> _deleteExpiredTokens =
            SQD.Where
                .Column(mpaccesstoken.Columns.EXPIRATIONTIME).LessThanEquals.Value
            .EndQuery;
    }
}
