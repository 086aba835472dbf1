using System;
using System.ComponentModel;
using System.Security.Principal;
using Meldanix.Core.Authentication.AutoLogon;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Common.Core;

namespace Meldanix.Core.Authentication.ActiveDirectory.Basic
{
    /// <summary>
    /// Group search settings are derived entirely from AuthenticationFlags, so changing a flag
    /// changes the domain discovery and foreign group strategy on the next read.
    /// </summary>
    internal sealed class ActiveDirectoryBasicSettings : AutoLogonSettings
    {
        /// <summary>
        /// Defines the method for searching for groups in domains against which users and groups may be compared.
        /// </summary>
        private FindGroupsInDomain domainsToSearch
        {
            get
            {
                // CheckAllDomains is tested first, so it wins when CheckSpecificDomains is also
                // set.
                if (FlagUtility.IsFlagSet(AuthenticationFlags, AuthenticationFlags.CheckAllDomains))
                    return FindGroupsInDomain.AllAvailableDomains;

                if (FlagUtility.IsFlagSet(AuthenticationFlags, AuthenticationFlags.CheckSpecificDomains))
                    return FindGroupsInDomain.SpecifiedDomains;

                // With neither domain flag set, only the authenticating domain is searched.
                return FindGroupsInDomain.AuthenticatingDomainOnly;
            }
        }

        /// <summary>
        /// Determines how deep foreign domains/forests are searched for group memberships. Deep checking
        /// is not relevant when checking all domains or if only the authenticating domain should be checked.
        /// </summary>
        private GroupDiscoveryStrategy groupDiscoveryStrategy
        {
            get
            {
                // Without CheckDeepDomainGroups the strategy is Shallow; the flag is read even
                // when it does not affect domain discovery.
                if (FlagUtility.IsFlagSet(AuthenticationFlags, AuthenticationFlags.CheckDeepDomainGroups))
                    return GroupDiscoveryStrategy.Deep;

                return GroupDiscoveryStrategy.Shallow;
            }
        }

        /// <summary>
        /// Gets a domain discovery strategy that indicates which domains should be searched
        /// for group memberships.
        /// </summary>
        internal IDomainDiscovery GetDomainDiscoveryStrategy(ExecutionContext context)
        {
            // The depth setting only chooses the class when all domains are searched; the
            // authenticating-domain and specified-domain cases ignore it.
            switch (domainsToSearch)
            {
                case FindGroupsInDomain.AuthenticatingDomainOnly: return new AuthenticatingDomain(context, this);
                case FindGroupsInDomain.AllAvailableDomains:
                    switch (groupDiscoveryStrategy)
                    {
                        case GroupDiscoveryStrategy.Deep: return new DeepDomainDiscovery(context, this);
                        case GroupDiscoveryStrategy.Shallow: return new ShallowDomainDiscovery(context, this);
                        // Not reachable while groupDiscoveryStrategy only returns Deep or Shallow;
                        // kept so a new enum member fails loudly instead of falling through.
                        default: throw new InvalidEnumArgumentException("Unknown group discovery strategy");
                    }
                case FindGroupsInDomain.SpecifiedDomains: return new SpecifiedDomainDiscovery(context, this);
                default: throw new InvalidEnumArgumentException("Unknown domain search specification");
            }
        }

        /// <summary>
        /// Gets a search strategy the defines how foreign groups should be searched for membership
        /// using the tokenGroups and tokenGroupsGlobalandUniversal attribues. These strategies detect
        /// foreign security principals (a user or group in a foreign forest), which should be considered
        /// potential group memberships in the same way regular AD groups are.
        /// </summary>
        /// <param name="context">The context in which the strategy will perform the search.</param>
        internal IForeignGroupSearchStrategy GetForeignGroupSearchStrategy(ActiveDirectoryExecutionContext context)
        {
            // Unlike domain discovery, the foreign group search always honours the depth flag,
            // whatever domains are searched.
            switch (groupDiscoveryStrategy)
            {
                case GroupDiscoveryStrategy.Deep: return new DeepForeignGroupDiscovery(context);
                case GroupDiscoveryStrategy.Shallow: return new ShallowForeignGroupDiscovery(context);
                default: throw new InvalidEnumArgumentException("Unknown group discovery strategy");
            }
        }

        /// <summary>
        /// The GroupsFromAuthenticatingDomainOnly flag only counts when specified domains are
        /// searched; with CheckAllDomains set this is false even if the flag is on.
        /// </summary>
        public bool GetGroupsFromAuthenticatingDomainOnly =>
            domainsToSearch == FindGroupsInDomain.SpecifiedDomains &&
            FlagUtility.IsFlagSet(AuthenticationFlags, AuthenticationFlags.GroupsFromAuthenticatingDomainOnly);

        public bool ChallengeLogonDomain => FlagUtility.IsFlagSet(AuthenticationFlags, AuthenticationFlags.DomainChallenge);

        /// <summary>
        /// Each of these reads the system settings again on every access, keyed by the names shown.
        /// </summary>
        internal string ChallengeLogonUserName => SystemSettings.GetSystemSettings(this.Datasource)["LOGICALDRIVEMAPPING"];

        internal string ChallengeLogonPassword => SystemSettings.GetSystemSettings(this.Datasource)["PHYSICALDRIVEMAPPING"];

        internal string ChallengeCredentialsIV => SystemSettings.GetSystemSettings(this.Datasource)["DRIVEMAPPINGIV"];

        internal SecDomainCredentialsEncryptionType ChallengeCredentialsEncryptionType
        {
            get
            {
                string encryptionType = SystemSettings.GetSystemSettings(this.Datasource)["DRIVEMAPPINGENC"];
                // The TryParse result is ignored: a missing or non-numeric setting parses to 0 and
                // becomes the enum value 0.
                Int64.TryParse(encryptionType, out Int64 parsedEncryptionType);
                return (SecDomainCredentialsEncryptionType)parsedEncryptionType;
            }
        }

        /// <summary>
        /// Defines the category of domains to search for groups.
        /// </summary>
        private enum FindGroupsInDomain : long
        {
            /// <summary>
            /// Specifies searching the domain in which the user authenticated.
            /// </summary>
            AuthenticatingDomainOnly = 1,

            /// <summary>
            /// Specifies searching all available domains. This does not include domains
            /// that are in forests external to a trust relationship.
            /// </summary>
            AllAvailableDomains = 2,

            /// <summary>
            /// Specifies searching a list of domains.
            /// </summary>
            SpecifiedDomains = 3
        }

        /// <summary>
        /// Specifies a strategy for discovering groups that a user is a part of.
        /// </summary>
        private enum GroupDiscoveryStrategy : long
        {
            /// <summary>
            /// Specifies that groups in foreign domains and forests that a user is a potential direct or indirect member of should be discovered.
            /// </summary>
            Deep = 1,
            /// <summary>
            /// Specifies that only direct group memberships in foreign domain and forests should be discovered.
            /// </summary>
            Shallow = 2
        }
    }
}
