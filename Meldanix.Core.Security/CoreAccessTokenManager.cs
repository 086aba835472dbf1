using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Logging;
using Meldanix.Common.Core;
using Meldanix.Core.Authentication;
using Meldanix.Core.Data;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Security
{
    /// <summary>
    /// Static manager for access tokens: the client only ever receives the random token, and the
    /// database only ever holds a SHA-256 of it, so a stored row cannot be turned back into a
    /// usable token.
    /// </summary>
    public static class CoreAccessTokenManager
    {
        /// <summary>
        /// Random part of a token is 32 bytes, which also matches the SHA-256 hash length used when
        /// building the stored value.
        /// </summary>
        private const int BufferSize = 32;
        /// <summary>
        /// One leading byte carries the token version in both the client token and the stored hash
        /// string.
        /// </summary>
        private const int PrependedValueLength = 1;

        //aggregate set of datasources so we know what listing all tokens on
        private static readonly HashSet<string> _Datasources =
            new HashSet<string>( StringComparer.OrdinalIgnoreCase );

        /// <summary>
        /// Starts immediately (due time zero) and then runs hourly; it only cleans datasources that
        /// have been recorded in _Datasources since the process started.
        /// </summary>
        private static readonly Timer _CleanupTimer = new Timer(
            cleanupTimer, 
            null, 
            TimeSpan.Zero, 
            TimeSpan.FromMinutes( 60 ) );

        /// <summary>
        /// Creates either a login or IdP token and stores an appropriate value in the database
        /// </summary>
        /// <param name="session">The session the token is going to be bound to</param>
        /// <returns>Access token string to hand to the client</returns>
        public static string CreateToken( ISession session, CoreAccessTokenProduct product, CoreAccessTokenType tokenType )
        {
            // Lifetime comes from the datasource's configured default; the flags are None and
            // there is no context data.
            return CreateToken( session, CoreAccessTokenConfiguration.GetConfiguration( session.DataSourceName ).DefaultLifetime, product, tokenType, CoreAccessTokenFlags.None, null );
        }

        /// <summary>
        /// Creates either a login or IdP token and stores an appropriate value in the database
        /// </summary>
        /// <param name="session">The session the token is going to be bound to</param>
        /// <param name="tokenLifetime">How long the token will be valid starting at the call to this method.</param>
        /// <param name="product">indicates which product will be using this token</param>
        /// <param name="tokenType">Indicates which kind of AuthenticationClaimType type we are</param>
        /// <returns>Access token string to hand to the client</returns>
        public static string CreateToken( ISession session, TimeSpan tokenLifetime, CoreAccessTokenProduct product, CoreAccessTokenType tokenType )
        {
            return CreateToken( session, tokenLifetime, product, tokenType, CoreAccessTokenFlags.None, null );
        }

        /// <summary>
        /// Creates either a login or IdP token and stores an appropriate value in the database
        /// </summary>
        /// <param name="session">The session the token is going to be bound to</param>
        /// <param name="tokenLifetime">How long the token will be valid starting at the call to this method.</param>
        /// <param name="product">indicates which product will be using this token</param>
        /// <param name="tokenType">Indicates which kind of AuthenticationClaimType type we are</param>
        /// <param name="flags">Flags for how to use the AccessToken once we have it</param>
        /// <param name="contextData">Encoded data specific to the consuming product</param>
        /// <returns>Access token string to hand to the client</returns>
        public static string CreateToken( ISession session, TimeSpan tokenLifetime, CoreAccessTokenProduct product, CoreAccessTokenType tokenType, CoreAccessTokenFlags flags, CoreAccessToken.ContextDataBase contextData )
        {
            // Expiry is measured on the datasource clock, not the local clock, so verifyToken
            // compares against the same time base.
            var dataSourceTime = DataSource.GetDataSourceTime( session.DataSourceName );
            DateTime expirationTime = dataSourceTime + tokenLifetime;

            return CreateToken( session, expirationTime, CoreAccessTokenVersion.Version_1, product, tokenType, flags, contextData );
        }

        /// <summary> Creates either a login or IdP token and stores an appropriate value in the database </summary>
        /// <param name="session">The session the token is going to be bound to</param>
        /// <param name="expirationTime">This token's (absolute) expiration date time</param>
        /// <param name="tokenVersion">Version of this token's format</param>
        /// <param name="product">indicates which product will be using this token</param>
        /// <param name="tokenType">Indicates which kind of AuthenticationClaimType type we are</param>
        /// <param name="flags">Flags for how to use the AccessToken once we have it</param>
        /// <param name="contextData">Encoded data specific to the consuming product</param>
        /// <returns>Access token string to hand to the client</returns>
        public static string CreateToken( ISession session, DateTime expirationTime, CoreAccessTokenVersion tokenVersion, CoreAccessTokenProduct product, CoreAccessTokenType tokenType, CoreAccessTokenFlags flags, CoreAccessToken.ContextDataBase contextData )
        {
            // Binds the token to the session's user and session ID; the other creators pass an
            // empty session ID.
            return CreateToken( session.User.ID, session.DataSourceName, session.ID, expirationTime, tokenVersion, product, tokenType, flags, contextData );
        }

        /// <summary>
        /// IdP tokens always live 5 minutes from datasource time.
        /// </summary>
        internal static string CreateIdPToken( long userId, string datasource, IdPContextData contextData )
        {
            var dataSourceTime = DataSource.GetDataSourceTime( datasource );
            DateTime expirationTime = dataSourceTime + TimeSpan.FromMinutes( 5 );

            return CreateToken( userId, datasource, string.Empty,  expirationTime, CoreAccessTokenVersion.Version_1, CoreAccessTokenProduct.IdP, CoreAccessTokenType.IdP, CoreAccessTokenFlags.None, contextData );
        }

        /// <summary>
        /// Trusted service tokens also live 5 minutes and carry no context data.
        /// </summary>
        internal static string CreateTrustedServiceToken(long userId, string datasource )
        {
            var dataSourceTime = DataSource.GetDataSourceTime( datasource );
            var expirationTime = dataSourceTime + TimeSpan.FromMinutes( 5 );
            
            return CreateToken( userId, datasource, string.Empty, expirationTime, CoreAccessTokenVersion.Version_1, CoreAccessTokenProduct.Core, CoreAccessTokenType.TrustedService, CoreAccessTokenFlags.None, null );
        }

        /// <summary>
        /// expirationTimeout is in minutes; with the default of 5 and a datasource time of 12:00,
        /// the token expires at 12:05.
        /// </summary>
        public static string CreateSecurityOverrideToken( long userId, string datasource, SecurityOverrideContextData contextData, long expirationTimeout = 5 )
        {
            var dataSourceTime = DataSource.GetDataSourceTime( datasource );
            var expirationTime = dataSourceTime + TimeSpan.FromMinutes( expirationTimeout );

            return CreateToken( userId, datasource, string.Empty, expirationTime, CoreAccessTokenVersion.Version_1, CoreAccessTokenProduct.Core, CoreAccessTokenType.SecurityOverrideDelegation, CoreAccessTokenFlags.None, contextData );
        }

        /// <summary>
        /// Creates either a login or IdP token and stores an appropriate value in the database
        /// </summary>
        /// <param name="userId">User the token is going to be bound to</param>
        /// <param name="datasource">DataSource the Token is being created in</param>
        /// <param name="sessionGuid">Session the token is going to be bound to</param>
        /// <param name="expirationTime">This token's (absolute) expiration date time</param>
        /// <param name="tokenVersion">Version of this token's format</param>
        /// <param name="product">indicates which product will be using this token</param>
        /// <param name="tokenType">Indicates which kind of AuthenticationClaimType type we are</param>
        /// <param name="flags">Flags for how to use the AccessToken once we have it</param>
        /// <param name="contextData">Encoded data specific to the consuming product</param>
        /// <returns>Access token string to hand to the client</returns>
        private static string CreateToken( long userId, string datasource, string sessionGuid, DateTime expirationTime, CoreAccessTokenVersion tokenVersion, CoreAccessTokenProduct product, CoreAccessTokenType tokenType, CoreAccessTokenFlags flags, CoreAccessToken.ContextDataBase contextData )
        {
            // Track that this datasource has had tokens created
            //
            lock( _Datasources )
            {
                // Registration has to happen under the lock because the cleanup timer copies this
                // set from a thread-pool thread.
                _Datasources.Add( datasource );
            }
     
            // Stays empty unless a recognised version and type produce a token; every other path
            // throws before returning.
            string stringHashedTokenWithVersionPrepended = string.Empty;
            var accessTokenDataAccess = AccessTokenDataAccessRegistry.Instance.GetService().Create( datasource );

            // if we are a login token we only want 1 per user per CoreAccessTokenProduct
            if(tokenType == CoreAccessTokenType.Login)
            {
                // Login tokens are limited to one per user, product and context data, so a second
                // request fails instead of replacing the first token.
                if(accessTokenDataAccess.CheckForExistingUserTokens(userId, product, tokenType, contextData))
                {
                    throw new ApplicationException( "A token already exists for this user and token type." );
                }
            }

            // The hash is computed before StoreToken, so any exception in between leaves nothing
            // stored.
            var coreAccessToken = new CoreAccessToken( datasource );

            if(tokenVersion == CoreAccessTokenVersion.Version_1)
            {
                // This is the whitelist of creatable types; a type left out is rejected below with
                // InvalidOperationException.
                if( tokenType == CoreAccessTokenType.Login ||
                    tokenType == CoreAccessTokenType.RSS ||
                    tokenType == CoreAccessTokenType.Workflow ||
                    tokenType == CoreAccessTokenType.SecurityRole ||
                    tokenType == CoreAccessTokenType.PersonalLink ||
                    tokenType == CoreAccessTokenType.IdP ||
                    tokenType == CoreAccessTokenType.Configuration ||
                    tokenType == CoreAccessTokenType.TrustedService ||
                    tokenType == CoreAccessTokenType.SecurityOverrideDelegation
                    )
                {
                    // Uses a cryptographic RNG, because a token's strength is the 32 unpredictable
                    // bytes that follow the version.
                    using( var rngCsp = RandomNumberGenerator.Create() )
                    {
                        // 33 bytes in total: the version byte plus 32 random bytes, which
                        // Base64-encodes to 44 characters.
                        byte[] buffer = new byte[BufferSize + PrependedValueLength];
                        rngCsp.GetBytes( buffer );

                        // prepend the token version to the buffer
                        buffer[0] = unchecked( (byte) (int) tokenVersion );

                        // The client string includes the version byte, so GetAccessToken can read
                        // buffer[0] before hashing.
                        stringHashedTokenWithVersionPrepended = Convert.ToBase64String( buffer );

                        // have to get the hash of the token EXCLUDING the version
                        coreAccessToken.AccessToken = createV1HashStringForDB( buffer, 1 );
                    }
                }
                else
                {
                    throw new InvalidOperationException( "Invalid token type specified." );
                }
            }
            else
            {
                throw new ApplicationException( "Invalid token version specified." );
            }

            // Fields are set after hashing and before StoreToken persists them as one record.
            coreAccessToken.CoreTokenFlags = flags;
            coreAccessToken.Product = product;
            coreAccessToken.CoreTokenType = tokenType;
            coreAccessToken.Usernum = userId;
            // the passed-in expiration time is authoritative
            coreAccessToken.ExpirationTime = expirationTime;
            // An empty string here means the token is not tied to a session.
            coreAccessToken.AuthTokenID = sessionGuid;

            // A null contextData leaves the token's existing ContextData untouched; for IdPToken,
            // a non-IdP value would throw in its setter.
            if(contextData != null)
            {
                coreAccessToken.ContextData = contextData;
            }

            // Only the hash is persisted; the plain token exists only in the return value.
            accessTokenDataAccess.StoreToken( coreAccessToken );

            return stringHashedTokenWithVersionPrepended;
        }

        /// <summary>
        /// Deletes a token
        /// </summary>
        /// <param name="dataSourceName">DataSource the token belongs to</param>
        public static void DeleteAccessToken( string dataSourceName, long userNum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType, CoreAccessToken.ContextDataBase contextData = null )
        {
            // Track that this datasource has had tokens created
            //
            lock( _Datasources )
            {
                // Registers the datasource so the hourly cleanup also visits it.
                _Datasources.Add( dataSourceName );
            }

            // Deletes by user, product, type and context data rather than by token value.
            var accessTokenDataAccess = AccessTokenDataAccessRegistry.Instance.GetService().Create( dataSourceName );
            accessTokenDataAccess.DeleteToken(userNum, product, tokenType, contextData);
        }

        /// <summary>
        /// Fetches a token
        /// </summary>
        /// <param name="accessToken">Client supplied access token string</param>
        /// <returns>The verified CoreAccessToken</returns>
        public static CoreAccessToken GetAccessToken( string dataSourceName, string accessToken, long userNum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType, CoreAccessToken.ContextDataBase contextData = null )
        {
            // Track that this datasource has had tokens created
            //
            lock( _Datasources )
            {
                // Registering on lookup means cleanup covers datasources this process only reads
                // from.
                _Datasources.Add( dataSourceName );
            }

            // Rejects null or whitespace before decoding; text that is not Base64 still throws
            // FormatException on decode.
            if (string.IsNullOrWhiteSpace(accessToken))
            {
                throw new AuthenticationException( MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Invalid_Token ),
                                                   "Empty token is not allowed." );
            }

            CoreAccessToken coreAccessToken = null;
            var accessTokenDataAccess = AccessTokenDataAccessRegistry.Instance.GetService().Create( dataSourceName );

            // An empty decoded buffer would make tokenBuffer[0] throw IndexOutOfRangeException.
            var tokenBuffer = Convert.FromBase64String(accessToken);

            // What version is the token?
            if (tokenBuffer[0] == (byte)CoreAccessTokenVersion.Version_1)
            {
                // Skips the version byte, so the hash covers the same 32 bytes that were hashed at
                // creation.
                string hashedToken = createV1HashStringForDB(tokenBuffer, PrependedValueLength);

                // Lookup the token
                if(contextData != null)
                {
                    // With context data, the lookup also filters on it, for example a login's
                    // device data.
                    coreAccessToken = accessTokenDataAccess.GetAccessToken( hashedToken, userNum, product, tokenType, contextData );
                }
                else
                {
                    coreAccessToken = accessTokenDataAccess.GetAccessToken( hashedToken, userNum, product, tokenType );
                }

                // Throws on a missing row, a user or type mismatch, or expiry; the checks below
                // assume a non-null token.
                verifyToken(coreAccessToken, userNum, tokenType);

                if(tokenType == CoreAccessTokenType.Login)
                {
                    //if we have a login token we need to make sure the contextdata has the right DeviceID on it
                    if(contextData != null)
                    {
                        // Both casts assume Login context data is SessionContextData; any other
                        // type throws InvalidCastException.
                        var givenSessionContext = (SessionContextData) contextData;
                        var accessTokenSessionContext = (SessionContextData) coreAccessToken.ContextData;

                        // A Login token whose device ID matches but whose user has changed has
                        // already been rejected by verifyToken.
                        if( !givenSessionContext.DeviceID.Equals( accessTokenSessionContext.DeviceID ) )
                        {
                            throw new AuthenticationException( MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Invalid_Token ), "Incorrect device ID for access token." );
                        }
                    }
                }
                else if( tokenType == CoreAccessTokenType.RSS ||
		                 tokenType == CoreAccessTokenType.Workflow ||
                         tokenType == CoreAccessTokenType.PersonalLink ||
		                 tokenType == CoreAccessTokenType.Configuration ||
                         tokenType == CoreAccessTokenType.TrustedService ||
                         tokenType == CoreAccessTokenType.SecurityOverrideDelegation
                    )
                {
                    //these token types do not do any extra checking here at this time, they will do it when they consume the token
                }
                else
                {
                    //if we do not have a match at this point then we have failed verifying the token
                    throw new AuthenticationException( MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Invalid_Token ), "Invalid access token type." );
                }
            }
            else
            {
                // Any version byte other than Version_1 is rejected before the hash is computed.
                throw new ApplicationException( "Invalid token version specified." );
            }

            return coreAccessToken;
        }

        /// <summary>
        /// Redeems an IdP token: it validates the token, then loads the sign-in result its context
        /// data points to.
        /// </summary>
        internal static IdPToken GetIdPToken( string dataSourceName, string token )
        {
            lock( _Datasources )
            {
                _Datasources.Add( dataSourceName );
            }

            if( string.IsNullOrWhiteSpace( token ) )
            {
                throw new AuthenticationException( MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Invalid_Token ), "Empty token is not allowed." );
            }

            IdPToken idpToken = null;
            var accessTokenDataAccess = AccessTokenDataAccessRegistry.Instance.GetService().Create( dataSourceName );

            var tokenBuffer = Convert.FromBase64String( token );

            // What version is the token?
            if( tokenBuffer[ 0 ] == (byte) CoreAccessTokenVersion.Version_1 )
            {
                string hashedToken = createV1HashStringForDB( tokenBuffer, PrependedValueLength );

                // Lookup the token
                idpToken = accessTokenDataAccess.GetIdPToken( hashedToken );

                if(idpToken == null)
                {
                    // A missing row is reported as already redeemed, which assumes IdP tokens are
                    // deleted once used or by expiry cleanup.
                    throw new ApplicationException( "Requested IdP token has already been redeemed." );
                }

                // The user and type are read from the token itself, so this step effectively
                // checks only expiry.
                verifyToken( idpToken, idpToken.Usernum, idpToken.CoreTokenType );

                var contextData = idpToken.ContextData as IdPContextData;
                if( contextData != null )
                {
                    // The loaded result is reachable through contextData.Result on the returned
                    // token.
                    contextData.LoadResults( dataSourceName );
                }
                else
                {
                    throw new ApplicationException( "IdP Token doesn't contain any data." );
                }
            }
            else
            {
                throw new ApplicationException( "Invalid token version specified." );
            }

            return idpToken;
        }

        /// <summary>
        /// Verifies a token exists based on the the product type and token type passed in
        /// </summary>
        public static bool VerifyToken( string datasourceName, string accessToken, long userNum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType = CoreAccessTokenType.SecurityRole )
        {
            // Returns false instead of throwing on a mismatch or expiry.
            var accessTokenDataAccess = AccessTokenDataAccessRegistry.Instance.GetService().Create( datasourceName );
            // Null or non-Base64 input still throws here, because there is no guard before
            // decoding.
            var tokenBuffer = Convert.FromBase64String(accessToken);

            // What version is the token?
            if (tokenBuffer[0] != (byte)CoreAccessTokenVersion.Version_1)
            {
                TraceLogWriter.Write("Incorrect Token Version.");
                return false;
            }

            string hashedToken = createV1HashStringForDB(tokenBuffer, PrependedValueLength);

            // Lookup the token
            var coreAccessToken = accessTokenDataAccess.GetAccessToken(hashedToken, userNum, product, tokenType);

            if (coreAccessToken == null)
            {
                TraceLogWriter.Write("Could not locate token in database.");
                return false;
            }

            if (coreAccessToken.Usernum != userNum)
            {
                TraceLogWriter.Write("User Number does not match.");
                return false;
            }

            if (coreAccessToken.Product != product)
            {
                TraceLogWriter.Write("Token Product Type does not match.");
                return false;
            }

            if (coreAccessToken.CoreTokenType != tokenType)
            {
                TraceLogWriter.Write("Incorrect Token Type.");
                return false;
            }

            var dataSourceTime = DataSource.GetDataSourceTime( datasourceName );
            if (dataSourceTime > coreAccessToken.ExpirationTime)
            {
                TraceLogWriter.Write("Token has expired.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Extends the lifetime that a token will be valid.  The behavior is that we add the 
        /// TimeSpan to the passed in token if the computed new expiration time is later than
        /// the currently recorded expiration time we write the new time to the database.
        /// 
        /// Return true if the database was updated with a new expiration time or false if
        /// the database was not updated.
        /// </summary>
        /// <param name="token">The token we wish to extend</param>
        /// <param name="span">The TimeSpan we wish to use to extend the current expiration datetime</param>
        public static bool ExtendTokenTime( CoreAccessToken token, TimeSpan span )
        {
            // Whether the new time is written depends on the data access layer; the method returns
            // its result.
            var tokenDataAccess = AccessTokenDataAccessRegistry.Instance.GetService().Create( token.DataSourceName );
            return tokenDataAccess.ExtendAccessToken( token, span );
        }

        /// <summary>
        /// Builds the stored lookup key: a 1 byte followed by SHA-256 of buffer[offset..]. For a
        /// 33-byte token with offset 1, 32 bytes are hashed and the result is 33 bytes, or 44
        /// Base64 characters.
        /// </summary>
        private static string createV1HashStringForDB( byte[] buffer, int offset )
        {
            // A new SHA256Cng per call avoids sharing a hash object between threads.
            using (SHA256 sha256 = new SHA256Cng())
            {
                // Compute hash of the token
                //Introducing an offset allows for skipping the version number at the beginning of the buffer.
                byte[] hash = sha256.ComputeHash(buffer, offset, buffer.Length - offset);

                // Version needs to be first otherwise selectAccessToken will fail
                byte[] hashWithPrincipalValue = new byte[BufferSize + PrependedValueLength];
                // Hard-coded as 1 rather than taken from tokenVersion, so the stored prefix does
                // not follow the token's version byte.
                hashWithPrincipalValue[0] = 1;
                // Copies all 32 hash bytes after the prefix, which exactly fills the 33-byte
                // array.
                Buffer.BlockCopy(hash, 0, hashWithPrincipalValue, PrependedValueLength, hash.Length);

                // stringify everything
                return Convert.ToBase64String(hashWithPrincipalValue);
            }
        }

        /// <summary>
        /// Verifies the Token's UserNum, ExpirationTime, and matching TokenType.
        /// 
        /// Throws an exception if the verification fails.
        /// </summary>
        private static void verifyToken( CoreAccessToken token, long userNum, CoreAccessTokenType tokenType )
        {
            // A token that is missing or was already removed gives the same message as an expired
            // one.
            if( token == null )
            {
                throw new AuthenticationException( MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Invalid_Token ), 
                                                   "Token is invalid or expired." );
            }

            // validate user
            if( token.Usernum != userNum )
            {
                throw new AuthenticationException( MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Invalid_Token ), 
                                                   "User IDs do not match." );
            }

            // validate type
            if(token.CoreTokenType != tokenType)
            {
                throw new AuthenticationException( MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Invalid_Token ), 
                                                   "Token types do not match." );
            }

            // validate time
            var dataSourceTime = DataSource.GetDataSourceTime( token.DataSourceName );
            // A token is still valid at exactly its expiration time; only a time strictly later
            // fails.
            if(dataSourceTime > token.ExpirationTime)
            {
                throw new AuthenticationException( MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Invalid_Token ), 
                                                   "Token has expired." );
            }
        }

        /// <summary>
        /// Runs on a thread-pool timer callback, so every exception is caught and logged, which
        /// keeps a single failure from ending the process.
        /// </summary>
        private static void cleanupTimer( object state )
        {
            try
            {
                string[] datasources;
                lock( _Datasources )
                {
                    // Takes a snapshot under the lock so the slow database work below runs without
                    // blocking token creation.
                    datasources = new string[ _Datasources.Count ];
                    _Datasources.CopyTo( datasources );
                }

                foreach( var datasource in datasources )
                {
                    var tokenDataAccess = AccessTokenDataAccessRegistry.Instance.GetService().Create( datasource );
                    // Expired tokens are deleted first, so sign-in results referenced only by
                    // expired IdP tokens become orphans in this same pass.
                    tokenDataAccess.CleanupExpiredTokens();

                    var idpBlobs = tokenDataAccess.GetAllIdPTokenBlobNums();
                    // Deletes sign-in results whose blob numbers are not referenced by any IdP
                    // token still remaining.
                    CoreAuthnResult.DeleteOrphaned( datasource, idpBlobs );
                }
            }
            catch( Exception ex )
            {
                ErrorViewerWriter.Write( ex );
            }
        }
    }
}
