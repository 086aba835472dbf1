/*
 * Names single bits of a 64-bit extended system flag set. Because each member is a separate power
 * of two, several options can be held in one long and combined with bitwise OR.
 */
namespace Meldanix
{
    using System;
    
    /// <summary>
    /// Extended system flags.
    /// </summary>
    [Flags]
    public enum SystemExFlags : long
    {
        /// <summary>
        /// Bits are sparse: 64 is bit 6 and 8192 is bit 13, and the bits between them belong to no
        /// member here.
        /// </summary>
        DoNotRestrictDocMaintenance = 64L,
        UseDistributionServiceForEmails = 8192L,
        LongItemNameColumn = 16384L,
        DisregardMailAttachSecurity = 32768L,
        ForbidDesktopReuseCredentials = 65536L,
        PclSupportIntlCharacters = 262144L,
        DisableEnvelopeSharing = 1048576L,
        PlatMgmtSnapLockCompatible = 33554432L,
        AutonameAttachmentFileName = 67108864L,
        ForceInitiateWorkflowOnImport = 134217728L,
        PlatMgmtMultiThreadCenteraBackups = 268435456L,
        PlatMgmtLogDeletes = 536870912L,
        WorkflowConfigurationRights = 1073741824L,
        // The names the configuration repository (017) sets the workflow options under.
        USEWFSECOVERRIDECONFIGRIGHTS = WorkflowConfigurationRights,
        /// <summary>
        /// Aliases add no bits: setting ALWAYS_INIT_WF_ON_IMPORT sets the same bit, 134217728, as
        /// ForceInitiateWorkflowOnImport.
        /// </summary>
        ALWAYS_INIT_WF_ON_IMPORT = ForceInitiateWorkflowOnImport,
    }
}
