/*
 * Finds the Meldanix.Authentication configuration section and its idp node. The section is read
 * through ConfigurationManager and kept in a static field for later IdP lookups. If the section
 * names an external file, that file's section is loaded in its place. Load failures and absent
 * sections are traced and replaced by an empty section instead of throwing, so the only error
 * raised here is for a missing idp node.
 */
namespace Meldanix.Authentication.Configuration
{
    using System;
    using System.Collections.Concurrent;
    using System.Configuration;
    using System.Diagnostics;
    using System.Collections.Generic;

    public static class ConfigLocator
    {
        /// <summary>
        /// Set on the first GetIdPConfiguration call and reused after that. An empty fallback
        /// section is cached the same way, so the configuration is not read again.
        /// </summary>
        private static AuthenticationConfigurationSection section = null;
        public static IIdpConfiguration GetIdPConfiguration()
        {
            section = section ?? GetAuthenticationConfigurationSection();

            if (section?.IdPConfig != null)
            {
                return section.IdPConfig;
            }
            else
            {
                throw new ConfigurationErrorsException("Meldanix.Authentication section does not contain the \"idp\" node.");
            }
        }

        /// <summary>
        /// Keys compare ordinally ignoring case, so "Sales" and "SALES" refer to the same set.
        /// </summary>
        public static ConcurrentDictionary<string, HashSet<string>> UserPopDict = new ConcurrentDictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        public static AuthenticationConfigurationSection GetAuthenticationConfigurationSection()
        {
            AuthenticationConfigurationSection authSection;
            try
            {
                authSection = ConfigurationManager.GetSection("Meldanix.Authentication") as AuthenticationConfigurationSection;
            }
            catch (Exception e)
            {
                Trace.Write("Error loading Meldanix.Authentication from configuration file: " + e.Message);
                // A section that cannot be read yields an empty section, so callers get defaults
                // rather than an exception.
                return new AuthenticationConfigurationSection();
            }

            if (null == authSection)
            {
                Trace.Write("Meldanix.Authentication not present in configuration file.");
                return new AuthenticationConfigurationSection();
            }

            // With no File attribute, the section read from the application configuration is used
            // as is.
            if (String.IsNullOrWhiteSpace(authSection.File))
            {
                return authSection;
            }

            // When File is set, the whole section comes from that mapped file. None of the outer
            // section's other values are merged in.
            Configuration externalConfig = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap() { ExeConfigFilename = authSection.File }, ConfigurationUserLevel.None);
            if (externalConfig != null)
            {
                var externalSection = externalConfig.GetSection("Meldanix.Authentication") as AuthenticationConfigurationSection;
                if (null == externalSection)
                {
                    Trace.Write("Meldanix.Authentication not present in mapped configuration file " + authSection.File + ".");
                    return new AuthenticationConfigurationSection();
                }
                return externalSection;
            }
            return authSection;

        }




    }
}
