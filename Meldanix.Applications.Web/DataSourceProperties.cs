/*
 * Holds one data source's settings as public fields. They are filled once from the server's system
 * properties and then shared by every request that uses that data source. ConfirmedActiveLicenses
 * starts as an empty set on each new instance.
 */
using Meldanix.Authentication;

using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Applications.Web
{
    public class DataSourceProperties
    {
        /// <summary>
        /// This enum matches a corresponding server enum in Core.Config.DataSource
        /// </summary>
        public enum SystemTypes
        {
            /// <summary>
            /// SystemType is set by casting the server's integer, so member order fixes the
            /// mapping: 0 is Unknown, 1 Production, and so on through 8 for Test.
            /// </summary>
            Unknown,
            Production,
            Dealer,
            Pilot,
            DisasterRecovery,
            Demo,
            Development,
            Backup,
            Test
        }

        public string DataSourceName;
        public bool EnableChallengeLogon;
        public bool EnableInstitution;
        public AuthenticationMethod AuthenticationMethod;
        public bool DomainRequired;
        public bool AllowFailOverToInteractiveMode;
        public ArrayList SpecifiedDomains;
        public string DefaultSpecifiedDomain;
        public bool PromptUserForUnacceptedEula;
        public SystemTypes SystemType;
        public bool DatabaseIs64bit;
        public bool EDMLicense;
        public bool UnityIntegrationLicense;
        public bool AllowMarkupsWithoutRevisionStamp;
        public bool PreventLeadingWildcardsInKeywordQueries;
        public bool PreventTrailingWildcardsInKeywordQueries;
        public bool DisplayMikgValue;
        public bool NoReverseAutofillFilter;
        public Boolean UseUnicode;
        public string CoreVersion;
        public HashSet<Int64> ConfirmedActiveLicenses = new HashSet<Int64>();
    }
}
