namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// A thin wrapper around a <see cref="Document"/>
/// Allows us to send conversions to the conversion server
/// for documents that are not committed to the database
/// (i.e. ad-hoc conversions NOT through the Conversion Framework)
/// </summary>
internal interface IConvertViaServerDocumentAdapter
{
    /// <summary>
    /// The underlying document ID of the document from OnBase.
    /// </summary>
    long DocumentId { get; }

    /// <summary>
    /// The DG used for conversions, as specified on the document from OnBase.
    /// </summary>
    long ConversionDiskGroupNum { get; }

    /// <summary>
    /// If <see langword="true"/>, returns conversion type File Only
    /// If <see langword="false"/>, returns conversion type File and Annotations
    /// </summary>
    bool OnlyNeedsFiles { get; }
}
