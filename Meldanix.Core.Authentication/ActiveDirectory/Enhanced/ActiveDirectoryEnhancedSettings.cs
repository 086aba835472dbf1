/*
 * Adds security settings to the auto-logon settings and lists the enabled configured domains under
 * both their canonical and NETBIOS names, upper-cased.
 */
using System.Collections.Generic;

using Meldanix.Core.Authentication.AutoLogon;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Authentication.ActiveDirectory.Enhanced
{
    internal sealed class ActiveDirectoryEnhancedSettings : AutoLogonSettings
    {
        /// <summary>
        /// Assigned only in Initialize, so the three flags below can be read only after it has run.
        /// </summary>
        private SecSettings secSettings;

        public bool UserDomainGroupsOnly { get { return secSettings.UserDomainGroupsOnly; } }
        public bool NoUserTokenGroupMatching { get { return secSettings.NoUserTokenGroupMatching; } }
        public bool SkipServerlessBinds { get { return secSettings.SkipServerlessBinds; } }

        protected override void Initialize(string dsn)
        {
            // The base initialization runs first, before the security settings are loaded for the
            // same dsn.
            base.Initialize(dsn);
            secSettings = SecSettings.GetSecSettings(dsn);
        }

        public static List<string> GetConfiguredDomains(string dataSourceName)
        {
            List<string> domainNames = new List<string>();
            foreach (SecDomain dom in SecDomain.GetSecDomains(dataSourceName))
            {
                if (!dom.IsDisabled)
                {
                    // Each enabled domain adds two entries, so "corp.example.com"/"corp" gives
                    // "CORP.EXAMPLE.COM" and "CORP"; disabled domains add none.
                    domainNames.Add(dom.CanonicalName.ToUpper());
                    domainNames.Add(dom.NETBIOSName.ToUpper());
                }
            }

            return domainNames;
        }
    }
}
