namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// A factory lets each converted document get its own provider and lets tests swap it.
/// </summary>
internal interface IAuxDocInfoProviderFactory
{
    /// <summary>
    /// Creates an instance of IAuxDocInfoProvider.
    /// </summary>
    /// <param name="conversionDocumentInfo">Document being converted</param>
    /// <returns><see cref="IAuxDocInfoProvider"/></returns>
    IAuxDocInfoProvider CreateAuxDocInfoProvider( ConversionDocumentInfo conversionDocumentInfo );
}
