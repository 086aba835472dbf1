/*
 * Describes one tenant: a required name, its user populations and an optional root URI. GetRoot
 * prefers the tenant's own root over the global IdP root.
 */
using System;
using System.Configuration;

namespace Meldanix.Authentication.Configuration
{
    public class TenantElement :
        ConfigurationElement, ITenant
    {
        private const string name = "name";
        [ConfigurationProperty(name, IsRequired = true)]
        public string Name
        {
            get
            {
                return this[name] as string;
            }

            set
            {
                this[name] = value;
            }
        }

        private const string userPopulations = "userPopulations";
        [ConfigurationProperty(userPopulations, IsRequired = false)]
        public UserPopulationElementCollection UserPopulations
        {
            get
            {
                return this[userPopulations] as UserPopulationElementCollection;
            }

            set
            {
                this[userPopulations] = value;
            }
        }
        /// <summary>
        /// Exposes the same collection through ITenant under its interface type.
        /// </summary>
        IUserPopulationCollection ITenant.UserPopulations
        {
            get
            {
                return UserPopulations;
            }
        }

        private const string root = "root";
        [ConfigurationProperty(root, IsRequired = false)]
        public Uri Root
        {
            get { return this[root] as Uri; }
        }

        public Uri GetRoot()
        {
            // If the tenant sets root, that URI is returned. Otherwise the root of the current
            // section's idp node is used, so a tenant can leave root out.
            if (Root != null) 
                return Root;

            return AuthenticationConfigurationSection.Current.IdPConfig.Root;
        }
    }
}
