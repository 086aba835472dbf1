/*
 * Names the fourth extended system flag set. Unlike the other sets it uses int as the underlying
 * type.
 */
namespace Meldanix
{
    using System;
    
    /// <summary>
    /// Extended system flags, fourth set.
    /// </summary>
    [Flags]
    public enum SystemExFlags4
    {
        /// <summary>
        /// Members fill bits 0 through 7 without gaps, so all eight set together make 255.
        /// </summary>
        VNAVN04DataMigrationComplete = 1,
        SAPFipsComplete = 2,
        WFUseLegacySecurity = 4,
        DDSHasFIPSCompliantKey = 8,
        DisableCSVSanitization = 16,
        EnableExternalSqlStringAFKSAndDataSets = 32,
        EnableExternalVBScriptAFKSAndDataSets = 64,
        EnableRestrictedKeywordsDocTypeChangeOverride = 128,
    }
}
