using System;
using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Maintains interaction with the coreaccesstoken table
    /// </summary>
    public interface IAccessTokenContext
    {
        /// <summary>
        /// Saves a coreaccesstoken to the database
        /// </summary>
        /// <param name="coreAccessToken">The coreaccesstoken to be saved.</param>
        /// <returns>True if coreaccesstoken was added to the database</returns>
        bool SaveAccessToken(coreaccesstoken coreAccessToken);

        /// <summary>
        /// Gets a coreaccesstoken object based on the given parameters.
        /// </summary>
        /// <param name="accessToken">The token string to search against.</param>
        /// <param name="userNum">The user id for the token.</param>
        /// <param name="tokenType">The token type for the request.</param>
        /// <returns></returns>
        coreaccesstoken GetCoreAccessToken(string accessToken, long userNum, long tokenType);

        /// <summary>
        /// Gets the CoreAccessToken in the data source based on the same accesstoken, userNum and tokenType with most similar context data.
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="userNum"></param>
        /// <param name="tokenType"></param>
        /// <param name="contextData"></param>
        /// <returns></returns>
        coreaccesstoken GetCoreAccessTokenWithContext(string accessToken, long userNum, long tokenType, string contextData);

        /// <summary>
        /// Removes a coreaccesstoken.
        /// </summary>
        /// <param name="accessToken">AccessToken for the coreaccesstoken object.</param>
        /// <param name="userNum">UserNum for the coreaccesstoken object.</param>
        /// <param name="tokenType">Token type for the coreaccesstoken object.</param>
        /// <returns></returns>
        long RemoveCoreAccessToken(string accessToken, long userNum, long tokenType);

        /// <summary>
        /// Removes a coreaccesstoken.
        /// </summary>
        /// <param name="accessToken">AccessToken for the coreaccesstoken object.</param>
        /// <param name="userNum">UserNum for the coreaccesstoken object.</param>
        /// <param name="tokenType">Token type for the coreaccesstoken object.</param>
        /// <param name="contextData">Context data for the coreaccesstoken object.</param>
        /// <returns></returns>
        long RemoveCoreAccessToken(string accessToken, long userNum, long tokenType, string contextData);

        /// <summary>
        /// Returns number of tokens that shared UserNum and TokenType but not ContextData for an individual, if ContextData is not null
        /// </summary>
        /// <param name="userNum"></param>
        /// <param name="contextData"></param>
        /// <param name="tokenType"></param>
        /// <returns></returns>
        long GetExistingTokenCountForUserAndTypeNoContext(long userNum, string contextData, long tokenType);


        /// <summary>
        /// Returns number of tokens that shared UserNum and TokenType for an individual
        /// </summary>
        /// <param name="userNum"></param>
        /// <param name="contextData"></param>
        /// <param name="tokenType"></param>
        /// <returns></returns>
        long GetExistingTokenCountForUserAndType(long userNum, string contextData, long tokenType);

        /// <summary>
        /// Gets a coreaccesstoken object based on the given parameters.
        /// </summary>
        /// <param name="accessToken">The token string to search against.</param>
        /// <param name="tokenType">The token type for the request.</param>
        /// <returns></returns>
        coreaccesstoken GetIdpToken(string accessToken, long tokenType);

        /// <summary>
        /// Get all the tokens of a the passed type.
        /// </summary>
        /// <param name="tokenType">The token type to query against.</param>
        /// <returns>null if no tokens are found, all the tokens of a type if they are otherwise.</returns>
        IEnumerable<coreaccesstoken> GetAllTokensOfType(long tokenType);

        /// <summary>
        /// Extends a token exactly to the same duration as was given from the start.
        /// </summary>
        /// <param name="newExpiration">New time to end the token.</param>
        /// <param name="accessToken">String to query against for token matching</param>
        /// <param name="expirationTime">Current time the token is to end.</param>
        /// <param name="userNum">User associated for the query</param>
        /// <param name="tokenType">Token type for the query.</param>
        /// <returns></returns>
        long ExtendTokenExplicit(DateTime newExpiration, string accessToken, DateTime expirationTime,
                                 long userNum, long tokenType);

        /// <summary>
        /// Extends a token exactly to the same duration as was given from the start.
        /// </summary>
        /// <param name="newExpiration">New time to end the token.</param>
        /// <param name="accessToken">String to query against for token matching</param>
        /// <param name="expirationTime">Current time the token is to end.</param>
        /// <param name="userNum">User associated for the query</param>
        /// <param name="tokenType">Token type for the query.</param>
        /// <param name="contextData">Context data for the query.</param>
        /// <returns></returns>
        long ExtendTokenExplicit(DateTime newExpiration, string accessToken, DateTime expirationTime,
                                 long userNum, long tokenType, string contextData);

        /// <summary>
        /// Removes all the tokens that are older than the given datetime information
        /// </summary>
        /// <param name="expirationtime"></param>
        /// <returns></returns>
        long RemoveExpiredTokens(DateTime expirationtime);

        /// <summary>
        /// Gets the time of the server.
        /// </summary>
        /// <returns></returns>
        DateTimeOffset GetDatabaseTime();

        /// <summary>
        /// Retrieves the configuration information from the sqexpirationtimes table
        /// </summary>
        /// <returns></returns>
        coreaccesstokenconfig GetConfigRow();

        /// <summary>
        /// Deletes an access token no longer needed
        /// </summary>
        long DeleteAccessToken(long userNum, long tokenType, string contextData);
    }
}
