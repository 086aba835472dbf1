/*
 * Persistence contract for access tokens: store, look up, check for, extend, delete and purge
 * expired ones, plus identity-provider tokens and token configuration. Lookups take the token
 * string, user number, product and token type.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core.Security;

namespace Meldanix.Core.Data
{
    public interface IAccessTokenDataAccess
    {
        void StoreToken(CoreAccessToken accessToken);

        CoreAccessToken GetAccessToken(string accessToken, long userNum, CoreAccessTokenProduct product,
            CoreAccessTokenType tokenType);

        /// <summary>
        /// This overload adds contextData to the lookup arguments.
        /// </summary>
        CoreAccessToken GetAccessToken(string accessToken, long userNum, CoreAccessTokenProduct product,
            CoreAccessTokenType tokenType, CoreAccessToken.ContextDataBase contextData);

        bool CheckForExistingUserTokens(long usernum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType,
            CoreAccessToken.ContextDataBase contextData);

        IdPToken GetIdPToken(string accessToken);

        List<long> GetAllIdPTokenBlobNums();

        /// <summary>
        /// Takes the TimeSpan to extend by and reports the outcome as a bool.
        /// </summary>
        bool ExtendAccessToken(CoreAccessToken token, TimeSpan span);

        void CleanupExpiredTokens();

        CoreAccessTokenConfiguration GetConfiguration();

        /// <summary>
        /// Deletes by user, product, type and context rather than by token string.
        /// </summary>
        void DeleteToken(long userNum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType,
            CoreAccessToken.ContextDataBase contextData);
    }
}
