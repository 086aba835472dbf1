/*
 * Turns a security-token-service token into an authenticated user for AD FS logins. Authenticate
 * uses the supplied credentials to choose the token source: a bootstrap token fetched with
 * username and password, or a token read from the SOAP header. It then reads the claims of the
 * first identity through processIdentity, which fills the result's username, real name, email and
 * foreign roles. FinalizeUser later looks up or creates the user and, depending on AD FS
 * configuration, syncs groups and attributes. CheckLicenses acquires a cloud-user server license.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Security.Claims;
using Meldanix.Authentication;
using Meldanix.Authentication.ADFS;
using Meldanix.Authentication.Configuration;
using Meldanix.Authentication.Utility;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Authentication;
using Meldanix.Core.License;
using Meldanix.Core.Security;
using Meldanix.Logging;
using Meldanix.UserDefinedCustomQuery;

namespace Meldanix.Core
{
    /// <summary>
    /// CoreAuthnResultUserFinalizer intended to turn a token returned from a Security Token Service into a User object.
    /// Compared to other Login implementations (standard username/password), this ADFSLogin class accesses the 
    /// ClaimsIdenity object to get the information that is needed (i.e. username, real name, email address) that the standard logins
    /// take as input parameters.
    /// </summary>
    public class ADFSLogin : CoreAuthnResultUserFinalizer, IUserValidationStrategy, ILicenseCheckingStrategy
    {
        /// <summary>
        /// Registers under the name ADFSLogin and passes username and group-name matchers to the
        /// base finalizer.
        /// </summary>
        public ADFSLogin() : base("ADFSLogin", new UserNameMatch(), new UserGroupNameMatch())
        {
        }

        /// <summary>
        /// Performs the actual authentication
        /// </summary>
        /// <param name="authProps">Authenticatio properties from the login call</param>
        /// <returns>Result includes User object if successful</returns>
        public CoreAuthnResult Authenticate(AuthenticationProperties authProps)
        {
            Log("Authenticate", "Entering ADFS authentication code.");

            //Set initial result properties
            CoreAuthnResult authResult = new CoreAuthnResult(authProps);

            //Accessing ClaimsIdentities differs by source
            ClaimsIdentityCollection cis = null;
            // Example: a non-blank username and password give Bootstrap; only a password, or a
            // PasswordEquivalent, gives Unknown; none of the three gives SOAPHeader.
            switch (determineSource(authProps))
            {
                case TokenSource.Bootstrap:
                    Log("Authenticate", "Username and Password are set.  Attempting to authenticate against AD FS with User Name '" + authProps.Username + "'.");
                    string stsToken = TokenHelper.GetBootStrapTokenFromSTS(authProps.Username, authProps.Password, new TokenHelper.WriteToLog(Log));
                    // A null token from the STS skips parsing and leaves cis null, which the check
                    // below turns into AccountDisabled.
                    cis = stsToken == null ? null : TokenHelper.GetClaimsFromSamlToken(stsToken, false, new TokenHelper.WriteToLog(Log));
                    break;
                case TokenSource.SOAPHeader:
                    Log("Authenticate", "Authentication token is in SOAP header.");
                    cis = getClaimIdentitiesFromSoapHeader();
                    break;
                case TokenSource.Unknown:
                    Log("Authenticate", "Username or Password was set (but not both), or PasswordEquivalent was set.  This not valid with AD FS Login");
                    // Mixed credentials are reported as AccountDisabled, and the method returns
                    // before any token is read.
                    authResult.Status = AuthenticationStatus.AccountDisabled;
                    return authResult;
            }

            if (cis == null)
            {
                Log("Authenticate", "Unable to resolve ClaimsIdentityCollection");
                authResult.Status = AuthenticationStatus.AccountDisabled;
                return authResult;
            }

            // Only the first identity in the collection is used; an empty collection yields null
            // and the AccountDisabled result below.
            ClaimsIdentity identity = (cis.Count > 0 ? cis[0] : null);
            if (identity == null)
            {
                Log("Authenticate", "Primary identity on current principal was not ClaimsIdentity or null.");
                authResult.Status = AuthenticationStatus.AccountDisabled;
                return authResult;
            }

            Log("Authenticate", "identity being processed: " + identity.Name);

            //populate the CoreAuthenticationResult object with proper information
            bool okToProgress = processIdentity(identity, authResult);

            // processIdentity may already have set InvalidUserName or AmbigiousUserName; on
            // failure that status is replaced here with CommunicationFailure.
            if (!okToProgress)
            {
                authResult.Status = AuthenticationStatus.CommunicationFailure;
            }
            return authResult;
        }

        public override User FinalizeUser(IdPToken token, CoreAuthnResult result, UserType type, Session session)
        {
            // The lookup uses the username and user type that processIdentity stored in the
            // result, so FinalizeUser relies on a result filled by Authenticate.
            User user = User.FromName(result.Datasource, result.OnBaseUserName, result.UserType);

            // With AuthenticationOnly set, an unknown user ends the login with this exception, so
            // the creation branch below runs only when the setting is off.
            if (user == null && Meldanix.Authentication.Configuration.AuthenticationConfigurationSection.Current.AdfsConfig.AuthenticationOnly)
            {
                throw new AuthenticationException((long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.UserAutoCreationProhibited), "Automatic User Creation is prohibited by system configuration.");
            }

            bool userCreated = false;
            if (user == null)
            {
                user = TryCreateUser(session, result);
                // The flag keeps a just-created user out of the attribute update below.
                userCreated = true;
            }

            if (!Meldanix.Authentication.Configuration.AuthenticationConfigurationSection.Current.AdfsConfig.AuthenticationOnly)
            {
                // Group sync runs for new and existing users alike, but only when
                // AuthenticationOnly is off.
                SyncUserGroups(session, user, result, true, false);
            }

            if (Meldanix.Authentication.Configuration.AuthenticationConfigurationSection.Current.AdfsConfig.SyncUserAttributesOnAutoLogon && !userCreated)
            {
                UpdateOnBaseUserAttributes(user, result);
            }

            return user;
        }

        /// <summary>
        /// Always returns true. Acquiring the license is its only effect, and any exception from
        /// that call passes to the caller.
        /// </summary>
        public bool CheckLicenses(CoreAuthnResult result)
        {
            //Provide access to the Client at the same time as a cloud user to maintain previous licensing behaviors            
            Meldanix.Core.License.LicenseManager.GetLicenseManager(result.Datasource).AcquireServerLicense(ServerProductCode.LicenseForCloudUser);
            return true;
        }

        #region Login Strategy Private (Processing Methods)
        private void logClaim(Claim claim)
        {
            // The full dump of type, value, issuer, subject and properties is built only at Trace
            // level; otherwise just the claim type is logged.
            if (Logger.MinimumLevel == Microsoft.Extensions.Logging.LogLevel.Trace)
            {
                StringBuilder sb = new StringBuilder(500);
                sb.Append("ClaimType: ").AppendLine(claim.Type);
                sb.Append("Value: ").AppendLine(claim.Value);
                sb.Append("ValueType: ").AppendLine(claim.ValueType);
                sb.Append("Issuer: ").AppendLine(claim.Issuer);
                sb.Append("OriginalIssuer: ").AppendLine(claim.OriginalIssuer);
                sb.Append("Subject.Name: ").AppendLine(claim.Subject.Name);

                sb.AppendLine("Properties: ");
                foreach (var kvp in claim.Properties)
                {
                    sb.Append(kvp.Key).Append(": ").AppendLine(kvp.Value);
                }

                Log("processIdentity", sb.ToString());
            }
            else
            {
                Log("processIdentity", "Found claim of type:" + claim.Type);
            }

        }

        private TokenSource determineSource(AuthenticationProperties authProps)
        {
            // Whitespace-only values count as absent.
            bool uname = !string.IsNullOrWhiteSpace(authProps.Username);
            bool password = !string.IsNullOrWhiteSpace(authProps.Password);

            if (uname && password)
            {
                return TokenSource.Bootstrap;
            }

            bool pwd_equiv = !string.IsNullOrWhiteSpace(authProps.PasswordEquivalent);
            // A lone username or password, or any PasswordEquivalent, rules out both token
            // sources.
            if (uname || password || pwd_equiv)
            {
                return TokenSource.Unknown; //Cannot log against AD FS with a username or password, but not both or with password equivalent.  Sorry.
            }

            return TokenSource.SOAPHeader;
        }

        /// <summary>
        /// Returns null both when the helper finds no claims and when it throws, so Authenticate
        /// handles either case through its null check.
        /// </summary>
        private ClaimsIdentityCollection getClaimIdentitiesFromSoapHeader()
        {
            //Get the token from the SOAP header and convert the raw XML to a ClaimsIdentityCollection.
            ClaimsIdentityCollection collection = null;

            try
            {
                collection = TokenHelper.GetClaimsFromSoapHeader(new TokenHelper.WriteToLog(Log));

                if (collection == null)
                {
                    Log("getClaimIdentitiesFromSoapHeader", "Claims Identities could not be created from token.");
                }
            }
            catch (System.Exception ex)
            {
                Log("getClaimIdentitiesFromSoapHeader", "Error reading token. Cause: " + ex.ToString());
                collection = null;
            }

            return collection;
        }

        private bool processIdentity(ClaimsIdentity identity, CoreAuthnResult result)
        {
            Log("processIdentity", "Processing claims.");
            int claimCount = 0;

            foreach (Claim claim in identity.Claims)
            {
                claimCount++;
                logClaim(claim);
                // Only claims whose value type is the XML Schema string type are mapped; the
                // others are counted and logged but skipped.
                if (claim.ValueType != "http://www.w3.org/2001/XMLSchema#string")
                {
                    Log("processIdentity", "Claim was not a simple string value ignoring this claim.");
                    continue;
                }
                switch (claim.Type)
                {
                    case ("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name"):
                        // The first non-blank name claim wins; later ones are logged and ignored.
                        assignIfNotAlreadyFound(ref result.RealName, claim.Value, "Real name");
                        break;
                    case ("http://schemas.microsoft.com/ws/2008/06/identity/claims/role"):
                        // Every role claim is passed to ForeignRoles.Add, with no first-wins rule.
                        result.ForeignRoles.Add(claim.Value);
                        break;
                    case ("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/upn"):
                    case ("http://schemas.microsoft.com/ws/2008/06/identity/claims/windowsaccountname"):
                    case ("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier"):
                        {
                            // Account for UPN formatted usernames
                            Log("processIdentity", "Found a claim with username: " + claim.Value);
                            // All three claim types feed one username, and each value is first
                            // passed through UserNameParser.GetUsername.
                            string username = UserNameParser.GetUsername(claim.Value);
                            Log("processIdentity", "Processed it into username: " + username);

                            if (string.IsNullOrWhiteSpace(result.OnBaseUserName))
                            {
                                result.OnBaseUserName = username;
                            }
                            else
                            {
                                Log("processIdentity", "A username '" + result.OnBaseUserName + "' already exists.");

                                // Repeated claims that parse to the same name are accepted,
                                // because the comparison uses the current culture and ignores
                                // case. For example, 'JDoe' then 'jdoe' pass, while a different
                                // name stops processing with AmbigiousUserName.
                                if (!result.OnBaseUserName.Equals(username, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    Log("processIdentity", "The existing username and new username are not the same. This is ambiguous. Aborting authentication.");

                                    result.Status = AuthenticationStatus.AmbigiousUserName;
                                    return false;
                                }
                            }

                            break;
                        }
                    case ("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress"):
                        assignIfNotAlreadyFound(ref result.EmailAddress, claim.Value, "Email");
                        break;

                    default:
                        //do nothing - we don't really care about this claim
                        break;
                }
            }

            Log("processIdentity", "Processed " + claimCount.ToString() + " claims.");

            // If none of the username claims produced a non-blank name, processing fails here.
            if (string.IsNullOrWhiteSpace(result.OnBaseUserName))
            {
                Log("processIdentity", "No valid username claim was found.");
                result.Status = AuthenticationStatus.InvalidUserName;
                return false;
            }

            // User comes from a lookup of an existing user and may be null for one not yet
            // created; FinalizeUser later creates that user.
            result.User = User.FromName(result.Datasource, result.OnBaseUserName, result.UserType);
            result.Status = AuthenticationStatus.Success;
            return true;
        }

        private void assignIfNotAlreadyFound(ref string userDetail, string value, string detailType)
        {
            // An existing value that is only whitespace counts as empty and is overwritten.
            if (!string.IsNullOrWhiteSpace(userDetail))
            {
                Log("assignIfNotAlreadyFound", detailType + " was found already (" + userDetail + ") so ignoring this duplicate claim.");
                return;
            }

            userDetail = value;
        }
        #endregion
    }
}
