/*
 * Adds the bar code step's settings, all of them getters, to the queue and status step IDs of
 * IProcessorSettings.
 */
namespace Meldanix.Common.Core.Scanning
{
    /// <summary>
    /// The settings a bar code step reads from its scan queue.
    /// </summary>
    public interface IBarcodeProcessorSettings : IProcessorSettings
    {
        /// <summary>
        /// The process the step takes its bar code setup from; IScanBarCodeProcess holds its stored
        /// values.
        /// </summary>
        IScanBarCodeProcess BarcodeProcess { get; }
        bool BarcodeAppendEntireDocument { get; }
        bool BarcodeAppendMatches { get; }
        bool ClearFolderKeywords { get; }
        bool KeepCommonKeywords { get; }
        bool KeepCommonPreIndex { get; }
        bool KeepKeywords { get; }
        bool PreventAutofillsAtScanTime { get; }
        bool RevertToInitialDocumentType { get; }
        bool DiscardBlankPage { get; }
        bool DiscardPatchPage { get; }
        bool DiscardPatchPageBack { get; }
        bool MaintainBlankPages { get; }
        /// <summary>
        /// Typed as PatchCodeType, whose zero default is F, not Undefined.
        /// </summary>
        PatchCodeType PatchExclude { get; }
        bool SeparateOnBlankPage { get; }
        bool SeparateOnPatchPage { get; }
        long Threshold { get; }
    }
}
