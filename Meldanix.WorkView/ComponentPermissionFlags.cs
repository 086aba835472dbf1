/*
 * Permission bits for a component, held in a 64-bit value. Each named permission owns one bit from
 * 0 to 46, and the later names alias earlier bits, so a component's permissions are the OR of
 * their values. The type has no Flags attribute, so ToString prints a combination with no name of
 * its own as a number.
 */
#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Specifies the permissions of WorkView Data Presenter components
    /// </summary>
    public enum ComponentPermissionFlags : long
    {
        None = 0x0,

        /// <summary>
        /// Example: create, edit and refresh stored together give 0x1 | 0x4 | 0x20 = 0x25, that is
        /// 37.
        /// </summary>
        AllowCreate = 0x1,
        AllowDelete = 0x1 << 1,
        AllowEdit = 0x1 << 2,
        AllowAddExisting = 0x1 << 3,
        AllowExportDataToExcel = 0x1 << 4,
        AllowRefresh = 0x1 << 5,
        AllowPrint = 0x1 << 6,
        AllowFullScreen = 0x1 << 7,
        AllowDisplayInNewWindow = 0x1 << 8,
        AllowResize = 0x1 << 9,
        AllowSelectAll = 0x1 << 10,
        AllowRetrieveAll = 0x1 << 11,
        AllowFiltering = 0x1 << 12,
        AllowUserOverrides = 0x1 << 13,
        /// <summary>
        /// Bits 14 to 17 and bit 25 carry the iframe sandbox permissions; the SandboxAllow names
        /// below map onto these bits.
        /// </summary>
        AllowIFrameSandboxScripts = 0x1 << 14,
        AllowIFrameSandboxSameOrigin = 0x1 << 15,
        AllowIFrameSandboxTopNavigation = 0x1 << 16,
        AllowIFrameSandboxForms = 0x1 << 17,
        AllowGenerateEmail = 0x1 << 18,
        AllowGenerateHyperLink = 0x1 << 19,
        AllowUpload = 0x1 << 20,
        AllowDetach = 0x1 << 21,
        DisableHyperlinkNoOpener = 0x1 << 22,
        DisableUrlEncoding = 0x1 << 23,
        DisableScreenPrint = 0x1 << 24,
        AllowIFrameSandboxPresentation = 0x1 << 25,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AllowActivityLogging = 0x4000000,
        /// <summary>
        /// From here each name takes the next bit: 0x8000000 is bit 27, and allowOpener is bit 44.
        /// </summary>
        AllowAttach = 0x8000000,
        /// <summary>
        /// Bit 28 is separate from AllowExportDataToExcel (bit 4), which AllowExport aliases, so
        /// setting one does not set the other.
        /// </summary>
        AllowExportToExcel = 0x10000000,
        AllowFormsiFrameEmbedding = 0x20000000,
        AllowFullScreeniFrameEmbedding = 0x40000000,
        AllowHideTags = 0x80000000,
        /// <summary>
        /// This is the first bit above 31, so it and every later value need the long underlying
        /// type.
        /// </summary>
        AllowInMobile = 0x100000000,
        AllowInlineSave = 0x200000000,
        AllowOpeniFrameEmbeddingInNewWindow = 0x400000000,
        AllowPresentationiFrameEmbedding = 0x800000000,
        AllowSameOriginiFrameEmbedding = 0x1000000000,
        AllowSaveSearchCriteria = 0x2000000000,
        /// <summary>
        /// Bit 38 is distinct from AllowIFrameSandboxScripts (bit 14) and its alias
        /// SandboxAllowScripts.
        /// </summary>
        AllowScriptsiFrameEmbedding = 0x4000000000,
        AllowTopNavigationiFrameEmbedding = 0x8000000000,
        CanDowngrade = 0x10000000000,
        HideWhenOffline = 0x20000000000,
        OverrideFilterListingLimit = 0x40000000000,
        UnlimitedDesktopLicenseOnly = 0x80000000000,
        allowOpener = 0x100000000000,

        // The names 120's components read the permissions above under (an iframe component's own names included); CanImport and CanPopOut have none above, so they take unused bits.
        Create = AllowCreate,
        AllowNew = AllowCreate,
        AllowAdd = AllowAddExisting,
        AddToList = AllowAddExisting,
        /// <summary>
        /// AllowSave shares bit 2 with AllowEdit, so testing either tests the same permission.
        /// </summary>
        AllowSave = AllowEdit,
        AllowExport = AllowExportDataToExcel,
        AllowRefreshUsingIFrames = AllowRefresh,
        AllowFullscreenUsingIFrames = AllowFullScreen,
        AllowOpenInNewWindow = AllowDisplayInNewWindow,
        CanResize = AllowResize,
        Resizable = AllowResize,
        Resizeable = AllowResize,
        AllowRetrieveAllResults = AllowRetrieveAll,
        AllowToggleFiltering = AllowFiltering,
        AllowUserConfigurationOfService = AllowUserOverrides,
        SandboxAllowScripts = AllowIFrameSandboxScripts,
        SandboxAllowSameOrigin = AllowIFrameSandboxSameOrigin,
        SandboxAllowTopNavigation = AllowIFrameSandboxTopNavigation,
        SandboxAllowForms = AllowIFrameSandboxForms,
        SandboxAllowPresentation = AllowIFrameSandboxPresentation,
        AllowMail = AllowGenerateEmail,
        AllowHyperlink = AllowGenerateHyperLink,
        CanAttach = AllowAttach,
        DisableNoOpener = DisableHyperlinkNoOpener,
        DisableURLEncoding = DisableUrlEncoding,
        DisableUrlEncodingUsingIFrames = DisableUrlEncoding,
        DenyPrint = DisableScreenPrint,
        /// <summary>
        /// CanImport and CanPopOut take bits 45 and 46, above every other permission.
        /// </summary>
        CanImport = 0x200000000000,
        CanPopOut = 0x400000000000,
    }
}
