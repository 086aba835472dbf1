namespace Meldanix.Core.DataAccessAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common.Core;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Core.Security;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.Legacy.Extensions;
    using FenteLor;

    /// <summary>
    /// Fcategory to return concrete instances of IAccessTokenDataAccess
    /// </summary>
    public class AccessTokenDataAccessAdapterFactory : Meldanix.Core.Data.IAccessTokenDataAccessFactory
    {
        /// <summary>
        /// Creates an IAccessTokenDataAccess instance to manage the token using the default data source.
        /// </summary>
        /// <param name="dataSource">The data source to use for this instance</param>
        /// <returns>An IAccessTokenDataAccess instance</returns>
        public Meldanix.Core.Data.IAccessTokenDataAccess Create(string dataSource)
        {
            // The context is built for the same data source name, so the adapter and its context
            // always point at one database.
            return Create(dataSource, AccessTokenContext.Create(dataSource));
        }

        /// <summary>
        /// TDD entry point for creation of an IAccessTokenDataAccess instance.
        /// </summary>
        /// <param name="dataSource">The data source to use for this instance</param>
        /// <param name="context">Our data access context implementation</param>
        /// <returns>An IAccessTokenDataAccess instance</returns>
        public Meldanix.Core.Data.IAccessTokenDataAccess Create(string dataSource, IAccessTokenContext context)
        {
            return new AccessTokenDataAccessAdapter(dataSource, context);
        }
    }

    /// <summary>
    /// An IAccessTokenDataAccess implementation that talks to our database
    /// </summary>
    internal class AccessTokenDataAccessAdapter : Meldanix.Core.Data.IAccessTokenDataAccess
    {
        string _dataSourceName;
        IAccessTokenContext _context;

        /// <summary>
        /// The Factory's TDD entry point
        /// </summary>
        /// <param name="dataSource">The data source to use for this instance</param>
        /// <param name="context">Our data access context implementation</param>
        internal AccessTokenDataAccessAdapter(string dataSource, IAccessTokenContext context)
        {
            _dataSourceName = dataSource;
            _context = context;
        }

        /// <summary>
        /// Saves a new access token to the database
        /// </summary>
        /// <param name="accessToken">The access token to be saved</param>
        public void StoreToken(CoreAccessToken accessToken)
        {
            // A null token passes through as null; what SaveAccessToken does with it is up to the
            // context.
            coreaccesstoken newToken = accessToken?.As<CoreAccessToken, coreaccesstoken>();
            _context.SaveAccessToken(newToken);
        }

        /// <summary>
        /// Raw database fetch
        /// </summary>
        /// <remarks>
        /// This method basically just makes sure the token remains valid.
        /// </remarks>
        /// <param name="accessToken">The token clients pass</param>
        /// <param name="userNum">The user number of the logged in user</param>
        /// <param name="product">The core token product</param>
        /// <param name="tokenType">The core token type</param>
        /// <returns>Null if the token doesn't exist, the token otherwise</returns>
        public CoreAccessToken GetAccessToken(string accessToken, long userNum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType)
        {
            // The token string, user and packed product/type column must all match; a missing row
            // yields null.
            var token = _context.GetCoreAccessToken(accessToken, userNum, (long)GetCoreTokenTypeColumn(product, tokenType))?.ConvertTo<coreaccesstoken, CoreAccessToken>(_dataSourceName);

            // Single-use tokens are deleted right after being read, so a second call with the same
            // token returns null.
            if (token != null && ((token.CoreTokenFlags & CoreAccessTokenFlags.DeleteOnSingleUse) > 0))
            {
                _context.RemoveCoreAccessToken(accessToken, userNum, (long)GetCoreTokenTypeColumn(product, tokenType));
            }

            return token;
        }

        /// <summary>
        /// Raw database fetch
        /// </summary>
        /// <remarks>
        /// This method basically just makes sure the token remains valid.
        /// This method should be called when you also want to make sure the token is valid based on arbitrary context--context being your own arbitrary, serializable type
        /// so long as it can serialize to an array of bytes.
        /// </remarks>
        /// <param name="accessToken">The token clients pass</param>
        /// <param name="userNum">The user number of the logged in user</param>
        /// <param name="product">The core token product</param>
        /// <param name="tokenType">The core token type</param>
        /// <param name="contextData">Any arbitrary, serializable object</param>
        /// <returns>Null if the token doesn't exist, the token otherwise</returns>
        public CoreAccessToken GetAccessToken(string accessToken, long userNum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType, CoreAccessToken.ContextDataBase contextData)
        {
            // Context data is required here because it is part of the lookup key; the no-context
            // overload handles tokens without it.
            if (contextData == null)
            {
                throw new InvalidOperationException("'contextData' cannot be NULL");
            }

            // Context data is compared in its Base64 form, so the same serialized bytes must be
            // produced at store and fetch time.
            var token = _context.GetCoreAccessTokenWithContext(accessToken, userNum, (long)GetCoreTokenTypeColumn(product, tokenType), contextData.ToBase64String())?.ConvertTo<coreaccesstoken, CoreAccessToken>(_dataSourceName);

            if (token != null && ((token.CoreTokenFlags & CoreAccessTokenFlags.DeleteOnSingleUse) > 0))
            {
                // The delete uses the same Base64 context as the lookup so only the matched row is
                // removed.
                _context.RemoveCoreAccessToken(accessToken, userNum, (long)GetCoreTokenTypeColumn(product, tokenType), contextData.ToBase64String());
            }

            return token;
        }

        /// <summary>
        /// Raw database fetch
        /// </summary>
        /// <remarks>
        /// This method determines if the token is valid using the default method of token/context verification
        /// which is IMPLEMENTATION SPECIFIC--read 'don't write code to rely on a particular outcome of context data checking--assume it could be anything.'
        /// </remarks>
        /// <param name="usernum">The user number of the logged in user</param>
        /// <param name="product">The core token product</param>
        /// <param name="tokenType">The core token type</param>
        /// <param name="contextData">Any arbitrary, serializable object</param>
        /// <returns>true, if there exist existing tokens, false otherwise</returns>
        public bool CheckForExistingUserTokens(long usernum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType, CoreAccessToken.ContextDataBase contextData)
        {
            // Without context data the count is taken with an empty context string, through a
            // separate query.
            if (contextData != null)
            {
                return _context.GetExistingTokenCountForUserAndType(usernum, contextData.ToBase64String(), (long)GetCoreTokenTypeColumn(product, tokenType)) > 0L;
            }
            else
            {
                return _context.GetExistingTokenCountForUserAndTypeNoContext(usernum, string.Empty, (long)GetCoreTokenTypeColumn(product, tokenType)) > 0L;
            }
        }

        /// <summary>
        /// IdP tokens are always single use: any found token is removed before it is returned,
        /// whatever its flags.
        /// </summary>
        public IdPToken GetIdPToken(string accessToken)
        {
            const CoreAccessTokenProduct product = CoreAccessTokenProduct.Core;
            const CoreAccessTokenType tokenType = CoreAccessTokenType.Idp;
            var token = _context.GetIdpToken(accessToken, (long)GetCoreTokenTypeColumn(product, tokenType))?.ConvertTo<coreaccesstoken, IdPToken>(_dataSourceName);

            if (token != null)
            {
                // The user number comes from the fetched token, since the caller supplies only the
                // token string.
                _context.RemoveCoreAccessToken(accessToken, token.Usernum, (long)GetCoreTokenTypeColumn(product, tokenType));
            }

            return token;
        }

        public List<long> GetAllIdPTokenBlobNums()
        {
            const CoreAccessTokenProduct product = CoreAccessTokenProduct.Core;
            const CoreAccessTokenType tokenType = CoreAccessTokenType.Idp;

            // Fetches every IdP token regardless of user or expiry state.
            var tokenData = _context.GetAllTokensOfType((long)GetCoreTokenTypeColumn(product, tokenType));

            var tokens = tokenData?.ConvertTo<coreaccesstoken, IdPTokenList>(_dataSourceName);

            if (tokens == null)
            {
                return new List<long>();
            }

            var blobNums = new List<long>(tokens.Count);

            foreach (var token in tokens)
            {
                // Tokens whose context data is not IdPContextData are skipped, so the result can
                // be shorter than the token count.
                var data = token.ContextData as IdPContextData;
                if (data != null)
                {
                    blobNums.Add(data.BlobNum);
                }
            }

            return blobNums;
        }

        public bool ExtendAccessToken(CoreAccessToken token, TimeSpan span)
        {
            // The new expiry is relative to the token's current expiry, not to now; e.g. expiry
            // 10:00 plus 30 minutes gives 10:30.
            var newExpTime = token.ExpirationTime + span;

            var rows = 0L;

            if (token.ContextData != null)
            {
                // The current expiry is part of the match, so if the stored expiry has already
                // changed no row updates and false is returned.
                rows = _context.ExtendTokenExplicit(newExpTime, token.AccessToken, token.ExpirationTime, token.Usernum, (long)GetCoreTokenTypeColumn(token.Product, token.CoreTokenType), token.ContextData.ToBase64String());
            }
            else
            {
                rows = _context.ExtendTokenExplicit(newExpTime, token.AccessToken, token.ExpirationTime, token.Usernum, (long)GetCoreTokenTypeColumn(token.Product, token.CoreTokenType));
            }

            return rows > 0L;
        }

        public void CleanupExpiredTokens()
        {
            // Uses the database clock rather than the local clock so expiry compares against the
            // same time source that stored the tokens.
            var timestamp = _context.GetDatabaseTime().DateTime;

            _context.RemoveExpiredTokens(timestamp);
        }

        public CoreAccessTokenConfiguration GetConfiguration()
        {
            var config = _context.GetConfigRow();

            // A missing configuration row is reported as null rather than an error.
            if (config == null)
            {
                return null;
            }

            return config.ConvertTo<coreaccesstokenconfig, CoreAccessTokenConfiguration>(_dataSourceName);
        }

        public void DeleteToken(long userNum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType, CoreAccessToken.ContextDataBase contextData)
        {
            var typeColumn = GetCoreTokenTypeColumn(product, tokenType);

            // Null context data deletes the user's token of that type stored with an empty context
            // string.
            _context.DeleteAccessToken(userNum, (long)typeColumn, contextData == null ? string.Empty : contextData.ToBase64String());
        }

        /// <summary>
        /// Packs product into the high 16 bits and token type into the low 16; e.g. product 2, type
        /// 5 gives 0x00020005.
        /// </summary>
        private uint GetCoreTokenTypeColumn(CoreAccessTokenProduct product, CoreAccessTokenType tokenType)
        {
            return (0xFFFF0000 & ((uint)product << 16)) | (0xFFFF & (uint)tokenType);
        }
    }
}
