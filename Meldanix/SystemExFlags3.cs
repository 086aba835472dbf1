/*
 * Names single bits of the third 64-bit extended system flag set. Members combine with bitwise OR,
 * and its one alias shares bit 2097152.
 */
namespace Meldanix
{
    using System;
    
    /// <summary>
    /// Extended system flags, third set.
    /// </summary>
    [Flags]
    public enum SystemExFlags3 : long
    {
        EnableOnBaseKeyboardFunctionKeys = 1L,
        SetVirtualPrintDriverToPrependOnImport = 2L,
        DisableActivationNagMessage = 4L,
        /// <summary>
        /// DebitsFirst (8) and CreditsFirst (16) are separate bits, so the enum itself allows both,
        /// or neither, to be set.
        /// </summary>
        DebitsFirst = 8L,
        CreditsFirst = 16L,
        DisableLicenseReleaseOnMinimize = 32L,
        DisableClientEnclosures = 64L,
        DisableMonitoring = 128L,
        PromptToResetApplicationServerCacheOnExit = 256L,
        Use64BitNumbers = 512L,
        DisableNamedUserFailOverToConcurrent = 1024L,
        MostRestrictiveClientTimeout = 2048L,
        GlobalAFKSUpdatesDocumentAndKeyset = 4096L,
        UseUnicode = 8192L,
        KOMIdFileProtection = 65536L,
        UseAutonameSecPck = 131072L,
        UseLocalTimeForMailKeywords = 262144L,
        RequireReauthorizationOnUserAndUserGroupSecChanges = 524288L,
        SuppressPromptForAutofillInWFReIndex = 2097152L,
        DefaultPswdEncryptionSet = 8388608L,
        AddPlusZeroToWFStatusQueries = 16777216L,
        /// <summary>
        /// The highest bit here is 536870912 (bit 29). Bits such as 32768 and 1048576 belong to no
        /// member.
        /// </summary>
        EnableEncryptedAutofills = 536870912L,
        // The name the configuration repository (017) sets this option under.
        WF_SUPPRESS_AUTOFILL_DURING_INIT = SuppressPromptForAutofillInWFReIndex,
    }
}
