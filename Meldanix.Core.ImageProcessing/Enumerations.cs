using System;

namespace Meldanix.Core.ImageProcessing
{
    /// <summary>
    /// Processor kinds as stored in the database; values are explicit and must not be renumbered.
    /// </summary>
    public enum DBImageProcessorType : long
    {
        ConvertToMonochrome = 1,
        ColorDropout = 2,
        ImageEnhancement = 3,
        AnnotateImages = 4,
        BlankPageSeparation = 5,
        ConvertToImage = 6,
        BatchSplitter = 7,
        AutoDetectRotation = 8,
        ConvertToTiffPerPage = 9,
        CombineImageDocuments = 10,
        BurstToSinglePages = 11,
        ExecuteVBScript = 12,
        ConvertToMultiPageTiff = 13,
        AutoDetectOrientation = 14,
        BatchSplitDocumentLevel = 15,
        BurstDocumentsToSinglePages = 16,
        ConvertToImageFile = 17,
        ConvertToMultiPageTiffPerPage = 18,
    }

    /// <summary>
    /// Enhancement steps as stored values; Rotate is zero, so an unset value reads as Rotate.
    /// </summary>
    public enum ImageEnhancementType : long
    {
        Rotate = 0,
        AutoDeskew = 1,
        AutoCropBorders = 2,
        Invert = 3,
        Equalize = 4,
        Sharpen = 5,
        Despeckle = 6,
        AdjustContrast = 7,
        ModifyResolution = 8,
        AutoCrop = 9,
        ContrastBrightness = 10,
    }

    /// <summary>
    /// Bit flags that may be combined, for example DeleteBlankPages | NoDocSeparation = 3.
    /// </summary>
    [Flags]
    public enum BlankPageSeparationFlags
    {
        None = 0,
        DeleteBlankPages = 1,
        NoDocSeparation = 2,
        MaintainAndSuppressBlankPages = 4
    }

    /// <summary>
    /// Bit flags; each value must stay a distinct power of two so combined values remain readable.
    /// </summary>
    [Flags]
    public enum ConvertToImageFlags
    {
        /// <summary>
        /// No flags, do the operation with the default flow
        /// </summary>
        None = 0,
        /// <summary>
        /// The original rendition will be deleted rather than demoted to a rendition
        /// </summary>
        DeleteOriginalRendition = 1,
        /// <summary>
        /// The processor will attempt to use native kernel or PDF kernel before OBImgLib
        /// converts the page.
        /// </summary>
        PreferObImgLib = 2,
        /// <summary>
        /// OBImgLib will be setting it's force Bitonal properties
        /// </summary>
        ForceBitonal = 4,
        /// <summary>
        /// Deprecated, do not use. 
        /// </summary>
        PdfOnly = 8
    }
}
