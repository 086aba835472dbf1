/*
 * Reports whether a string is a readable JWT whose expiry time is still in the future. It returns
 * false for unreadable tokens, tokens without an expiry, expired tokens and any exception, which
 * is logged.
 */
using Meldanix.Logging;
using System;
using System.IdentityModel.Tokens.Jwt;

namespace Meldanix.Integrations.Messaging
{
    /// <summary>
    /// Helper class for checking the expiration of JWT tokens.
    /// </summary>
    public static class ValidateJwTTokenExpiration
    {
        public static bool VerifyTokenExpiration(string accessToken)
        {
            var isTokenExpired = false;
            try
            {
                //Read the JWtSecurityToken
                var handler = new JwtSecurityTokenHandler();
                // CanReadToken returns false for null, empty or malformed strings, so ReadJwtToken
                // is reached only for well-formed tokens.
                JwtSecurityToken jwtSecurityToken = handler.CanReadToken(accessToken) ? handler?.ReadJwtToken(accessToken) : null;

                // ValidTo is DateTime.MinValue when the token has no exp claim, and that value is
                // treated like an expired token below.
                var expiresDateTime = jwtSecurityToken != null ? (jwtSecurityToken).ValidTo.ToUniversalTime() : DateTime.MinValue;

                //Check if token has expired or not
                if (expiresDateTime == DateTime.MinValue || expiresDateTime < DateTime.UtcNow)
                {
                    //Token has already expired
                    isTokenExpired = false;
                }
                else
                {
                    isTokenExpired = true;
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            return isTokenExpired;
        }
    }
}
