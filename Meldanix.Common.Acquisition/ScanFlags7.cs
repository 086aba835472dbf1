/*
 * Gives names to single bits of a 64-bit flag word, so scan-process options can be combined with
 * bitwise OR and tested with a mask or HasFlag. Each member sets exactly one bit, from bit 0 up to
 * bit 36. One member reuses another member's bit, so both names stand for the same option.
 */
using System;

namespace Meldanix.Common.Acquisition {
    /// <summary>
    /// Bit fields for Domain.ModuleConfig.ScanFlags4.
    /// </summary>
    [Flags]
    public enum ScanFlags7 : long {
        /// <summary>
        /// The hexadecimal members fill bits 0 to 19 in order. For example, 0x00080000 is 2^19, and
        /// the decimal 1048576 that follows is 2^20, the next bit.
        /// </summary>
        RCMQueuePPNative = 0x00000001,
        RestrictQARescan = 0x00000002,
        IdcDisableOcrTextPopup = 0x00000004,
        IdcEnableDoubleBlindIndexing = 0x00000008,
        IdcRenderPdfAsImage = 0x00000010,
        CustomScanProcess = 0x00000020,
        AdvancedCaptureMaintainLogging = 0x00000040,
        IntelligentCaptureEOBQueue = 0x00000080,
        DocumentClassification = 0x00000100,
        PreventQAReindexDelete = 0x00000200,
        PreventIndexUndo = 0x00000400,
        AdvancedDocumentReview = 0x00000800,
        IceobRequireDocumentVerification = 0x00001000,
        IceobSkipVerification = 0x00002000,
        DisableClassificationVerification = 0x00004000,
        DefaultNoIndex = 0x00008000,
        DefaultFullIndex = 0x00010000,
        PreventNoIndexScanMode = 0x00020000,
        PreventPreIndexScanMode = 0x00040000,
        PreventFullIndexScanMode = 0x00080000,
        DocumentClassificationQueue = 1048576,
        IsScanProcessQueue = 2097152,
        PreventUndoDuringIndex = 4194304,
        RestrictedQARescan = 8388608,
        AdvCapVeryStartOnBack = 16777216,
        /// <summary>
        /// This name has the same value as CustomScanProcess (0x20). Setting or testing either name
        /// touches the same bit, and ToString cannot tell the two apart.
        /// </summary>
        CustomCaptureProcess = CustomScanProcess,
        ICrAutoVerifyBelowAutoImportConf = 67108864,
        ICrAutoVerifyBelowMinimumConf = 134217728,
        KeywordEncryptionLevelRecalcPagesAffected = 268435456,
        MetadataMatchingHighConfMapping = 536870912,
        OverrideOutputSetting = 1073741824,
        /// <summary>
        /// 2147483648 is 2^31. The long underlying type keeps this value and the higher bits
        /// positive, where an int would overflow.
        /// </summary>
        OverrideOutputSettingFour = 2147483648,
        OverrideOutputSettingThree = 4294967296,
        OverrideOutputSettingTwo = 8589934592,
        SCANFLAG7_REQUIRED_SCAN_QUEUE = 17179869184,
        ShowIntelligentCaptureDocumentType = 34359738368,
        UseScriptToSweepOnly = 68719476736,
    }
}
