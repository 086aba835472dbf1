namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Abstraction for the class that handles
/// executing the conversion for an individual queued document.
/// </summary>
internal interface IF3ConversionExecutor
{
    /// <summary>
    /// Handles processing an individual document for conversion.
    /// </summary>
    /// <param name="conversionDocumentInfo">Document being converted</param>
    /// <returns>True if Document Processing occurred and False if not.</returns>
    bool ProcessDocumentConversion( ConversionDocumentInfo conversionDocumentInfo );
}
