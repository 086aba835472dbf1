/*
 * Holds the credentials and session details for logging in to a service: authentication type, user
 * name or user code, password, domain, target ServiceLocation and pre-authenticated session ids.
 * It serializes itself through ISerializable with a fixed set of names and stores any one-time
 * token generator as a protected string. The AuthType and AuthUsed enums give several names to the
 * same value, so code that compares or switches on them treats an alias as the member it equals.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Security;
using System;
using System.Runtime.Serialization;
namespace Meldanix.Services.Client
{
    [Serializable]
    public class ServiceLoginInformation : ISerializable
    {
        /// <summary>
        /// These are the names of the values GetObjectData writes and the serialization constructor
        /// reads back; both sides must use the same set.
        /// </summary>
        private static class SerializationNames
        {
            public const string UserName = "UserName";

            public const string PasswordEquivalent = "PasswordEquivalent";

            public const string Password = "Password";

            public const string Domain = "Domain";

            public const string AuthenticationType = "AuthenticationType";

            public const string ServiceLocation = "ServiceLocation";

            public const string IsComHost = "IsComHost";

            public const string InstitutionID = "InstitutionID";

            public const string PreAuthUserId = "PreAuthUserId";

            public const string PreAuthWorkstationId = "PreAuthWorkstationId";

            public const string PreAuthSessionId = "PreAuthSessionId";

            public const string PreAuthSessionGuid = "PreAuthSessionGuid";

            public const string UserCode = "UserCode";

            public const string IntegratedLoginInUse = "IntegratedLoginInUse";
        }

        /// <summary>
        /// The field initializer runs in every constructor, including the serialization one, so the
        /// token model, which is not serialized, is never null after construction.
        /// </summary>
        private TokenLoginModel _TokenModel = new TokenLoginModel();

        /// <summary>
        /// Values count up from 0, so the first member is 0 and CoreAccessToken is 8. The aliases
        /// below share those numbers, and ToString on an aliased value may return either name.
        /// </summary>
        public enum AuthType
        {
            OnBase,
            Domain,
            ThickClientAuthenticated,
            CoreAuthenticated,
            UserNameToken,
            FiservUserCode,
            Stored,
            IdpToken,
            CoreAccessToken,
            // The names the configuration client (120) gives these logins.
            UserCode = FiservUserCode,
            MeldanixIdp = IdpToken,
            OnbaseToken = CoreAccessToken,
            // The names the advanced admin connections (009) give these logins: a user name and
            // password, Windows (domain) trusted, and identity-provider (SAML) tokens; a login as
            // a service account, and no credentials, have no value above, so they take new ones.
            UserNameAndPassword = OnBase,
            Windows = Domain,
            WindowsOrArSystemOrSrsTrusted = Domain,
            IdpTokenBased = IdpToken,
            SAML = IdpToken,
            ServiceLogin = 30,
            None = -1,
            // The advanced admin's application server connection (064) logs in with an Active
            // Directory user name, password and domain, beside OnBase and Windows logins; no code
            // or data gives its value, so it takes an unused one.
            ActiveDirectory = 29,
        }

        /// <summary>
        /// The values are Standard 0, Idp 1, NTAuthentication 2 and ADFS 3. ServiceLocation parses
        /// these names ignoring case, so a stored "UsernamePassword" becomes Standard.
        /// </summary>
        public enum AuthUsed
        {
            Standard,
            Idp,
            NTAuthentication,
            ADFS,
            // The names the configuration client (120) gives these.
            OnBase = Standard,
            Domain = NTAuthentication,
            ADFSImplicit = ADFS,
            MeldanixIdp = Idp,
            // The advanced admin's application server connection (064): no mechanism named, and
            // a login with a user name and password.
            NotSet = Standard,
            UsernamePassword = Standard,
        }

        public string UserName { get; set; }

        public OneTimeUseTokenGenerator OneTimeUseTokenGenerator { get; set; }

        public string Password { get; set; }

        public string Domain { get; set; }

        public AuthType AuthenticationType { get; set; }

        public AuthUsed AuthenticationUsed { get; set; }

        public ServiceLocation ServiceLocation { get; set; }

        public bool IsComHost { get; set; }

        public long? InstitutionID { get; set; }

        public long PreAuthUserId { get; set; }

        public long PreAuthWorkstationId { get; set; }

        public long PreAuthSessionId { get; set; }

        public string PreAuthSessionGuid { get; set; }

        public string UserCode { get; set; }

        public bool IntegratedLoginInUse { get; set; }

        public string Cookie { get; set; }

        public LoginClientType? ClientType { get; set; }

        public string OBToken { get; set; }

        public string IdpToken { get; set; }

        public string IdpIdentityToken { get; set; }

        public TokenLoginModel TokenModel
        {
            get
            {
                return _TokenModel;
            }
            set
            {
                _TokenModel = value;
            }
        }

        public ServiceLoginInformation()
        {
        }

        /// <summary>
        /// The user name goes to UserCode for the user-code login type, whether it is named by its
        /// own member or by its UserCode alias, and UserName stays null. Every other type sets
        /// UserName.
        /// </summary>
        public ServiceLoginInformation(AuthType authType, string userName, string password, long? instID, AuthUsed authUsed = AuthUsed.Standard)
        {
            AuthenticationType = authType;
            if (authType == AuthType.FiservUserCode)
            {
                UserCode = userName;
            }
            else
            {
                UserName = userName;
            }
            Password = password;
            InstitutionID = instID;
            AuthenticationUsed = authUsed;
        }

        /// <summary>
        /// Every name is read unconditionally, so a payload missing any of them throws
        /// SerializationException. AuthenticationUsed, Cookie, ClientType and the token strings are
        /// not stored and come back with defaults, with AuthenticationUsed as Standard.
        /// </summary>
        protected ServiceLoginInformation(SerializationInfo info, StreamingContext context)
        {
            UserName = info.GetString("UserName");
            string protectedPasswordEquivalent = info.GetString("PasswordEquivalent");
            OneTimeUseTokenGenerator = null;
            // A null or empty protected string means no generator was saved.
            if (!string.IsNullOrEmpty(protectedPasswordEquivalent))
            {
                OneTimeUseTokenGenerator = OneTimeUseTokenGenerator.FromProtectedString(protectedPasswordEquivalent);
            }
            Password = info.GetString("Password");
            Domain = info.GetString("Domain");
            // AuthType is stored as its enum value, so an aliased name round-trips as the shared
            // number.
            AuthenticationType = (AuthType)info.GetValue("AuthenticationType", typeof(AuthType));
            ServiceLocation = (ServiceLocation)info.GetValue("ServiceLocation", typeof(ServiceLocation));
            IsComHost = info.GetBoolean("IsComHost");
            // InstitutionID is read as a nullable long, so a null saved value comes back as null.
            InstitutionID = (long?)info.GetValue("InstitutionID", typeof(long?));
            PreAuthUserId = info.GetInt64("PreAuthUserId");
            PreAuthWorkstationId = info.GetInt64("PreAuthWorkstationId");
            PreAuthSessionId = info.GetInt64("PreAuthSessionId");
            PreAuthSessionGuid = info.GetString("PreAuthSessionGuid");
            UserCode = info.GetString("UserCode");
            IntegratedLoginInUse = info.GetBoolean("IntegratedLoginInUse");
        }

        /// <summary>
        /// A null PasswordEquivalent is written when there is no generator, so the reader always
        /// finds the name. A property added here needs a matching read in the serialization
        /// constructor.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("UserName", UserName);
            if (OneTimeUseTokenGenerator != null)
            {
                info.AddValue("PasswordEquivalent", OneTimeUseTokenGenerator.ToProtectedString());
            }
            else
            {
                info.AddValue("PasswordEquivalent", null);
            }
            info.AddValue("Password", Password);
            info.AddValue("Domain", Domain);
            info.AddValue("AuthenticationType", AuthenticationType);
            info.AddValue("ServiceLocation", ServiceLocation);
            info.AddValue("IsComHost", IsComHost);
            info.AddValue("InstitutionID", InstitutionID);
            info.AddValue("PreAuthUserId", PreAuthUserId);
            info.AddValue("PreAuthWorkstationId", PreAuthWorkstationId);
            info.AddValue("PreAuthSessionId", PreAuthSessionId);
            info.AddValue("PreAuthSessionGuid", PreAuthSessionGuid);
            info.AddValue("UserCode", UserCode);
            info.AddValue("IntegratedLoginInUse", IntegratedLoginInUse);
        }
    }
}
