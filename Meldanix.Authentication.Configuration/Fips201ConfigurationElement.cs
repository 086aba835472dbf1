/*
 * Configures certificate authentication for FIPS 201 smart cards. The abstract base adds an
 * identifier attribute, validated against the Identifier enum and defaulting to UserPrincipalName.
 * The two sealed subclasses carry polymorphic type keys, and they differ only in the
 * authentication method their constructors set.
 */
using System.Configuration;
using Meldanix.Authentication.Configuration.Validators;
using Meldanix.Authentication.Providers.FIPS201;

namespace Meldanix.Authentication.Configuration
{
    public abstract class Fips201ConfigurationElement :
        CertificateAuthenticationProviderElementBase, IFips201AuthenticationProviderConfiguration
    {
        public Fips201ConfigurationElement()
        {
        }

        /// <summary>
        /// An identifier value outside the enum is rejected by EnumValidator when the configuration
        /// loads.
        /// </summary>
        [ConfigurationProperty(identifier,
        IsRequired = false,
        DefaultValue = Identifier.UserPrincipalName)]
        [EnumValidator(typeof(Identifier))]
        public Identifier Identifier
        {
            get
            {
                return (Identifier)this[identifier];
            }
            set
            {
                this[identifier] = value;
            }
        }

        private const string identifier = "identifier";
    }

    /// <summary>
    /// Carries the polymorphic type key "builtin:piv", and its constructor fixes Method to
    /// PersonalIdentityVerification.
    /// </summary>
    [Configuration.Polymorphic.TypeKey("builtin:piv")]
    public sealed class PivProviderElement : Fips201ConfigurationElement
    {
        public PivProviderElement()
        : base()
        {
            this.Method = AuthenticationMethod.PersonalIdentityVerification;
        }
    }

    [Configuration.Polymorphic.TypeKey("builtin:cac")]
    public sealed class CacProviderElement : Fips201ConfigurationElement
    {
        public CacProviderElement()
        : base()
        {
            this.Method = AuthenticationMethod.CommonAccessCard;
        }
    }
}
