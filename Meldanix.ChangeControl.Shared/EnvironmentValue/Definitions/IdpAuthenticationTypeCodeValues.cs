/*
 * Declares the identity-provider settings as global environment values, each reading one named
 * column of idptcconfig without a migration item type. The seven classes differ only in value type
 * and column, and the client secret alone overrides IsSensitiveValue. The using alias names
 * EnvironmentValueType directly instead of importing its whole namespace.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using FenteLor;
using EnvironmentValueType = Meldanix.Common.Core.ChangeControl.EnvironmentValue.EnvironmentValueType;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class IdpAuthenticationURL : StaticGlobalValueDefinition
    {
        /// <summary>
        /// Column names here are string literals, not members of idptcconfig.Columns, so the
        /// compiler cannot check them.
        /// </summary>
        public IdpAuthenticationURL()
            : base(EnvironmentValueType.IDPIamUrl, idptcconfig.TableName, "idpurl")
        {
        }
    }

    public class IdpAuthenticationTenant : StaticGlobalValueDefinition
    {
        public IdpAuthenticationTenant()
            : base(EnvironmentValueType.IDPTenant, idptcconfig.TableName, "tenant")
        {
        }
    }

    public class IdpAuthenticationScope : StaticGlobalValueDefinition
    {
        public IdpAuthenticationScope()
            : base(EnvironmentValueType.IDPScope, idptcconfig.TableName, "grantscope")
        {
        }
    }

    public class IdpAuthenticationClientId : StaticGlobalValueDefinition
    {
        public IdpAuthenticationClientId()
            : base(EnvironmentValueType.IDPClientId, idptcconfig.TableName, "clientid")
        {
        }
    }

    public class IdpAuthenticationRedirectURI : StaticGlobalValueDefinition
    {
        public IdpAuthenticationRedirectURI()
            : base(EnvironmentValueType.IDPRedirectURI, idptcconfig.TableName, "redirecturi")
        {
        }
    }

    /// <summary>
    /// The client secret is read like the other identity provider columns, and flagged sensitive
    /// like the mailbox password.
    /// </summary>
    public class IdpAuthenticationClientSecret : StaticGlobalValueDefinition
    {
        public IdpAuthenticationClientSecret()
            : base(EnvironmentValueType.IDPClientSecret, idptcconfig.TableName, "clientsecret")
        {
        }

        /// <summary>
        /// Only this override sets the flag in this file; the other identity-provider values keep
        /// the base default.
        /// </summary>
        public override bool IsSensitiveValue => true;
    }

    public class IdpAuthenticationChallengeMethod : StaticGlobalValueDefinition
    {
        /// <summary>
        /// Read like the URL and tenant, with no restriction placed on the value.
        /// </summary>
        public IdpAuthenticationChallengeMethod()
            : base(EnvironmentValueType.IDPChallengeMethod, idptcconfig.TableName, "challengemethod")
        {
        }
    }
}
