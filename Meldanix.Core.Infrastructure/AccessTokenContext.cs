using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Context for accessing and maintaining access tokens in database.
    /// </summary>
    public class AccessTokenContext : IAccessTokenContext
    {
        /// <summary>
        /// The database context is supplied at construction and reused by every call; this class
        /// never creates a replacement for it.
        /// </summary>
        private DatabaseContext _context;

        internal AccessTokenContext(DatabaseContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// Creates the context.
        /// </summary>
        /// <param name="dataSourceName">The name of the ApplicationServer this context is connecting to</param>
        /// <returns>`new AccessTokenContext`</returns>
        public static IAccessTokenContext Create(string dataSourceName)
        {
            // Creates a fresh DatabaseContext for the named data source, then defers to the
            // overload below so both routes build the context the same way.
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates the context.
        /// </summary>
        /// <param name="context">The database context being used to query the database</param>
        public static IAccessTokenContext Create(DatabaseContext context)
        {
            return new AccessTokenContext(context);
        }

        /// <summary>
        /// Saves the specified access token.
        /// </summary>
        /// <param name="coreAccessToken">Token to be stored in Database</param>
        /// <returns>Returns <c>true</c> on success</returns>
        public bool SaveAccessToken(coreaccesstoken coreAccessToken)
        {
            return _context.Insert(coreAccessToken, false);
        }

        /// <summary>
        /// Gets all the token information.  Includes the actual token itself.
        /// </summary>
        /// <param name="accessToken">The actual token string.</param>
        /// <param name="userNum">The user account that owns this access token</param>
        /// <param name="tokenType">Token type</param>
        /// <returns>All of the token information as a Data Object</returns>
        public coreaccesstoken GetCoreAccessToken(string accessToken, long userNum, long tokenType)
        {
            // The lookup does not enforce uniqueness. If several rows match, FirstOrDefault keeps
            // only the first, and with no rows the result is null.
            return _context.Execute(_tokenLookup, accessToken, userNum, tokenType)
                .Select(x => x.GetDataObject<coreaccesstoken>())
                .FirstOrDefault();
        }

        /// <summary>
        /// Parameter values bind in the order the columns appear here: token, user, type. Execute
        /// callers must pass arguments in this same order.
        /// </summary>
        static readonly IQuery _tokenLookup = Select
            .From<coreaccesstoken>()
            .Where.Column(coreaccesstoken.Columns.ACCESSTOKEN).Equals.Value
            .And.Column(coreaccesstoken.Columns.USERNUM).Equals.Value
            .And.Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets all the token information with context.  Includes the actual token itself.
        /// </summary>
        /// <param name="accessToken">The actual token string.</param>
        /// <param name="userNum">The user account that owns this access token</param>
        /// <param name="tokenType">Token type</param>
        /// <param name="contextData">Context information associated with this token</param>
        /// <returns>All of the token information as a Data Object</returns>
        public coreaccesstoken GetCoreAccessTokenWithContext(string accessToken, long userNum, long tokenType, string contextData)
        {
            // Matches on context data too. In SQL, equality against NULL is never true, so a token
            // stored with null context data is never found through this path.
            return _context.Execute(_tokenLookupWithContext, accessToken, userNum, tokenType, contextData)
                .Select(x => x.GetDataObject<coreaccesstoken>())
                .FirstOrDefault();
        }

        /// <summary>
        /// The fourth bound value is context data and follows the same order as the Execute
        /// arguments above.
        /// </summary>
        static readonly IQuery _tokenLookupWithContext = Select
            .From<coreaccesstoken>()
            .Where.Column(coreaccesstoken.Columns.ACCESSTOKEN).Equals.Value
            .And.Column(coreaccesstoken.Columns.USERNUM).Equals.Value
            .And.Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value
            .And.Column(coreaccesstoken.Columns.CONTEXTDATA).Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets the number of existing tokens which have the given user num and context data and token type
        /// </summary>
        /// <param name="userNum">The user account that owns these tokens</param>
        /// <param name="contextData">Context information associated with these tokens</param>
        /// <param name="tokenType">Token type</param>
        public long GetExistingTokenCountForUserAndTypeNoContext(long userNum, string contextData, long tokenType)
        {
            // Unlike the exact-match count below, this one also counts tokens that have no context
            // data. For example, with two rows for the user and type, one null and one "x",
            // passing "x" counts 2 here and 1 below. FirstOrDefault followed by dereferencing
            // assumes the COUNT query always returns a row.
            return _context.Execute(_getExistingTokenCountForUserAndTypeNoContext, userNum, contextData, tokenType)
                .FirstOrDefault().GetSqlCount(coreaccesstoken.Columns.USERNUM)
                .Value;
        }

        /// <summary>
        /// The scope brackets make the OR test only context data. Without them, AND binds tighter,
        /// and the type and user filters would no longer apply to the null branch.
        /// </summary>
        static readonly IQuery _getExistingTokenCountForUserAndTypeNoContext = Select
            .Columns(FunctionExtensions.SQLCountOf(coreaccesstoken.Columns.USERNUM))
            .From<coreaccesstoken>()
            .Where.Column(coreaccesstoken.Columns.USERNUM).Equals.Value
            .And.BeginScope
            .Column(coreaccesstoken.Columns.CONTEXTDATA).Is.Null
                .Or.Column(coreaccesstoken.Columns.CONTEXTDATA).Equals.Value.EndScope
            .And.Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets the number of existing tokens which have the given user num, context data and token type
        /// </summary>
        /// <param name="userNum">The user account that owns these tokens</param>
        /// <param name="contextData">Context information associated with these tokens</param>
        /// <param name="tokenType">Token type</param>
        public long GetExistingTokenCountForUserAndType(long userNum, string contextData, long tokenType)
        {
            // Counts exact context matches only. A null contextData matches no rows under SQL
            // equality, so the result is 0.
            return _context.Execute(_getExistingTokenCountForUserAndType, userNum, contextData, tokenType)
                .FirstOrDefault().GetSqlCount(coreaccesstoken.Columns.USERNUM)
                .Value;
        }

        static readonly IQuery _getExistingTokenCountForUserAndType = Select
            .Columns(FunctionExtensions.SQLCountOf(coreaccesstoken.Columns.USERNUM))
            .From<coreaccesstoken>()
            .Where.Column(coreaccesstoken.Columns.USERNUM).Equals.Value
            .And.Column(coreaccesstoken.Columns.CONTEXTDATA).Equals.Value
            .And.Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets all the idp token information.  Includes the actual token itself.
        /// </summary>
        /// <param name="accessToken">The actual token string.</param>
        /// <param name="tokenType">Token type</param>
        /// <returns>All of the token information as a Data Object</returns>
        public coreaccesstoken GetIdpToken(string accessToken, long tokenType)
        {
            // Matches without a user number, so the token string and type alone must select the
            // row. If there are duplicates, only the first is returned.
            return _context.Execute(_idpTokenLookup, accessToken, tokenType)
                .Select(x => x.GetDataObject<coreaccesstoken>())
                .FirstOrDefault();
        }

        static readonly IQuery _idpTokenLookup = Select
            .From<coreaccesstoken>()
            .Where.Column(coreaccesstoken.Columns.ACCESSTOKEN).Equals.Value
            .And.Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the token from the database.
        /// </summary>
        /// <param name="accessToken">The actual token string.</param>
        /// <param name="userNum">The user account that owns this access token</param>
        /// <param name="tokenType">Token type</param>
        /// <returns>The number of rows removed</returns>
        public long RemoveCoreAccessToken(string accessToken, long userNum, long tokenType)
        {
            // Returns the number of deleted rows; 0 means nothing matched, and no error is raised.
            return _context.Execute(_removeTokenExplicit, accessToken, userNum, tokenType);
        }

        static readonly IModifierQuery<coreaccesstoken> _removeTokenExplicit =
            Delete<coreaccesstoken>
            .Where.Column(coreaccesstoken.Columns.ACCESSTOKEN).Equals.Value
            .And.Column(coreaccesstoken.Columns.USERNUM).Equals.Value
            .And.Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the token from the database with the context.
        /// </summary>
        /// <param name="accessToken">The actual token string.</param>
        /// <param name="userNum">The user account that owns this access token</param>
        /// <param name="tokenType">Token type</param>
        /// <param name="contextData">Context information associated with this token</param>
        /// <returns>The number of rows removed</returns>
        public long RemoveCoreAccessToken(string accessToken, long userNum, long tokenType, string contextData)
        {
            // Rows whose context data is null are never deleted by this overload, because SQL
            // equality against NULL fails.
            return _context.Execute(_removeTokenExplicitWithContext, accessToken, userNum, tokenType, contextData);
        }

        static readonly IModifierQuery<coreaccesstoken> _removeTokenExplicitWithContext =
            Delete<coreaccesstoken>
            .Where.Column(coreaccesstoken.Columns.ACCESSTOKEN).Equals.Value
            .And.Column(coreaccesstoken.Columns.USERNUM).Equals.Value
            .And.Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value
            .And.Column(coreaccesstoken.Columns.CONTEXTDATA).Equals.Value
            .EndQuery;

        /// <summary>
        /// Get a list of tokens of a certain type
        /// </summary>
        /// <param name="tokenType">Token Type</param>
        /// <returns>A list of access tokens</returns>
        public IEnumerable<coreaccesstoken> GetAllTokensOfType(long tokenType)
        {
            // The result is lazily projected, so the mapping runs each time the sequence is
            // enumerated.
            return _context.Execute(_getAllTokensOfType, tokenType).Select(x => x.GetDataObject<coreaccesstoken>());
        }

        static readonly IQuery _getAllTokensOfType = Select
            .From<coreaccesstoken>()
            .Where.Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Extends the specified token to a new expiration, keeping the Token <see cref="coreaccesstoken.Columns.ACCESSTOKEN"/>
        /// </summary>
        /// <param name="newExpiration">The new expiration time for the supplied token(s)</param>
        /// <param name="accessToken">The actual token string</param>
        /// <param name="expirationTime">The current expiration time</param>
        /// <param name="userNum">The <see cref="coreaccesstoken.Columns.USERNUM"/> or all tokens to extend</param>
        /// <param name="tokenType">Token type</param>
        /// <returns>The number of rows that were updated</returns>
        public long ExtendTokenExplicit(DateTime newExpiration, string accessToken, DateTime expirationTime, long userNum, long tokenType)
        {
            // The current expiration time acts as a guard. If another caller changed the expiry
            // first, no row matches and 0 is returned, so callers should check the count.
            return _context.Execute(_extendTokenExplicit, newExpiration, accessToken, expirationTime, userNum, tokenType);
        }

        /// <summary>
        /// The Set value binds first, then the Where values in order. That is why newExpiration
        /// comes before expirationTime in the Execute call.
        /// </summary>
        static readonly IModifierQuery<coreaccesstoken> _extendTokenExplicit =
            Update<coreaccesstoken>
            .Set.Column(coreaccesstoken.Columns.EXPIRATIONTIME).Equals.Value
            .Where.Column(coreaccesstoken.Columns.ACCESSTOKEN).Equals.Value.And
                .Column(coreaccesstoken.Columns.EXPIRATIONTIME).Equals.Value.And
                .Column(coreaccesstoken.Columns.USERNUM).Equals.Value.And
                .Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Extends the specified token to a new expiration, keeping the Token <see cref="coreaccesstoken.Columns.ACCESSTOKEN"/>, with context
        /// </summary>
        /// <param name="newExpiration">The new expiration time for the supplied token(s)</param>
        /// <param name="accessToken">The actual token string</param>
        /// <param name="expirationTime">The current expiration time</param>
        /// <param name="userNum">The <see cref="coreaccesstoken.Columns.USERNUM"/> or all tokens to extend</param>
        /// <param name="tokenType">Token type</param>
        /// <param name="contextData">Context information associated with this token</param>
        /// <returns>The number of rows that were updated</returns>
        public long ExtendTokenExplicit(DateTime newExpiration, string accessToken, DateTime expirationTime, long userNum, long tokenType, string contextData)
        {
            // Same guarded update as above, with context data as an extra filter bound last.
            return _context.Execute(_extendTokenExplicitWithContext, newExpiration, accessToken, expirationTime, userNum, tokenType, contextData);
        }

        static readonly IModifierQuery<coreaccesstoken> _extendTokenExplicitWithContext =
            Update<coreaccesstoken>
            .Set.Column(coreaccesstoken.Columns.EXPIRATIONTIME).Equals.Value
            .Where.Column(coreaccesstoken.Columns.ACCESSTOKEN).Equals.Value.And
                .Column(coreaccesstoken.Columns.EXPIRATIONTIME).Equals.Value.And
                .Column(coreaccesstoken.Columns.USERNUM).Equals.Value.And
                .Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value.And
                .Column(coreaccesstoken.Columns.CONTEXTDATA).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes tokens which have expired as of as of the supplied expiration time.
        /// </summary>
        /// <param name="expirationtime">The expiration time</param>
        /// <returns>The number of rows that were deleted</returns>
        public long RemoveExpiredTokens(DateTime expirationtime)
        {
            // Strictly less than: a token expiring exactly at the given time is kept.
            return _context.Execute(_removeExpiredTokens, expirationtime);
        }

        static readonly IModifierQuery<coreaccesstoken> _removeExpiredTokens =
            Delete<coreaccesstoken>
            .Where.Column(coreaccesstoken.Columns.EXPIRATIONTIME).LessThan.Value
            .EndQuery;

        /// <summary>
        /// Gets the database time for use in determining expiry of access tokens.
        /// </summary>
        /// <returns>`SYSDATETIMEOFFSET` or `GETUTCDATE`</returns>
        public DateTimeOffset GetDatabaseTime()
        {
            // Uses the database clock rather than the local one, so expiry checks agree with the
            // times stored in the rows.
            return _context.GetDatabaseDateTimeOffset();
        }

        /// <summary>
        /// Gets a single row of the 'coreaccesstokenconfig' table. There should only ever be one values in that table.
        /// </summary>
        public coreaccesstokenconfig GetConfigRow()
        {
            // Only the first row is read; with an empty table the result is null.
            return _context.Execute(_getConfigRow)
                .Select(x => x.GetDataObject<coreaccesstokenconfig>())
                .FirstOrDefault();
        }

        /// <summary>
        /// Has no filter or ordering, so if the table held more than one row, which row comes back
        /// first is not fixed.
        /// </summary>
        static readonly IQuery _getConfigRow = Select
            .From<coreaccesstokenconfig>()
            .EndQuery;

        /// <summary>
        /// Deletes access token
        /// </summary>
        /// <param name="userNum">The user account that owns this access token</param>
        /// <param name="tokenType">Token type</param>
        /// <param name="contextData">Context information associated with this token</param>
        /// <returns>The number of rows removed</returns>
        public long DeleteAccessToken(long userNum, long tokenType, string contextData)
        {
            // Deletes every token of that type and context for the user, whatever the token
            // string. A null contextData deletes nothing.
            return _context.Execute(_deleteToken, userNum, tokenType, contextData);
        }

        static readonly IModifierQuery<coreaccesstoken> _deleteToken =
            Delete<coreaccesstoken>
            .Where.Column(coreaccesstoken.Columns.USERNUM).Equals.Value
            .And.Column(coreaccesstoken.Columns.CORETOKENTYPE).Equals.Value
            .And.Column(coreaccesstoken.Columns.CONTEXTDATA).Equals.Value
            .EndQuery;
    }
}
